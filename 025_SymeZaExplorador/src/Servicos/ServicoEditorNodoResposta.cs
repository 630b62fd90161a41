/*
 * Empty result type declared by the editor services' Editar methods.
 */
namespace SymeZa.Explorador.Servicos
{
	public class ServicoEditorNodoResposta
	{
	}
}
