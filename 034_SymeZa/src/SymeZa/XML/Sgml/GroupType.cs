/*
 * Connector of an SGML model group: And for &, Or for |, Sequence for a comma, or None.
 */
namespace SymeZa.XML.Sgml
{
   public enum GroupType
      {
      None,
      And,
      Or,
      Sequence
      }
}
