/*
 * Links an AccountId to a TermId together with a UserId and a Date, held as plain values with no
 * navigation properties.
 */
using System;

namespace Zentato.Entities
{
    public class AccountGeneralTerm
    {
        public int Id { get; set; }
        public int TermId { get; set; }
        public int UserId { get; set; }
        public DateTime Date { get; set; }
        public int AccountId { get; set; }
    }
}
