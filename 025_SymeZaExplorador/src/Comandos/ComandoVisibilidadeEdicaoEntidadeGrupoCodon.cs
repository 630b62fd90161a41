/*
 * Reports whether entities and groups may be edited: true while the registration control is not
 * locked, false while it is.
 */
using SymeZa.Registro;
using SymeZa.AddIns.Codons;
using SymeZa.Comando;
namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoVisibilidadeEdicaoEntidadeGrupo")]
    public class ComandoVisibilidadeEdicaoEntidadeGrupoCodon : ComandoAbstrato
    {
        #region Construtores

        public ComandoVisibilidadeEdicaoEntidadeGrupoCodon()
        {
        }

        #endregion Construtores

        #region Métodos

        protected override object ExecutarComando()
        {
            return !ControleCadastro.GetControleCadastro().CadastroBloqueado;
        }

        #endregion Métodos
    }
}
