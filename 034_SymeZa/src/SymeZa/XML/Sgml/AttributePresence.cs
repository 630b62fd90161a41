/*
 * Kinds of SGML attribute default, the #FIXED, #REQUIRED and #IMPLIED keywords, plus DEFAULT.
 */
namespace SymeZa.XML.Sgml
{
   public enum AttributePresence
      {
      DEFAULT,
      FIXED,
      REQUIRED,
      IMPLIED
      }
}
