/*
 * Renames the group selected in the explorer. InicializarCampos loads the selected GrupoExp's ID
 * and name into the fields, and the constructor keeps the loaded ID in Id. On OK the group's
 * folder is moved to the typed name and its .group file to the trimmed ID. The raw text of that
 * file then gets the new NAME and DIRECTORY values, and the parent file named by PastaGrupo and
 * ArquivoGrupo gets its matching EXPLORERITEM line rewritten. Both files are saved and the dialog
 * resets.
 */
using SymeZa.Explorador;
using SymeZa.Navegador.Backend;
using SymeZa.VSA;
using SymeZa.XML;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SymeZa.Explorador
{
    public class DialogoIdentificacaoRenomearGrupo : DialogoIdentificacaoAbstrato
    {
        #region Membros
        private GrupoExp m_grupo;
        private string m_id;
        #endregion

        #region Propriedades
        public GrupoExp Grupo
        {
            get { return m_grupo; }
            set { m_grupo = value; }
        }

        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }
        #endregion
        #region Métodos privados
        private void InicializarCampos()
        {
            Grupo = VSARuntime.GetRuntime().ObterInstanciaObjeto("ItemNavegadorExplorador") as GrupoExp;
            if (Grupo == null)
                return;

            NodoEntidadeGrupo nodo = new NodoEntidadeGrupo((ItemExplorador)Grupo);
            Nodo lendoArquivo = new Nodo();
            lendoArquivo.AbreXML(Path.Combine(nodo.PastaArquivo, nodo.Arquivo));

            txtID.Text = Grupo.Id;
            txtName.Text = Grupo.Nome;
            AssinaturaEvento = true;
            // Unlike the entity dialog, the ID stays editable here and gets the focus first.
            txtID.TabIndex = 0;
            txtName.TabIndex = 1;
            txtDescricao.TabIndex = 2;
            btnOk.TabIndex = 3;
            btnCancelar.TabIndex = 4;
            btnOk.Enabled = true;


            txtID.Focus();


        }

        #endregion

        #region Construtor
        public DialogoIdentificacaoRenomearGrupo()
        {
            InitializeComponent();
            InicializarCampos();
            // Id keeps the ID as loaded, before the user edits it. The OK handler uses it to
            // decide whether the file must move and to find the old entry in the parent file.
            Id = txtID.Text;
            btnOk.Click += new System.EventHandler(btnOk_Click);
            btnCancelar.Click += new EventHandler(btnCancelar_Click);

            ExcluirResetarCacheBibliotecas();

        }
        #endregion

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            if (Grupo == null)
                return;


            NodoEntidadeGrupo nodo = new NodoEntidadeGrupo(Grupo);

            //Escrevendo os atributos no grupo do grupo 

            Nodo lendoEAlterandoArquivo = new Nodo(Path.Combine(nodo.PastaArquivo, nodo.Arquivo));
            lendoEAlterandoArquivo.Atributos["NAME"].Valor = txtName.Text;
            lendoEAlterandoArquivo.Atributos["DIRECTORY"].Valor = txtName.Text;

            try
            {
                // The folder follows the name, which is written as DIRECTORY, and the file the
                // trimmed ID. The folder is moved before the file. If the file move fails, the
                // folder has already moved, and a failure shows a message and stops the rename.
                if (Grupo.Diretorio != txtName.Text)
                    Directory.Move(Path.Combine(nodo.PastaArquivo, Grupo.Diretorio), Path.Combine(nodo.PastaArquivo, txtName.Text));
                if (Id != txtID.Text)
                    File.Move(Path.Combine(nodo.PastaArquivo, nodo.Arquivo), Path.Combine(nodo.PastaArquivo, txtID.Text.Trim() + ".group"));
            }
            catch (Exception c)
            {
                MessageBox.Show(c.Message);
                return;
            }

            //Escrevendo os atributos no grupo do pai.
            Nodo lendoEAlterandoArquivo2 = new Nodo(Path.Combine(nodo.PastaGrupo, nodo.ArquivoGrupo));

            foreach (Nodo filho in lendoEAlterandoArquivo2.Filhos["EXPLORERITEMCOLLECTION"].Filhos)
            {

                if (filho.Atributos["ID"].Valor == Id)
                {
                    filho.Atributos["ID"].Valor = txtID.Text;
                    filho.Atributos["DEF"].Valor = txtID.Text.Trim() + ".group";
                    break;
                }
            }



            // Atribuindo as alterações de arquivo
            string valor = nodo.CarregarArquivo(Path.Combine(nodo.PastaArquivo, txtID.Text.Trim() + ".group"));
            valor = AtualizarGrupo(valor);

            string valor2 = nodo.CarregarArquivo(Path.Combine(nodo.PastaGrupo, nodo.ArquivoGrupo));
            valor2 = AtualizarPaiGrupo(valor2);

            //Salvar as alterações.

            nodo.SalvarArquivo(Path.Combine(nodo.PastaArquivo, txtID.Text.Trim() + ".group"), valor);
            nodo.SalvarArquivo(Path.Combine(nodo.PastaGrupo, nodo.ArquivoGrupo), valor2);

            Resetar();
        }

        private string AtualizarPaiGrupo(string arquivo)
        {
            NodoEntidadeGrupo nodo = new NodoEntidadeGrupo();

            Nodo arquivoNodo = new Nodo();
            arquivoNodo.AbreStringXML(arquivo);

            string stringAtualizado = arquivoNodo.Filhos["EXPLORERITEMCOLLECTION"].SalvaStringXML();

            // SubstituirLinha is given the old entry exactly as written here, with TYPE, ID and
            // DEF in this order. For example, with Id Vendas and new ID Comercial, the line for
            // Vendas.group becomes a tab, the Comercial entry and a carriage return.
            string alterar = "<EXPLORERITEM TYPE=\"group\" ID=\"" + Id + "\" DEF=\"" + Id + ".group\" />";
            string colocar = "\t<EXPLORERITEM TYPE=\"group\" ID=\"" + txtID.Text + "\" DEF=\"" + txtID.Text + ".group\" />\r";

            // The result of the swap goes through RemoverLinha with index 0 before it replaces the
            // collection block.
            string novoArquivoGrupo = nodo.RemoverLinha(nodo.SubstituirLinha(stringAtualizado, alterar, colocar), 0);


            // Removes from the start of <EXPLORERITEMCOLLECTION> through its closing tag and
            // inserts the rebuilt block at the same index. It uses the tabbed text from
            // InserirTabsSemRemoverQuebraLinha unless that returns null.
            int posicaoRetirada = arquivo.IndexOf("<EXPLORERITEMCOLLECTION>");
            int tamanhoRetirado = arquivo.IndexOf("</EXPLORERITEMCOLLECTION>") + ("</EXPLORERITEMCOLLECTION>".Length) - posicaoRetirada;

            arquivo = arquivo.Remove(posicaoRetirada, tamanhoRetirado);

            string teste = nodo.InserirTabsSemRemoverQuebraLinha(novoArquivoGrupo);
            if (teste == null)
            {
                arquivo = arquivo.Insert(posicaoRetirada, novoArquivoGrupo);
            }
            else
            {
                arquivo = arquivo.Insert(posicaoRetirada, teste);
            }


            return arquivo;
        }

        /// <summary>
        /// Gives NAME and DIRECTORY the same value, the typed name, which also names the folder
        /// moved in the OK handler.
        /// </summary>
        private string AtualizarGrupo(string arquivo)
        {
            NodoEntidadeGrupo nodo = new NodoEntidadeGrupo();

            string novoName = txtName.Text;

            arquivo = AtualizarNameDirectoryGrupo(arquivo, novoName);

            return arquivo;
        }

        private string AtualizarNameDirectoryGrupo(string arquivo, string novoValor)
        {

            // Here the offset is the full length of NAME=", which is 6. For NAME="Vendas" at index
            // 7, the value starts at 13 and is 6 characters long. Only the first match is changed.
            int posicaoRetirada = arquivo.IndexOf("NAME=\"") + "NAME=\"".Length;
            int tamanhoRetirado = arquivo.IndexOf("\"", posicaoRetirada) - posicaoRetirada;

            arquivo = arquivo.Remove(posicaoRetirada, tamanhoRetirado);
            arquivo = arquivo.Insert(posicaoRetirada, novoValor);

            //Pra directory
            int posicaoRetiradaDirectory = arquivo.IndexOf("DIRECTORY=\"") + "DIRECTORY=\"".Length;
            int tamanhoRetiradoDirectory = arquivo.IndexOf("\"", posicaoRetiradaDirectory) - posicaoRetiradaDirectory;

            arquivo = arquivo.Remove(posicaoRetiradaDirectory, tamanhoRetiradoDirectory);
            arquivo = arquivo.Insert(posicaoRetiradaDirectory, novoValor);
            return arquivo;

        }

        /// <summary>
        /// Cancel only resets, leaving files and folders untouched.
        /// </summary>
        private void btnCancelar_Click(object sender, EventArgs e)
        {
            Resetar();
        }

    }
}
