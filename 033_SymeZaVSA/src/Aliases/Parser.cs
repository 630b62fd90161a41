using System.Text.RegularExpressions;

namespace SymeZa.VSA.Aliases
{
	/// <summary>
	/// Substitui os valores de aliases no script
	/// </summary>
	public class Parser
	{
		// Campos
		private ArraySimbolos m_arrayListSimbolos = null;

		// Construtor
		public Parser()
		{
		}

		// Arreglo de simbolos encontrados no script
		private ArraySimbolos ArrayListSimbolos
		{
			get{ return m_arrayListSimbolos; }
			set{ m_arrayListSimbolos = value; }
		}

		// Substitui os simbolos {...} por valores de acordo com a colecao de aliases
		public string Parse( string script , AliasColecao aliases )
		{
			// Inicializa o arrayListSimbolos
			ArrayListSimbolos = new ArraySimbolos();

			// Obtem os simbolos
			Parse_EncontrarSimbolos( script );

			// Nao encontrou simbolo? Retorna o script original
			if( ArrayListSimbolos.Count == 0 )
				return script;
			
			// Substitui os valores
			string retorno = script;
			// Each distinct symbol is replaced once, which covers all of its occurrences. A symbol
			// with no alias stays in the text as written, braces included.
			for( int index = 0 ; index < ArrayListSimbolos.Count ; index++ )
			{
				if( aliases[ArrayListSimbolos[index]] != null )
					retorno = Str.Substituir( retorno , "{" + ArrayListSimbolos[index] + "}" , aliases[ArrayListSimbolos[index]].Valor );
			}

			// Limpa o ArrayListSimbolos
			ArrayListSimbolos = null;

			// Retorna
			return retorno;
		}

		// Obtem os simbolos {...} encontrados no script
		private void Parse_EncontrarSimbolos( string script )
		{
			// A symbol is any run of non-blank characters other than '}' between braces, so a name
			// that contains a space is never collected.
			MatchCollection matches = Regex.Matches( script , @"\{(?<alias>[^\s}]+)}" , RegexOptions.IgnoreCase );
			for( int index = 0 ; index < matches.Count ; index++ )
			{
				ArrayListSimbolos.Add( matches[index].Groups["alias"].Value );
			}
		}
	}
}
