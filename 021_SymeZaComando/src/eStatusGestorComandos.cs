/*
 * Flag bits for command manager status: Nada is 0, and ExecutandoGatilho is bit 0 (value 1).
 */
using System;
namespace SymeZa.Comando
{
  [Flags]
  public enum eStatusGestorComandos : int
  {
	Nada = 0,
	ExecutandoGatilho = 1 << 0
  }
}
