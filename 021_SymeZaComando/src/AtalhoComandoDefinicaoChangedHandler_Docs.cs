/*
 * Declares a delegate type whose only argument is a ComandoDefinicaoCodon.
 */
namespace SymeZa.Comando
{
  public delegate void AtalhoComandoDefinicaoChangedHandler(ComandoDefinicaoCodon sender);
}
