using Zentato.Publisher.Model.SharedAccessSignature.Entities;
using System.Threading.Tasks;

namespace Zentato.Publisher.Data.Abstractions.Repositories
{
    /// <summary>
    /// <para>Provides methods for SAS-related operations.</para>
    /// </summary>
    public interface ISasRepository
    {
        /// <summary>
        /// <para>Gets a SAS to write blob files.</para>
        /// </summary>
        /// <param name="containerName">Container name.</param>
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="componentId">Component identifier included on the request.</param>
        Task<SharedAccessSignature?> GetPublisherWriteContainerSasTokenAsync(string containerName, string serialNumber, int componentId);

        /// <summary>
        /// <para>Gets a SAS to add itens to a queue.</para>
        /// </summary>
        /// <param name="queue">Queue name.</param>
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="componentId">Component identifier included on the request.</param>
        Task<SharedAccessSignature?> GetAddQueueTokenAsync(string queue, string serialNumber, int componentId);

        /// <summary>
        /// <para>Gets a SAS to read blob files.</para>
        /// </summary>
        /// <param name="containerName">Container name.</param>
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="componentId">Component identifier included on the request.</param>
        Task<SharedAccessSignature?> GetReadContainerTokenAsync(string containerName, string serialNumber, int componentId);
    }
}
