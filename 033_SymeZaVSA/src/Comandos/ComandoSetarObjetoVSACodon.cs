using SymeZa.Comando;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;

namespace SymeZa.VSA.Comandos
{
	/// <summary>
	/// Seta um valor em um objeto VSA
	/// </summary>
	[IDClasseCodon( "comandoSetarObjetoVSA" )]
	public class ComandoSetarObjetoVSACodon : ComandoAbstrato
	{
		// Campos

        [XMLAtributoString("Objeto", "")]
        private string m_objeto = null;

        [XMLAtributoString("Valor", "")]
        private string m_valor = null;

        // Propriedades
        public string Objeto
        {
            get { return m_objeto; }
            set { m_objeto = value; }
        }

        public string Valor
        {
            get { return m_valor; }
            set { m_valor = value; }
        }

		// Construtor
		public ComandoSetarObjetoVSACodon()
		{
		}

		// Processa
		protected override object ExecutarComando()
		{
			// Objeto nao informado ?
			if (this.Objeto == "")
				return false;

			// Valor não informado ?
			if (this.Valor == "")
				return false;

			// Seta no runtime
            VSARuntime.GetRuntime().SetarObjetoComInstancia(this.Objeto, this.Valor);
			// Empty Objeto or Valor returns false without touching the runtime. True means the
			// value was handed to the runtime.
			return true;
		}
	}
}
