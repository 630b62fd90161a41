namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// Sends the machine's hardware information (HardwareInformationService).
    /// </summary>
    public interface IHardwareInformationService
    {
        Task SendExtendedHardwareInformationAsync();
    }
}
