/*
 * Declared value types of an SGML attribute: the standard keywords, plus DEFAULT and ENUMERATION
 * for a parenthesized group of names.
 */
namespace SymeZa.XML.Sgml
{
   public enum AttributeType
      {
      DEFAULT,
      CDATA,
      ENTITY,
      ENTITIES,
      ID,
      IDREF,
      IDREFS,
      NAME,
      NAMES,
      NMTOKEN,
      NMTOKENS,
      NUMBER,
      NUMBERS,
      NUTOKEN,
      NUTOKENS,
      NOTATION,
      ENUMERATION
      }
}
