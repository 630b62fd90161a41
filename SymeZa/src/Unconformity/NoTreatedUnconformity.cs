namespace SymeZa.Unconformity
{
	using System;

	/// <summary>
	/// Uma excecao que o programa nao tratou; a descricao e a mensagem dela.
	/// </summary>
	public class NoTreatedUnconformity : AbstractUnconformity
	{
		public NoTreatedUnconformity(Exception exception, object sender)
		{
			this.Sender = sender;
			this.InnerException = exception;
			this.Description = exception == null ? "" : exception.Message;
		}
	}
}
