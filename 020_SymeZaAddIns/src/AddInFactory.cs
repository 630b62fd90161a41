/*
 * Builds an AddIn from an add-in XML description, either loaded from a file path through the
 * pooled XmlDocumentFactory or already parsed. The root element fills the add-in's own fields
 * first. The same document is then read for assemblies, added to the runtime's assembly list, and
 * for extensions, attached under the add-in manager's root.
 */
using System.Xml;
using SymeZa.Globalizacao;
using SymeZa.AddIns.XML;
using SymeZa.AddIns.Codons;

namespace SymeZa.AddIns
{
    class AddInFactory
    {
        public AddInFactory()
        { }

        internal AddIn Fabricar(string arquivo)
        {
            XmlDocumentFactory fabrica = FactoryPool.ObterFactory(typeof(XmlDocumentFactory)) as XmlDocumentFactory;
            XmlDocument xml = fabrica.Fabricar(arquivo);
            // If the factory returns no document, the overload below returns null.
            return Fabricar(xml);
        }

        internal AddIn Fabricar(XmlDocument xml)
        {
            AddIn addIn = null;
            // A null document gives a null add-in, and no exception is thrown.
            if (xml != null)
            {
                addIn = new AddIn();
                // Keeps the document's source location on the add-in.
                addIn.Arquivo = xml.BaseURI;

                SerializerAddIn.NodoParaObjeto(addIn, TipoCodonPool.GetTipoCodonPool().ObterTipoCodon(addIn.GetType()), xml.DocumentElement);

                new AssemblyBoxColecaoFactory(addIn, GestorRuntime.GetGestorRuntime().Assemblies).Fabricar(xml);

                new ExtensaoColecaoFactory(addIn, GestorAddIns.GetGestorAddIns().Root).Fabricar(xml);
            }

            return addIn;
        }
    }
}
