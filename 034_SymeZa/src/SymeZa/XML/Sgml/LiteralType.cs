/*
 * Kinds of SGML entity text: character data, specific character data, or a processing instruction.
 */
namespace SymeZa.XML.Sgml
{
   public enum LiteralType
      {
      CDATA,
      SDATA,
      PI
      }
}
