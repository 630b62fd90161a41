using System.Collections;

namespace SymeZa.Explorador.Servicos
{
	/// <summary>
	/// The node editors of the entity editor, in the order they are asked.
	/// </summary>
	public class ServicoEditorNodoColecao : CollectionBase
	{
		public void Add(ServicoEditorNodoAbstrato servico)
		{
			List.Add(servico);
		}

		public ServicoEditorNodoAbstrato this[int indice]
		{
			get { return (ServicoEditorNodoAbstrato) List[indice]; }
		}
	}
}
