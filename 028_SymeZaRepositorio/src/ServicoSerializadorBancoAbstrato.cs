/*
 * Base for services that store a Banco under a location and id. The public Serializar,
 * Deserializar and DestruirBanco methods forward to protected virtual hooks. Here those hooks do
 * nothing or return null, so a subclass supplies the real storage. The factory assigns Repositorio
 * after construction, and the file subclass reads it to resolve folders.
 */
using System;

namespace SymeZa.Repositorio
{
    public class ServicoSerializadorBancoAbstrato
    {
        private Repositorio m_repositorio;

        public Repositorio Repositorio
        {
            get { return m_repositorio; }
            set { m_repositorio = value; }
        }

        public ServicoSerializadorBancoAbstrato()
        {
        }

        public void Serializar(eLocalizacaoRegistro localizacao, string idBanco, Banco banco)
        {
            ExecutarSerializar(localizacao, idBanco, banco);
        }

        public Banco Deserializar(eLocalizacaoRegistro localizacao, string idBanco)
        {
            try
            {
                // Any exception from the hook is swallowed. The caller therefore gets null both
                // for a banco that does not exist and for one that failed to load.
                return ExecutarDeserializar(localizacao, idBanco);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void DestruirBanco(eLocalizacaoRegistro localizacao, string idBanco)
        {
            ExecutarDestruirBanco(localizacao, idBanco);
        }

        /// <summary>
        /// Writing and destroying have no try/catch here, so errors from these hooks reach the
        /// caller.
        /// </summary>
        protected virtual void ExecutarSerializar(eLocalizacaoRegistro localizacao, string idBanco, Banco banco)
        {
        }

        protected virtual Banco ExecutarDeserializar(eLocalizacaoRegistro localizacao, string idBanco)
        {
            return null;
        }

        public virtual string ObterNomeArquivoCifrado(eLocalizacaoRegistro localizacao, string idBanco)
        {
            return null;
        }

        protected virtual void ExecutarDestruirBanco(eLocalizacaoRegistro localizacao, string idBanco)
        {
        }


    }
}
