using System;

namespace SymeZa.Explorador.Unconformities
{
    /// <summary>
    /// A biblioteca não pôde carregar o item; a descrição é a mensagem da exceção.
    /// </summary>
    public class TryLoadItemLibrarySysUnconformity : AbstractExplorerUnconformity
    {
        public TryLoadItemLibrarySysUnconformity(Exception exception, object sender)
        {
            this.Sender = sender;
            this.InnerException = exception;
            this.Description = exception == null ? "" : exception.Message;
        }
    }
}
