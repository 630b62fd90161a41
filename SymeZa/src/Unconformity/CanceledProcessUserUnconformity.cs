namespace SymeZa.Unconformity
{
	using System.ComponentModel;
	using SymeZa.Notification;

	/// <summary>
	/// O usuario cancelou o inicio de um programa (por exemplo, ao negar a elevacao).
	/// </summary>
	public class CanceledProcessUserUnconformity : AbstractUnconformity
	{
		public CanceledProcessUserUnconformity(string executable, Win32Exception exception, object sender)
		{
			this.Sender = sender;
			this.InnerException = exception;
			this.Severity = eSeverity.Information;
			this.Description = exception == null ? "" : exception.Message;
			this.AddTranslated("msg_executable", executable);
		}
	}
}
