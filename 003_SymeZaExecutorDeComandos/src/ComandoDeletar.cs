/*
 * Deletes whatever sits at Destino, file or directory, and reports false when nothing exists
 * there.
 */
using System;
using System.IO;

namespace SymeZa.ExecutorDeComandos {
    public class ComandoDeletar : ComandoIOAbstrato {

        /// <summary>
        /// Source, overwrite and recursion are fixed here and the setters discard their values, so
        /// deleting a directory always removes its contents too.
        /// </summary>
        public override string Origem {
            get { return ""; }
            set { }
        }

        public override bool Sobrescrever {
            get { return false; }
            set { }
        }

        public override bool Recursivo {
            get { return true; }
            set { }
        }


        public override bool Executar() {
            bool retorno = base.Executar();
            try {
                if(File.Exists(Destino)) {
                    File.Delete(Destino);
                }else if(Directory.Exists(Destino)) {
                    Directory.Delete(Destino, Recursivo);
                }else{
                    // A path that does not exist counts as a failure, not as an already finished
                    // delete.
                    retorno = false;
                }
            }catch(Exception e) {
                retorno = false;
                throw e;
            }
            return retorno;
        }
    }
}
