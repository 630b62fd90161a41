/*
 * One text of a legal term, tied to it by LegalTermId and tagged with a Culture string.
 */
namespace Zentato.Entities
{
    public class LegalTermContent
    {
        public int Id { get; set; }
        public int LegalTermId { get; set; }
        public string Culture { get; set; }
        public string Content { get; set; }
    }
}
