namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// Sets up the update configuration and the application folders (ConfigurationService).
    /// </summary>
    public interface IConfigurationService
    {
        Task SetUpdateConfigAsync();
        Task SetUpAppAsync();
        Task IsAutomaticAsync();
        Task UpdateLastRunAsync(DateTime lastRun);
    }
}
