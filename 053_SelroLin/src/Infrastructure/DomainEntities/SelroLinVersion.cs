/*
 * Domain form of a version entry: a version string and its URL.
 */
namespace SelroLin.Infrastructure.DomainEntities
{
    public class SelroLinVersion
    {
        public string UpdateVersion { get; set; }

        public string Url { get; set; }
    }
}
