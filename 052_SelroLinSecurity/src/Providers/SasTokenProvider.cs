/*
 * Caches a read SAS token for one container. The token is fetched from the repository using the
 * update config's serial number and refetched when it is empty or ten minutes old. A semaphore
 * lets only one caller check or refresh at a time.
 */
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Model.Commom.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SelroLin.Security.Providers;

public class SasTokenProvider
{
    private readonly ISasRepository _sasRepository;
    private readonly UpdateConfig _updateConfig;
    private readonly string _containerName;
    /// <summary>
    /// Static, so every instance shares one lock, even instances for other containers, while each
    /// keeps its own cached token.
    /// </summary>
    private static readonly SemaphoreSlim _semaphoreSlim = new(1, 1);
    private string? _sasToken;
    private DateTime _sasTokenExpiry;

    public SasTokenProvider(ISasRepository sasRepository, UpdateConfig updateConfig, string containerName)
    {
        _sasRepository = sasRepository;
        _updateConfig = updateConfig;
        _containerName = containerName;
    }

    public async Task<string> GetSasTokenAsync()
    {
        await _semaphoreSlim.WaitAsync();
        try
        {
            if (string.IsNullOrEmpty(_sasToken) || DateTime.UtcNow >= _sasTokenExpiry)
            {
                _sasToken = (await _sasRepository.GetReadContainerTokenAsync(_containerName, _updateConfig.SerialNumber)).SasToken;
                // The expiry is counted from fetch time and not read from the token.
                _sasTokenExpiry = DateTime.UtcNow.AddMinutes(10);
            }

            return _sasToken;
        }
        finally
        {
            _semaphoreSlim.Release();
        }
    }
}
