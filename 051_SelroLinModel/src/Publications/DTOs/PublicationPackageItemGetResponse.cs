/*
 * Response data for one published component package item: ids, name, type, publication date and
 * version, UI visibility, URLs, description, a compatibility list and an optional beta flag. Every
 * property has a public setter, so instances are filled one property at a time.
 */
using SelroLin.Model.Components.Enums;
using System;
using System.Collections.Generic;

namespace SelroLin.Model.Publications.DTOs
{
    public class PublicationPackageItemGetResponse
    {
        public int PublicationId { get; set; }
        public int ComponentId { get; set; }
        public string ComponentName { get; set; }
        public eComponentType eComponentType { get; set; }
        /// <summary>
        /// Alias of the eComponentType property, so reading or writing either one uses the same
        /// value.
        /// </summary>
        public eComponentType ComponentType { get => eComponentType; set => eComponentType = value; }
        public DateTime PublicationDate { get; set; }
        public string PublicationVersion { get; set; }
        public bool IsVisibleOnUI { get; set; }
        public int ComponentProductId { get; set; }
        public string RelativeUrl { get; set; }
        public string BaseUrl { get; set; }
        public string PublicationDescription { get; set; }
        public List<PublicationCompatibilityGetResponse> Compatibilities { get; set; }
        public bool? IsBetaVersion { get; set; }

        public PublicationPackageItemGetResponse() { }

    }
}
