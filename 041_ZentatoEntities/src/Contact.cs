/*
 * Base contact shape that AccountContact reuses. It holds a name, function, email, phone numbers,
 * fax and notes. Birthday is nullable, so a contact may have none.
 */
using System;

namespace Zentato.Entities
{
    public class Contact
    {
        public int ContactId { get; set; }
        public string Name { get; set; }
        public string Function { get; set; }
        public DateTime? Birthday { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string PhoneBranch { get; set; }
        public string Fax { get; set; }
        public string Observation { get; set; }

    }
}
