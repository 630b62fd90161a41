/*
 * Publication read result with ids, version text, a DateTime date and storage location strings.
 */
using System;

namespace Zentato.Publisher.Model.Publications.DTOs
{
    public class PublicationGetResponse
    {
        public bool Active { get; set; }
        public int PublicationId { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public int ComponentId { get; set; }
        /// <summary>
        /// Typed as string, not a number; with no attribute here, the member name Lenght is what a
        /// name-based serializer matches.
        /// </summary>
        public string Lenght { get; set; }
        public DateTime PublicationDate { get; set; }
        public string StorageRelativeFilesPath { get; set; }
        public string StorageUri { get; set; }
        public string ReleaseAnnotation { get; set; }
    }
}
