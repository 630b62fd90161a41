/*
 * Lookup row of an authorization status: an Id and its Description.
 */
namespace Zentato.Entities
{
    public class ProductAuthorizationStatus
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
