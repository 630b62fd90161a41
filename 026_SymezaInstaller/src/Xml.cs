// The installer's files look for Nodo and Atributo in Symeza.Installer.Xml: they are 034's
// SymeZa.XML classes (names of nodes and attributes compared ignoring case).
global using Nodo = SymeZa.XML.Nodo;
global using Atributo = SymeZa.XML.Atributo;

namespace Symeza.Installer.Xml
{
}
