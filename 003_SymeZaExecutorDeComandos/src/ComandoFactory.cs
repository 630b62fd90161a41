/*
 * Turns an XML command file into a ComandosExecucao holding an ordered list of commands.
 * Fabricar(string) loads the file and passes it to Fabricar(XmlDocument), which walks every
 * grandchild node of the document and dispatches on its id attribute to a CriarComando builder. It
 * then reads the title and progress flag from the document's second top-level node. Each builder
 * reads its child nodes as id/valor pairs, and CarregarComun then applies the options shared by
 * every command. All attribute lookups go through GetValorAtributo, which never returns null.
 */
using System;
using System.Xml;
using Symeza.Cryptography;
using System.Windows.Forms;
using System.Collections.Generic;

namespace SymeZa.ExecutorDeComandos {

    public class ComandoFactory {

        #region Auxiliares

        /// <summary>
        /// Returns the attribute's value or an empty string. It tries the exact name, then all
        /// upper case, then all lower case, so "titulo" also matches TITULO, while a mixed-case
        /// variant such as "Titulo" matches only when spelled exactly.
        /// </summary>
        private string GetValorAtributo(XmlNode nodo, string nomeAtributo) {
            if (nodo == null || nodo.Attributes == null)
                return String.Empty;

            XmlAttribute atributo = nodo.Attributes[nomeAtributo];
            // Compatibilidade retroativa
           
            if (atributo == null) {
                atributo = nodo.Attributes[nomeAtributo.ToUpper()];
                if(atributo == null){
					atributo = nodo.Attributes[nomeAtributo.ToLower()];					
				}
            }
			
            if (atributo != null)
                return atributo.Value;

            return String.Empty;
        }

        private void CarregarComun(ComandoAbstrato comando, XmlNode nodo) {
            // Boolean.TryParse sets its out value to false on failure, so true is restored
            // explicitly. A missing or malformed ExecutarEmCasoDeFalha therefore lets the command
            // still run after an earlier failure.
            bool executarEmCasoDeFalha = true;
            string valorExecutarEmCasoDeFalha = GetValorAtributo(nodo, "ExecutarEmCasoDeFalha");

            if(!Boolean.TryParse(valorExecutarEmCasoDeFalha, out executarEmCasoDeFalha)) {
                executarEmCasoDeFalha = true;
            }

            comando.ExecutarEmCasoDeFalha = executarEmCasoDeFalha;
            comando.Titulo = GetValorAtributo(nodo, "titulo");
        }
        #endregion

        #region Fabrica
        /// <summary>
        /// Child nodes are matched on id without regard to case; unknown ids are ignored and a
        /// repeated id overwrites the earlier one. recursivo and sobrescrever go through
        /// bool.Parse, so an empty or non-boolean value throws FormatException and aborts the whole
        /// load.
        /// </summary>
        private ComandoCopiar CriarComandoCopiar(XmlNode nodo) {
            ComandoCopiar comando = new ComandoCopiar();
            for(int i = 0; i < nodo.ChildNodes.Count; i++) {
                Application.DoEvents();
                string id = GetValorAtributo(nodo.ChildNodes[i], "id");
                if(string.Compare(id, "origem", true) == 0) {
                    comando.Origem = GetValorAtributo(nodo.ChildNodes[i], "valor");
                }else if(string.Compare(id, "destino", true) == 0) {
                    comando.Destino = GetValorAtributo(nodo.ChildNodes[i], "valor");
                }else if(string.Compare(id, "recursivo", true) == 0) {
                    comando.Recursivo = bool.Parse(GetValorAtributo(nodo.ChildNodes[i], "valor"));
                }else if(string.Compare(id, "sobrescrever", true) == 0) {
                    comando.Sobrescrever = bool.Parse(GetValorAtributo(nodo.ChildNodes[i], "valor"));
                }
            }
            return comando;
        }

        private ComandoExecutarArquivo CriarComandoExecutarArquivo(XmlNode nodo) {
            ComandoExecutarArquivo comando = new ComandoExecutarArquivo();
            for(int i = 0; i < nodo.ChildNodes.Count; i++) {
                Application.DoEvents();
                string id = GetValorAtributo(nodo.ChildNodes[i], "id");

                if(string.Compare(id, "arquivo", true) == 0) {
                    comando.Arquivo = GetValorAtributo(nodo.ChildNodes[i], "valor");
                }else if(string.Compare(id, "parametros", true) == 0) {
                    comando.Parametros = GetValorAtributo(nodo.ChildNodes[i], "valor");
                }else if(string.Compare(id, "esperarEncerramento", true) == 0) {
                    // Unlike recursivo, esperarEncerramento tolerates a missing or malformed value
                    // and defaults to true.
                    string valorEncerramento = GetValorAtributo(nodo.ChildNodes[i], "valor");
                    bool esperarEncerramento = true;
                    if(!Boolean.TryParse(valorEncerramento, out esperarEncerramento)) {
                        esperarEncerramento = true;
                    }
                    comando.EsperarEncerramento = esperarEncerramento;
                }               
            }
            return comando;
        }

