/*
 * An authorization request for a LicenseProduct, with request and reply dates and a status.
 * Product, User and Status each appear both as an object and as an integer id, while Account has
 * an object but no id. ReplyDate stays null until set. Histories holds ProductAuthorizationHistory
 * rows, which point back through AuthorizationId.
 */
using Zentato.Entities.Identity;
using System;
using System.Collections.Generic;

namespace Zentato.Entities
{
    public class ProductAuthorization
    {
        public int Id { get; set; }
        public LicenseProduct Product { get; set; }
        public int ProductId { get; set; }
        public Account Account { get; set; }
        public string Identification { get; set; }
        public User User { get; set; }
        public int UserId { get; set; }
        public ProductAuthorizationStatus Status { get; set; }
        public int StatusId { get; set; }
        public DateTime RequestDate { get; set; }
        public string RequestorName { get; set; }
        public DateTime? ReplyDate { get; set; }
        public List<ProductAuthorizationHistory> Histories { get; set; }
    }
}
