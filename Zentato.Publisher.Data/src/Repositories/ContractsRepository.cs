using System.Net.Http;
using System.Threading.Tasks;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Clients;
using Zentato.Publisher.Model.Contracts.DTOs;
using Zentato.Publisher.Model.Contracts.Entities;

namespace Zentato.Publisher.Data.Repositories
{
    internal sealed class ContractsRepository : Repository, IContractsRepository
    {
        private readonly ZentatoNetworkClient _zentatoNetworkClient;

        public ContractsRepository(ZentatoNetworkClient zentatoNetworkClient, IJsonSerializer jsonSerializer) : base(jsonSerializer)
        {
            _zentatoNetworkClient = zentatoNetworkClient;
        }

        public async Task<ContractExpirationAndCustomerInfo> GetContractExpirationAndCustomerInformationAsync(string serialNumber)
        {
            var contract = await SendAsync<ContractExpirationAndCustomerInfoGetResponse>(_zentatoNetworkClient, HttpMethod.Get,
                $"ContractsService/ContractExpirations/{Query(serialNumber)}");
            return contract == null ? null : new ContractExpirationAndCustomerInfo(contract.ContractEndDate, contract.CustomerId);
        }
    }
}
