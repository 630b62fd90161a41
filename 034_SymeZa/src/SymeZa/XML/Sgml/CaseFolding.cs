/*
 * Whether names keep their case or are folded to upper or lower case.
 */
namespace SymeZa.XML.Sgml
{
public enum CaseFolding
   {
    None,
    ToUpper, 
    ToLower  
    }
}
