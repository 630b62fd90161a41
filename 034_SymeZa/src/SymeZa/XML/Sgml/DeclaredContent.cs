/*
 * SGML declared content keywords for an element, CDATA, RCDATA and EMPTY, plus Default.
 */
namespace SymeZa.XML.Sgml
{
   public enum DeclaredContent
      {
      Default,
      CDATA,
      RCDATA,
      EMPTY
      }
}
