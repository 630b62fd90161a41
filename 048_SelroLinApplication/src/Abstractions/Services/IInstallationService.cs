using SelroLin.Model.Commom.Entities;

namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// Installs the downloaded files (InstallationService).
    /// </summary>
    public interface IInstallationService
    {
        void CopyUpdatedFiles(InstallationData installationData, CancellationTokenSource cancellationTokenSource);
        void KillCurrentZentatoProcess();
        bool HasUpdateRevision();
    }
}
