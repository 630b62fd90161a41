using System;

namespace SymeZa.Explorador.Unconformities
{
    /// <summary>
    /// A biblioteca não pôde carregar a lista de itens de um grupo; a descrição é a mensagem da exceção.
    /// </summary>
    public class TryLoadGroupListLibrarySysUnconformity : AbstractExplorerUnconformity
    {
        public TryLoadGroupListLibrarySysUnconformity(Exception exception, object sender)
        {
            this.Sender = sender;
            this.InnerException = exception;
            this.Description = exception == null ? "" : exception.Message;
        }
    }
}
