/*
 * Carries the five values that ProductRelatedComponent's constructor takes, including a full
 * ComponentType object alongside its numeric ComponentTypeId.
 */
using Zentato.Publisher.Model.Components.Entities;

namespace Zentato.Publisher.Model.Products.DTOs
{
    public class ProductRelatedComponentGetResponse
    {
        public string Name { get; set; }

        public string FriendlyName { get; set; }

        public int ComponentId { get; set; }

        public ComponentType ComponentType { get; set; }

        public int ComponentTypeId { get; set; }
    }
}
