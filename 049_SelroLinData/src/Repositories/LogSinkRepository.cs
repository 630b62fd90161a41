using SelroLin.Data.Abstractions.Clients;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Data.Resources;
using System.Threading.Tasks;

namespace SelroLin.Data.Repositories
{
    /// <summary>
    /// Sends a log event to the log service, through the update service's client.
    /// </summary>
    internal sealed class LogSinkRepository(IUpdateFunctionNetworkClient updateFunctionNetworkClient, IJsonSerializer jsonSerializer) : ILogSinkRepository
    {
        public async Task SendLogAsync(object logData)
            => await updateFunctionNetworkClient.SendRequestAsync(new PostResource("v1/Logs", logData, jsonSerializer));
    }
}
