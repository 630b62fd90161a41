/*
 * SGML occurrence indicators for a content token: none for Required, then ?, * and +.
 */
namespace SymeZa.XML.Sgml
{
   public enum Occurrence
      {
      Required,
      Optional,
      ZeroOrMore,
      OneOrMore
      }
}
