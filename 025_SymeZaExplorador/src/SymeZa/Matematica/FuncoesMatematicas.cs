using System;

namespace SymeZa.Matematica
{
	public static class FuncoesMatematicas
	{
		/// <summary>
		/// Se os dois valores diferem no máximo pela tolerância.
		/// </summary>
		public static bool ValorEqual(float valor1, float valor2, float tolerancia)
		{
			return Math.Abs(valor1 - valor2) <= tolerancia;
		}
	}
}
