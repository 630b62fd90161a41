using SymeZa.Explorador;

namespace SymeZa.Navegador.Backend.ExploradorNavegador
{
	/// <summary>
	/// Um grupo do explorador escolhido num nível do navegador.
	/// </summary>
	public class GrupoExploradorNavegador
	{
		public GrupoExploradorNavegador(GrupoExp grupoExp)
		{
			GrupoExp = grupoExp;
		}

		public GrupoExp GrupoExp { get; private set; }
	}
}
