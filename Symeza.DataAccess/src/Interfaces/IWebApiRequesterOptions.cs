using Newtonsoft.Json;

namespace Symeza.DataAccess.Interfaces
{
    /// <summary>
    /// Options of a ResourcesRepository: how the dates of the bodies it sends are written.
    /// </summary>
    public interface IWebApiRequesterOptions
    {
        DateTimeZoneHandling DateTimeZoneHandling { get; }
    }
}