        private ComandoDeletar CriarComandoDeletar(XmlNode nodo) {

            ComandoDeletar comando = new ComandoDeletar();
            for(int i = 0; i < nodo.ChildNodes.Count; i++) {
                Application.DoEvents();
                string id = GetValorAtributo(nodo.ChildNodes[i], "id");
                if(string.Compare(id, "destino", true) == 0) {
                    comando.Destino = GetValorAtributo(nodo.ChildNodes[i], "valor");
                }else if(string.Compare(id, "recursivo", true) == 0) {
                    comando.Recursivo = bool.Parse(GetValorAtributo(nodo.ChildNodes[i], "valor"));
                }
            }
            return comando;
        }

        private ComandoAbstrato CriarComandoDescriptografar(XmlNode nodo) {
            Cryptographer c = new Cryptographer("CHAVE_PLACEHOLDER");
            ComandoDescriptografar comando = new ComandoDescriptografar();
            for(int i = 0; i < nodo.ChildNodes.Count; i++) {
                Application.DoEvents();
                string id = GetValorAtributo(nodo.ChildNodes[i], "id");

                if(string.Compare(id, "origem", true) == 0) {
                    comando.Origem = GetValorAtributo(nodo.ChildNodes[i], "valor");
                }else if(string.Compare(id, "chave", true) == 0) {
                    // chave is stored encrypted in the file and is decrypted with the
                    // Cryptographer built above before assignment. inicio goes through int.Parse
                    // and throws on a missing or non-numeric value.
                    comando.Chave = c.Decrypt(GetValorAtributo(nodo.ChildNodes[i], "valor"));
                }else if(string.Compare(id, "inicio", true) == 0) {
                    comando.Inicio = int.Parse(GetValorAtributo(nodo.ChildNodes[i], "valor"));
                }
            }
            return comando;
        }

        private ComandoSetarRegistro CriarComandoRegistro(XmlNode nodo) {
            ComandoSetarRegistro comando = new ComandoSetarRegistro();

            for(int i = 0; i < nodo.ChildNodes.Count; i++) {
                Application.DoEvents();
                string id = GetValorAtributo(nodo.ChildNodes[i], "id");

                if(string.Compare(id, "chave", true) == 0) {
                    comando.Chave = GetValorAtributo(nodo.ChildNodes[i], "valor");
                }else if(string.Compare(id, "valor", true) == 0) {
                    comando.Valor = GetValorAtributo(nodo.ChildNodes[i], "valor");
                }else if(string.Compare(id, "nome", true) == 0) {
                    comando.Nome = GetValorAtributo(nodo.ChildNodes[i], "valor");
                }
            }
            return comando;
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Returns null only for a null document. Commands keep document order, and every child of
        /// every top-level node is examined. Comments and text nodes have no attributes, so they
        /// yield an empty id and no command; unknown ids are skipped the same way.
        /// </summary>
        private List<ComandoAbstrato> Fabricar(XmlDocument documento) {
            if(documento == null) {
                return null;
            }

            List<ComandoAbstrato> comandos = new List<ComandoAbstrato>();
            for(int i = 0; i < documento.ChildNodes.Count; i++) {
                XmlNode root = documento.ChildNodes[i];

                for(int j = 0; j < root.ChildNodes.Count; j++) {
                    Application.DoEvents();
                    XmlNode nodo = root.ChildNodes[j];

                    string id = GetValorAtributo(nodo, "id");
                    ComandoAbstrato comando = null;
                    if(string.Compare(id, "copiar", true) == 0) {
                        comando = CriarComandoCopiar(nodo);
                    }else if(string.Compare(id, "executarArquivo", true) == 0) {
                        comando = CriarComandoExecutarArquivo(nodo);
                    }else if(string.Compare(id, "deletar", true) == 0) {
                        comando = CriarComandoDeletar(nodo);
                    }else if(string.Compare(id, "descriptografar", true) == 0) {
                        comando = CriarComandoDescriptografar(nodo);
                    }else if(string.Compare(id, "setarRegistro", true) == 0) {
                        comando = CriarComandoRegistro(nodo);
                    }

                    // CarregarComun runs after the builder, so the shared options reach every
                    // recognised command.
                    if(comando != null) {
                        CarregarComun(comando, nodo);
                        comandos.Add(comando);
                    }
                }
            }
            return comandos;
        }
        #endregion

        public ComandosExecucao Fabricar(string arquivo) {
            // A missing file yields null rather than an exception.
            if(!System.IO.File.Exists(arquivo))
	            return null;
			
			XmlDocument documento = new XmlDocument();
			// With XmlResolver set to null, external DTDs and entities referenced by the file are
			// not fetched during Load.
			documento.XmlResolver = null;
			documento.Load(arquivo);

            ComandosExecucao comandos = new ComandosExecucao();

            comandos.Comandos = Fabricar(documento);
            // Title and mostrarProgresso are read from ChildNodes[1], the second top-level node,
            // so the file must place its command root there, for example after an XML declaration.
            comandos.Titulo = GetValorAtributo(documento.ChildNodes[1], "titulo");

            string mostrarProgresso = GetValorAtributo(documento.ChildNodes[1], "mostrarProgresso");
            // An absent mostrarProgresso leaves MostrarProgresso untouched. A present one must be
            // a boolean or bool.Parse throws.
            if(!string.IsNullOrEmpty(mostrarProgresso)) {
                comandos.MostrarProgresso = bool.Parse(mostrarProgresso);
            }

            return comandos;
        }	
	}
}
