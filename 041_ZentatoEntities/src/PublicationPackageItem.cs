using Zentato.Entities.Enums;
using System;
using System.Collections.Generic;

namespace Zentato.Entities
{
    /// <summary>
    /// One publication of a package: the component it publishes, its version, where its files are
    /// (BaseUrl + RelativeUrl) and the components it is compatible with.
    /// </summary>
    public class PublicationPackageItem
    {
        public int PublicationId { get; set; }
        public int ComponentId { get; set; }
        public string ComponentName { get; set; }
        public eComponentType eComponentType { get; set; }
        public DateTime PublicationDate { get; set; }
        public string PublicationVersion { get; set; }
        public bool IsVisibleOnUI { get; set; }
        public int ComponentProductId { get; set; }
        public string RelativeUrl { get; set; }
        public string BaseUrl { get; set; }
        public string PublicationDescription { get; set; }
        public List<PublicationCompatibility> Compatibilities { get; set; }
        public bool? IsBetaVersion { get; set; }
    }
}
