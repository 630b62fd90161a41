using System;

namespace SymeZa.Explorador.Unconformities
{
    /// <summary>
    /// A biblioteca não pôde carregar uma entidade da lista de um grupo; a descrição é a mensagem da exceção.
    /// </summary>
    public class TryLoadEntityListLibrarySysUnconformity : AbstractExplorerUnconformity
    {
        public TryLoadEntityListLibrarySysUnconformity(Exception exception, object sender)
        {
            this.Sender = sender;
            this.InnerException = exception;
            this.Description = exception == null ? "" : exception.Message;
        }
    }
}
