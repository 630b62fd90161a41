/*
 * Declares a repository contract with one asynchronous operation that submits a hardware
 * information save request.
 */
using Zentato.Network.Abstractions.Http.Data.Interfaces.Common;
using Zentato.Network.Abstractions.Http.Data.Interfaces.GET;
using Zentato.Network.Abstractions.Http.Data.Interfaces.POST;
using SelroLin.Model.HardwareInformation.Entities;
using System.Threading.Tasks;

namespace SelroLin.Data.Abstractions.Repositories
{
    public interface IHardwareInformationRepository
	{
        /// <summary>
        /// The returned Task has no result, so callers can learn only whether the operation
        /// completed or failed.
        /// </summary>
        Task PostExtendedHardwareInformationAsync(SaveHardwareInformationRequest extendedHardwareInfo);
	}
}
