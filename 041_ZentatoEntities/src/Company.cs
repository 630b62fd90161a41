/*
 * A plain record of a company's CompanyId, Name, Identification and ErpId; its empty constructor
 * does nothing beyond the default.
 */
namespace Zentato.Entities
{
    public class Company
    {
        public Company()
        {

        }
        public int CompanyId { get; set; }
        public string Name { get; set; }
        public string Identification { get; set; }
        public int ErpId { get; set; }
    }
}
