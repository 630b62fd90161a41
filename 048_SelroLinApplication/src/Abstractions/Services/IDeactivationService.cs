namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// Deactivates the product and its plug-ins (DeactivationService).
    /// </summary>
    public interface IDeactivationService
    {
        Task DeactivateZentatoAsync();
        Task DeactivateZentatoAync(bool waitForExit, bool closeAfter);
        Task DeactivatePluginsAsync(List<string> productKeys = null);
        Task DeactivateZentatoOnServerAsync(string serialNumber);
    }
}
