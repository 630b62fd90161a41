/*
 * Describes one assembly a script can reference: a name and a DLL path. Its static check accepts
 * an assembly only when its code base ends in .dll and its file name is not microsoft.vsa.dll,
 * both compared ignoring case.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization.Formatters;
using System.IO;

namespace SymeZa.VSA.Referencias
{
	/// <summary>
	/// Referência
	/// </summary>
	public class Referencia
	{
		// Campos
		private string m_nome = null;
		private string m_arquivoDll = null;
		/// <summary>
		/// Set to true once the script engine rejects this reference; later engine and compiler
		/// setups skip it.
		/// </summary>
		private bool m_comProblemas = false;

		// Construtor
		public Referencia( string nome , string arquivoDll )
		{
			m_nome = nome;
			m_arquivoDll = arquivoDll;
		}

		// Nome da referencia
		public string Nome
		{
			get{ return m_nome; }
		}

		// Arquivo dll
		public string ArquivoDll
		{
			get{ return m_arquivoDll; }
		}

		// Problemas ?
		internal bool ComProblemas
		{
			get{ return m_comProblemas; }
			set{ m_comProblemas=value; }
		}

		// Eh dll ?
		public static bool EhReferenciaDLLValida( Assembly assembly )
		{
			if( !Path.GetExtension( assembly.CodeBase ).ToLower().Equals( ".dll" ) )
				return false;
			else if( string.Compare( Path.GetFileName( assembly.CodeBase ) , "microsoft.vsa.dll" , true ) == 0 )
				return false;
			else
				return true;
		}
	}
}
