using System;
using System.Globalization;
using Prilavel.RubyMath;
using Prilavel.RubyMath.Emitters;
using Prilavel.RubyMath.Expressions;
using SymeZa.Explorador.Expressions.Group;

namespace SymeZa.Referencia.RubyMath
{
	/// <summary>
	/// Calcula as fórmulas do explorador (medidas, nomes) com o Prilavel.RubyMath, no contexto
	/// do documento; $GROUP$ e $ROOTGROUP$ dão o grupo e o grupo raiz da entidade do contexto.
	/// </summary>
	public static class Ruby
	{
		private static readonly IHelperResolver m_resolvedor = new ResolvedorExplorador();

		/// <summary>
		/// O resultado da fórmula como texto (números com ponto decimal); vazia, dá texto vazio.
		/// </summary>
		public static string Resolve(string formula, IContext contexto)
		{
			object resultado = RubyMathEngine.Compile(formula, m_resolvedor).GetResultAsObject(contexto);
			return Convert.ToString(resultado, CultureInfo.InvariantCulture) ?? string.Empty;
		}

		/// <summary>
		/// Os resolvedores de grupo do explorador juntos; um auxiliar que nenhum conhece falha.
		/// </summary>
		private class ResolvedorExplorador : HelperResolverBase
		{
			private readonly IHelperResolver[] m_resolvedores = { new GroupResolver(), new RootGroupResolver() };

			protected override IExpression CreateExpression(string helper)
			{
				foreach (IHelperResolver resolvedor in m_resolvedores)
				{
					IExpression expressao = resolvedor.Resolve(helper);
					if (expressao != null)
					{
						return expressao;
					}
				}
				return null;
			}

			protected override IExpression CreateExpression(string prefix, string sufix, IExpression<string> helper)
			{
				return null;
			}
		}
	}
}
