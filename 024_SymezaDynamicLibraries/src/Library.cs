using SymeZa.VSA.Objetos;

namespace Symeza.DynamicLibraries
{
    /// <summary>
    /// A dynamic library: its id and its own objects (its folders, "PastaLocal", "PastaSistema", …),
    /// which take the place of the VSA runtime's while it is the repository's current library.
    /// </summary>
    public class Library : IProvedorObjetosInstancia
    {
        private readonly ObjetoColecao _objetos = new ObjetoColecao();

        public Library(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public ObjetoColecao Objetos
        {
            get { return _objetos; }
        }

        public object ProverObjeto(string id)
        {
            return _objetos[id];
        }

        public void SetarObjetoComInstancia(string id, object instancia)
        {
            _objetos.Remove(id);
            _objetos.Add(new ObjetoComInstancia(id, instancia, false));
        }

        public void DestruirInstanciaObjeto(string id)
        {
            _objetos.Remove(id);
        }

        public object ObterInstanciaObjeto(string id)
        {
            ObjetoAbstrato objeto = _objetos[id];
            return objeto == null ? null : objeto.Instancia;
        }
    }
}
