namespace SymeZa.Unconformity
{
	using SymeZa.Notification;

	public interface IProgramUnconformity
	{
		eProgramNotificationType NotificationType { get; }
	}
}
