using System.Threading;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Model.Components.Enums;

namespace Zentato.Publisher.Application.Abstractions.Factory
{
    public interface IPublicationProcessFactory
    {
        /// <summary>The publication service of the component type, cancelled through cts.</summary>
        IBasePublicationService Fabricate(CancellationTokenSource cts, eComponentType componentType);
    }
}
