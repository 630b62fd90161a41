namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// The log sink that sends log events to the log service (LogInsightsService, a Serilog sink).
    /// </summary>
    public interface ILogInsightsService
    {
    }
}
