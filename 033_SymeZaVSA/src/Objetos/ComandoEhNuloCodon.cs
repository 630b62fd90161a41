using SymeZa.AddIns.Codons;

namespace SymeZa.VSA.Objetos
{
	/// <summary>
	/// Testa se eh nulo
	/// </summary>
	[IDClasseCodon( "ComandoEhNulo" )]
	public class ComandoEhNuloCodon : ComandoAbstratoVSA
	{
		// Construtor
		public ComandoEhNuloCodon() : base(){}

		// Processa comando
		protected override bool ExecutarComandoVSA()
		{
			// Obtem o objeto VSA
			return ObjetoVSA == null;
		}
	}
}
