/*
 * Recognises BData file types by extension and decides whether a library is a BData system. It
 * decides by looking the library up in an XML list whose location comes from the bdataProducts app
 * setting, with a built-in fallback.
 */
namespace Zentato.Publication.Helpers
{
    using System.Configuration;
    using System.Linq;
    using System.Xml.Linq;
    using SelroLin.Components.Helpers;

    public static class BDataHelper
    {
        /// <summary>
        /// A new array is built on every access, and the match in IsBDataExtension ignores case, so
        /// ".Model" counts as BData.
        /// </summary>
        public static string[] Extensions => new[] { ".group", ".entity", ".material", ".model", ".attributes" };

        public static bool IsBDataExtension(string fileExtension)
        {
            return Extensions.Contains(fileExtension, System.StringComparer.OrdinalIgnoreCase);
        }

        public static bool IsBDataSystem(string libraryId)
        {
            var url = ConfigurationManager.AppSettings["bdataProducts"] ?? "http://storage.example/publisher/BDataProducts.xml";
            
            // The XML is loaded again on every call, so each check pays the full fetch cost.
            var xmlConfig = XElement.Load(url);
            if (xmlConfig == null)
            {
                return false;
            }
            
            // The id is normalised through LibraryIdFix.ToKey, then compared exactly against the
            // LibraryId attribute of every descendant element.
            var library = LibraryIdFix.ToKey(libraryId);

            return xmlConfig.Descendants().Any(p => p.Attribute("LibraryId").Value.Equals(library));
        }
    }
}
