/*
 * Edits the name and description of the entity selected in the explorer. InicializarCampos reads
 * the selected EntidadeExp and its file's Descricao attribute into the fields, with the ID shown
 * read-only. On OK the file is parsed into a Nodo tree to apply the new values. The raw file text
 * is then patched: the ATTRIBUTES block is swapped for the tree's serialized one and the first
 * NAME value is replaced, so text outside those two spots is kept as read before saving and
 * resetting.
 */
using SymeZa.Explorador;
using SymeZa.VSA;
using SymeZa.XML;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SymeZa.Explorador
{
    public class DialogoIdentificacaoRenomearEntidade : DialogoIdentificacaoAbstrato
    {
        #region Membros
        private EntidadeExp m_entidade;
        #endregion

        #region Propriedades
        public EntidadeExp Entidade
        {
            get { return m_entidade; }
            set { m_entidade = value; }
        }
        #endregion

        #region Métodos privados
        private void InicializarCampos()
        {
            Entidade = VSARuntime.GetRuntime().ObterInstanciaObjeto("ItemNavegadorExplorador") as EntidadeExp;
            if (Entidade == null)
                return;

            NodoEntidadeGrupo nodo = new NodoEntidadeGrupo((ItemExplorador)Entidade);

            Nodo lendoArquivo = new Nodo();
            lendoArquivo.AbreXML(Path.Combine(nodo.PastaArquivo, nodo.Arquivo));
            
            string valorDescricao = "";
            // Takes the VALUE of the first ATTRIBUTES child whose ID is Descricao; if none
            // matches, the description field stays empty.
            foreach (Nodo filho in lendoArquivo.Filhos["ATTRIBUTES"].Filhos)
            {
                if (filho.Atributos["ID"].Valor == "Descricao")
                {
                    valorDescricao = filho.Atributos["VALUE"].Valor;
                    break;
                }
            }

            txtID.Text = Entidade.Id;
            txtDescricao.Text = valorDescricao;
            txtName.Text = Entidade.Nome;

            AssinaturaEvento = false;

            txtID.BackColor = Color.Gainsboro;

            // Tab order starts at the name, since the ID can't be edited here.
            txtName.TabIndex = 0;
            txtDescricao.TabIndex = 1;
            btnOk.TabIndex = 2;
            btnCancelar.TabIndex = 3;
            txtID.TabIndex = 4;
            txtID.ReadOnly = true;
            btnOk.Enabled = true;

            txtName.Focus();
        }

        #endregion

        #region Construtor
        public DialogoIdentificacaoRenomearEntidade()
        {
            InitializeComponent();
            // InicializarCampos fills the designer's controls, so it has to follow
            // InitializeComponent.
            InicializarCampos();
            btnOk.Click += new EventHandler(btnOk_Click);
            btnCancelar.Click += new EventHandler(btnCancelar_Click);

            ExcluirResetarCacheBibliotecas();

        }
        #endregion

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (Entidade == null)
                return;

            NodoEntidadeGrupo nodo = new NodoEntidadeGrupo(Entidade);

            //Escrevendo os atributos no attributos
            Nodo lendoEAlterandoArquivo = new Nodo(Path.Combine(nodo.PastaArquivo, nodo.Arquivo));
            lendoEAlterandoArquivo.Atributos["NAME"].Valor = txtName.Text;

            foreach (Nodo filho in lendoEAlterandoArquivo.Filhos["ATTRIBUTES"].Filhos)
            {
                if (filho.Atributos["ID"].Valor == "Descricao")
                {
                    filho.Atributos["VALUE"].Valor = txtDescricao.Text;
                    break;
                }
            }

            // Atribuindo as alterações de arquivo
            string valor = nodo.CarregarArquivo(Path.Combine(nodo.PastaArquivo, nodo.Arquivo));

            // The edited ATTRIBUTES subtree is serialized, passed through RemoverLinha with index
            // 0 and prefixed with a carriage return before it replaces the block in the raw text.
            string replaceAttributes = lendoEAlterandoArquivo.Filhos["ATTRIBUTES"].SalvaStringXML();
            replaceAttributes = "\r" + nodo.RemoverLinha(replaceAttributes, 0);
            valor = AtualizarDescricao(valor, replaceAttributes);

            string replaceName = lendoEAlterandoArquivo.Atributos["NAME"].Valor;
            valor = AtualizarName(valor, replaceName);

            //Salvar as alterações.

            nodo.SalvarArquivo(Path.Combine(nodo.PastaArquivo, nodo.Arquivo), valor);

            Resetar();


        }

        private string AtualizarName(string arquivo, string novoName)
        {
            // "NAME\"".Length + 1 is 6, the length of NAME=", so the index lands right after the
            // opening quote. For NAME="Cliente" found at 8, the value starts at 14 and runs 7
            // characters to the closing quote. Only the first NAME=" in the text is changed.
            int posicaoRetirada = arquivo.IndexOf("NAME=\"") + "NAME\"".Length  + 1;
            int tamanhoRetirado = arquivo.IndexOf("\"",posicaoRetirada) - posicaoRetirada;

            arquivo = arquivo.Remove(posicaoRetirada, tamanhoRetirado);
            arquivo = arquivo.Insert(posicaoRetirada, novoName);

            return arquivo;

        }
        private string AtualizarDescricao(string arquivo, string novoAttributes)
        {

            // Cuts from the start of <ATTRIBUTES> through the end of </ATTRIBUTES>, tags included,
            // and inserts the replacement at the same index. InserirTabs' result is used unless it
            // returns null, in which case the untabbed text goes in.
            int posicaoRetirada = arquivo.IndexOf("<ATTRIBUTES>");
            int tamanhoRetirado = arquivo.IndexOf("</ATTRIBUTES>") - posicaoRetirada + "</ATTRIBUTES>".Length;

            arquivo = arquivo.Remove(posicaoRetirada, tamanhoRetirado);

            NodoEntidadeGrupo nodo = new NodoEntidadeGrupo();

            string teste = nodo.InserirTabs(novoAttributes);
            if (teste == null)
            {
                arquivo = arquivo.Insert(posicaoRetirada, novoAttributes);
            }
            else
            {
                arquivo = arquivo.Insert(posicaoRetirada, teste);
            }

            return arquivo;



        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            Resetar();
        }

    }
}
