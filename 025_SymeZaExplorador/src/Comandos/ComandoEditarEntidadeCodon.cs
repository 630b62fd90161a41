/*
 * Opens the entity editor for the item selected in the explorer, without blocking. The form stored
 * in the runtime as "FormularioEditarEntidade" is reused unless it is missing or disposed; in that
 * case a new one is built and registered. The form then gets the context menu taken from a child
 * codon. The definition files of the item's parent groups are opened from the root down, followed
 * by the item's own file. Finally the main form becomes the owner, the child codons' editor
 * services are handed over, and the form is shown.
 */
using SymeZa.AddIns.Codons;
using SymeZa.VSA;
using System;
using System.Windows.Forms;
using SymeZa.Interface.Servicos;
using SymeZa.Explorador.Servicos;
using SymeZa.Comando;
using SymeZa.Interface.Menu;
using SymeZa.Explorador.FrontEnd;
using System.IO;
using System.Collections;

namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoEditarEntidade")]
    public class ComandoEditarEntidadeCodon : ComandoAbstrato
    {
        #region overrideMethod

        protected override object ExecutarComando()
        {
            Form formEditarEntidade = VSARuntime.GetRuntime().ObterInstanciaObjeto("FormularioEditarEntidade") as Form;
            // A closed form is disposed and cannot be shown again, so a new one is built and
            // stored in the runtime for later runs.
            if (formEditarEntidade == null || formEditarEntidade.IsDisposed)
            {
                formEditarEntidade = new ServicoConstruirForm().ConstruirForm(Extensao, typeof(FormEditarEntidade), null);
                if (formEditarEntidade == null)
                    return false;

                //setar
                VSARuntime.GetRuntime().SetarObjetoComInstancia("FormularioEditarEntidade", formEditarEntidade);
            }

            // Assigned on every run, so it reflects the current Available state of the menu items.
            // It is null when there is no menu codon or no item is available.
            MenuContextoEditarEntidade.ContextMenuEditarEntidade = ObterMenuContextoEditor();

            //carregar as entidades
            CarregarEntidadeEGrupos(formEditarEntidade as FormEditarEntidade);

            // pegar o formulario para mostrar
            Form formPrincipal = VSARuntime.GetRuntime().ObterInstanciaObjeto("FormularioPrincipal") as Form;

            //exibe o form e passa os servicos de atualizacao
            formEditarEntidade.Owner = formPrincipal;
            // The form is shown with Show rather than ShowDialog, so the command returns while the
            // editor stays open.
            formEditarEntidade.StartPosition = FormStartPosition.CenterScreen;
            (formEditarEntidade as FormEditarEntidade).Servicos = VarrerServicos();
            formEditarEntidade.Show();

            return true;
        }

        #endregion

        #region private methods

        /// <summary>
        /// pega os filhos e varre achando os servicos para cada tab criado pelo usuario
        /// no form de edicao
        /// </summary>
        private ServicoEditorNodoColecao VarrerServicos()
        {
            CodonAbstrato codon = new CodonAbstrato();
            ServicoEditorNodoColecao servicos = new ServicoEditorNodoColecao();

            // Collects only the child codons that are ServicoEditorNodoAbstrato, in child order.
            foreach (CodonAbstrato codonTemp in Filhos)
            {
                if (codonTemp is ServicoEditorNodoAbstrato)
                    servicos.Add(codonTemp as ServicoEditorNodoAbstrato);
            }

            return servicos;
        }

        /// <summary>
        /// percorre toda a hierarquia da entidade atualmente selecionada e as adiciona aos arvores do
        /// formEditarEntidade
        /// </summary>
        private void CarregarEntidadeEGrupos(FormEditarEntidade form)
        {
            //entidades
            ItemExplorador itemEditar = VSARuntime.GetRuntime().ObterInstanciaObjeto("ItemNavegadorExplorador") as ItemExplorador;

            // retorna se o item for null
            if (itemEditar == null)
                return;

            // todos as informacoes serao relativas
            ArrayList paiListDir = new ArrayList();
            // These two lists are filled in step, so index i holds the same ancestor's folder and
            // definition file.
            ArrayList paiListDef = new ArrayList();

            //catalogo( salva o caminho dos pais para possivel abertura)
            for (GrupoExp pai = itemEditar.Pai; pai != null; pai = pai.Pai)
            {
                // Inserting at position 0 puts the root first. For an item under B, which is under
                // A, the loop visits B and then A, and the lists end up as [A, B].
                paiListDir.Insert(0, pai.Diretorio);
                paiListDef.Insert(0, pai.Def);
            }

            // The base folder is the "PastaSistema" value that ExploradorCtrl keeps for this item.
            string folderUsed = ExploradorCtrl.GetExploradorCtrl().ObterInstanciaObjetoVsaItem("PastaSistema", itemEditar.Id) as String;
            for (int i = 0; i < paiListDef.Count; i++)
            {
                // Each ancestor's Def is opened in the folder built so far, and then that
                // ancestor's Diretorio is appended. For the A/B example, A.Def opens in the base
                // folder, B.Def in base plus A's folder, and the item's Def in base plus A's and
                // B's folders.
                form.Abrir(Path.Combine(folderUsed, paiListDef[i] as String));
                folderUsed = Path.Combine(folderUsed, paiListDir[i] as String);
            }

            form.Abrir(Path.Combine(folderUsed, itemEditar.Def));
        }

        /// <summary>
        /// Returns null when there is no menu codon or none of its items is available, so no empty
        /// menu is attached.
        /// </summary>
        private ContextMenuStrip ObterMenuContextoEditor()
        {
            ContextMenuCodon contextMenuCodon = ObterContextMenuCodon();
            if (contextMenuCodon == null)
                return null;

            bool temItemDisponivel = false;
            foreach (ToolStripItem tsi in (contextMenuCodon.Objeto as ContextMenuStrip).Items)
            {
                // ToolStripItem.Available reflects the item's own visibility setting, whether or
                // not the menu is currently displayed.
                if (tsi.Available)
                {
                    temItemDisponivel = true;
                    break;
                }
            }

            if (!temItemDisponivel)
                return null;

            return contextMenuCodon.Objeto as ContextMenuStrip;
        }

        private ContextMenuCodon ObterContextMenuCodon()
        {
            // The first child that is a ContextMenuCodon is used, and any later ones are ignored.
            foreach (CodonAbstrato filho in Filhos)
            {
                if (filho is ContextMenuCodon)
                    return filho as ContextMenuCodon;
            }

            return null;
        }

        #endregion
    }
}
