/*
 * Runs editor actions from the entity editor. It reads the "acao" XML attribute and calls the
 * matching FormEditarEntidade method on the form that owns this codon. Comparisons ignore case. An
 * unknown action does nothing and still returns true; false comes only when the owner is not the
 * editor form.
 */
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.Comando;
using SymeZa.Explorador.FrontEnd;
using SymeZa.VSA;
using System;
using System.Windows.Forms;

namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoEditorEntidades")]
    public class ComandoEditorEntidadesCodon : ComandoAbstrato
    {
        #region atributos

        /// <summary>
        /// Filled from the codon's "acao" XML attribute. The default is an empty string, which
        /// matches no action.
        /// </summary>
        [XMLAtributoString("acao", "")]
        private string m_acao = "";

        public string Acao
        {
            get { return m_acao; }
        }

        #endregion atributos

        #region Override Methods

        protected override object ExecutarComando()
        {
            FormEditarEntidade form = Owner as FormEditarEntidade;

            if (form == null)
                return false;

            // Each check is an exact comparison that ignores case, so "compilar" and
            // "compilartodos" never both match, and at most one action runs per call.
            if (String.Compare(Acao, "salvar", true) == 0)
            {
                form.Salvar();
            }

            if (String.Compare(Acao, "salvarTodos", true) == 0)
            {
                form.SalvarTodos();
            }

            if (String.Compare(Acao, "compilar", true) == 0)
            {
                form.Compilar();
            }

            if (String.Compare(Acao, "compilartodos", true) == 0)
            {
                form.CompilarTodos();
            }

            if (String.Compare(Acao, "fecharTabAtual", true) == 0)
            {
                form.FecharTabAtual();
            }

            if (String.Compare(Acao, "editarNodo", true) == 0)
            {
                form.EditarNodo();
            }

            return true;
        }

        #endregion overrideMethod
    }
}
