namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// Logs an error with the signed-in user's data (LogService).
    /// </summary>
    public interface ILogService
    {
        void Log(Exception ex, int? productId = 0, string productName = null);
    }
}
