namespace SymeZa.Notification
{
	using System;
	using System.Diagnostics;
	using SymeZa.Unconformity;
	using SymeZa.Unconformity.FrontEnd;

	public enum eSeverity
	{
		Information,
		Error,
		Recoverable,
		Unrecoverable
	}

	public enum eProgramNotificationType
	{
		Error,
		Show_Chat_Form
	}

	public enum eUserNotificationType
	{
		Comando
	}

	/// <summary>
	/// Recebe as notificacoes da plataforma. Uma nao-conformidade e mostrada ao usuario; as
	/// notificacoes do programa e do usuario vao para o Trace.
	/// </summary>
	public class Notificator
	{
		private static readonly Notificator m_notificator = new Notificator();

		private Notificator()
		{
		}

		public static Notificator GetNotificator()
		{
			return m_notificator;
		}

		public void SendUnconformityNotification(AbstractUnconformity unconformity)
		{
			Trace.WriteLine(unconformity.Severity + ": " + unconformity.Description, "Unconformity");
			new UnconformityNotification().ShowUnconformity(unconformity);
		}

		public void SendProgramNotification(eProgramNotificationType type, eSeverity severity, Exception exception, object sender)
		{
			Trace.WriteLine(type + " " + severity + " " + sender + ": " + exception, "Program");
		}

		public void SendUserNotification(eUserNotificationType type, eSeverity severity, object sender, object data)
		{
			Trace.WriteLine(type + " " + severity + " " + sender + ": " + data, "User");
		}

		public void SendComputerInformation()
		{
			Trace.WriteLine(Environment.MachineName + ", " + Environment.OSVersion + ", " + Environment.ProcessorCount + " processors", "Computer");
		}
	}
}
