/*
 * Builds a version-editing form with one tab per entry in a collection of version attributes. Each
 * tab's caption is the name looked up for the entry's line. Its two text boxes are pre-filled with
 * the entry's version and revision. The tab keeps the entry itself so edits can later be written
 * back to it.
 */
using System.Windows.Forms;
using SymeZa.Janelas;

namespace SymeZa.Explorador.FrontEnd.AtributosLinha
{
    public class FormVersoesFactory
    {
        #region [ Construtor ]
        public FormVersoesFactory()
        {
        }
        #endregion [ Construtor ]

        #region [ Fabricações ]


        public FormVersoes Fabricar(AtributosVersaoColecao atributosVersaoColecao)
        {
            // cria form de versao e revisao
            FormVersoes formVersoes = Fabricar_formVersoes(atributosVersaoColecao);;

            // cria uma aba para cada linha selecionada
            // preenche versão e revisao de cada linha
            return formVersoes;
        }

        private FormVersoes Fabricar_formVersoes(AtributosVersaoColecao atributosVersaoColecao)
        {
            FormVersoes formVersoes = new FormVersoes();

            foreach (AtributosVersao atributosVersao in atributosVersaoColecao)
            {
                Fabricar_TabPageLinha(formVersoes.TabControlLinhas, atributosVersao);
            }
            return formVersoes;
        }
        private void Fabricar_TabPageLinha(TabControlLinha tabControlLinha, AtributosVersao atributosVersao)
        {
            TabPageLinha tabPageLinha = new TabPageLinha();

            // Storing the entry lets TabPageLinha.Aplicar copy the edited text back into this same
            // object.
            tabPageLinha.AtributosVersao = atributosVersao;
            tabPageLinha.Text = ServicoPegaNodo.GetServicoPegaNodo().PegaName(atributosVersao.Linha);
            tabPageLinha.TxtVersao.Text = atributosVersao.Versao;
            tabPageLinha.TxtRevisao.Text = atributosVersao.Revisao;
            

            // Tabs appear in the collection's enumeration order.
            tabControlLinha.TabPages.Add(tabPageLinha);
        }
        #endregion [ Fabricações ]
    }
}
