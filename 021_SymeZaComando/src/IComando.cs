/*
 * Declares an event-style delegate that takes a sender and DispararGatilhoEventArgs.
 */
namespace SymeZa.Comando
{
  public delegate void AoDispararGatilhoHandler(object sender, DispararGatilhoEventArgs gatilho);
}
