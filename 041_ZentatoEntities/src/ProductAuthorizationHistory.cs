/*
 * One status entry of a ProductAuthorization, linked by AuthorizationId and holding a Date.
 * Account, User and Status each appear both as an object and as an id.
 */
using Zentato.Entities.Identity;
using System;

namespace Zentato.Entities
{
    public class ProductAuthorizationHistory
    {
        public int Id { get; set; }
        public int AuthorizationId { get; set; }
        public Account Account { get; set; }
        public int AccountId { get; set; }
        public User User { get; set; }
        public int UserId { get; set; }
        public ProductAuthorizationStatus Status { get; set; }
        public int StatusId { get; set; }
        public DateTime Date { get; set; }
    }
}
