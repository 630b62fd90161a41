/*
 * Entity for one published component package item whose properties other classes can read but not
 * set. A caller either passes each value to the full constructor or hands over a response object.
 * The response's values are forwarded to the full constructor, with nullable ones reduced to
 * defaults. The parameterless constructor leaves every property at its default, so Compatibilities
 * and all strings stay null.
 */
using SelroLin.Model.Components.Enums;
using SelroLin.Model.PublicationPackageItems.DTOs.Responses;
using System;
using System.Collections.Generic;

namespace SelroLin.Model.Publications.Entities
{
    public class PublicationPackageItem
    {
        public int PublicationId { get; private set; }
        public int ComponentId { get; private set; }
        public string ComponentName { get; private set; }
        public eComponentType eComponentType { get; private set; }
        public DateTime PublicationDate { get; private set; }
        public string PublicationVersion { get; private set; }
        public bool IsVisibleOnUI { get; private set; }
        public int ComponentProductId { get; private set; }
        public string RelativeUrl { get; private set; }
        public string BaseUrl { get; private set; }
        public string PublicationDescription { get; private set; }
        public List<PublicationCompatibility> Compatibilities { get; private set; }
        public bool? IsBetaVersion { get; private set; }

        public PublicationPackageItem()
        {
        }

        /// <summary>
        /// Stores each argument as given, with no checks. Here compatibilities comes before
        /// publicationDescription, unlike the property order, so positional callers must keep that
        /// order; a null list is stored as null.
        /// </summary>
        public PublicationPackageItem(int publicationId,
                                      int componentId,
                                      string componentName,
                                      eComponentType eComponentType,
                                      DateTime publicationDate,
                                      string publicationVersion,
                                      bool isVisibleOnUI,
                                      int componentProductId,
                                      string relativeUrl, 
                                      string baseUrl,
                                      List<PublicationCompatibility> compatibilities,
                                      string publicationDescription,
                                      bool? isBetaVersion)
        {
            this.PublicationId = publicationId;
            this.ComponentId = componentId;
            this.ComponentName = componentName;
            this.eComponentType = eComponentType;
            this.PublicationDate = publicationDate;
            this.PublicationVersion = publicationVersion;
            this.IsVisibleOnUI = isVisibleOnUI;
            this.ComponentProductId = componentProductId;
            this.RelativeUrl = relativeUrl;
            this.BaseUrl = baseUrl;
            this.Compatibilities = compatibilities;
            this.PublicationDescription = publicationDescription;
            this.IsBetaVersion = isBetaVersion;
        }

        /// <summary>
        /// Maps a PublicationPackageItemGetResponse from the imported
        /// PublicationPackageItems.DTOs.Responses namespace, whose ids, date, type and visibility
        /// flag are nullable. GetValueOrDefault turns a missing value into its default: 0 for ids,
        /// DateTime.MinValue for the date, false for IsVisibleOnUI and the zero value for the
        /// component type, so a missing id cannot be told apart from id 0. Strings, the
        /// compatibility list and IsBetaVersion pass through unchanged. A null response throws
        /// NullReferenceException while the arguments are evaluated.
        /// </summary>
        public PublicationPackageItem(PublicationPackageItemGetResponse publicationPackageItemsGetResponse)
            : this(publicationPackageItemsGetResponse.PublicationId.GetValueOrDefault(),
                  publicationPackageItemsGetResponse.ComponentId.GetValueOrDefault(),
                  publicationPackageItemsGetResponse.ComponentName,
                  publicationPackageItemsGetResponse.ComponentType.GetValueOrDefault(),
                  publicationPackageItemsGetResponse.PublicationDate.GetValueOrDefault(),
                  publicationPackageItemsGetResponse.PublicationVersion,
                  publicationPackageItemsGetResponse.IsVisibleOnUI.GetValueOrDefault(),
                  publicationPackageItemsGetResponse.ComponentProductId.GetValueOrDefault(),
                  publicationPackageItemsGetResponse.RelativeUrl,
                  publicationPackageItemsGetResponse.BaseUrl,
                  publicationPackageItemsGetResponse.Compatibilities,
                  publicationPackageItemsGetResponse.PublicationDescription,
                  publicationPackageItemsGetResponse.IsBetaVersion
                  )
        { }

    }
}
