/*
 * Declares a delegate that receives one CombinacaoTeclas value as its argument.
 */
using SymeZa.Comando.Atalhos;
namespace SymeZa.Comando.Atalhos
{
  public delegate void OnMudouCombinacoesTeclasHandler(CombinacaoTeclas combinacaoTeclas);
}
