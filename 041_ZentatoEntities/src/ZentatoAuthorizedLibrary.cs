/*
 * Pairs a ZentatoLibrary name with an AuthorizedLibrary name, stamped with CreationDate and
 * CreationUserId; the empty constructor does nothing beyond the default.
 */
using System;

namespace Zentato.Entities
{
    /// <summary>
    /// Entidade de biblioteca
    /// </summary>
    public class ZentatoAuthorizedLibrary
    {
        public ZentatoAuthorizedLibrary() { }

        public int Id { get; set; }

        public string ZentatoLibrary { get; set; }

        public string AuthorizedLibrary { get; set; }

        public DateTime CreationDate { get; set; }

        public int CreationUserId { get; set; }
    }
}
