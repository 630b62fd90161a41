using System;
using System.Windows.Forms;

namespace MelreNia
{
    /// <summary>
    /// Abre a janela da atualização, ou a das configurações com -c.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(params string[] parametros)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            OpcoesInicializacao opcoes = new OpcoesInicializacao(parametros);
            Tradutor.GetTradutor().Carregar();
            Application.Run(opcoes.RodarConfig ? (Form)new frmConfiguracoes() : new frmPrincipal(opcoes));
        }
    }
}
