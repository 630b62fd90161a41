namespace SymeZa.XML
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	/// <summary>
	/// Guarda os nodos dos arquivos ja abertos; um arquivo e aberto de novo quando muda.
	/// </summary>
	public class BufferXML
	{
		private static readonly BufferXML m_buffer = new BufferXML();

		private readonly Dictionary<string, KeyValuePair<DateTime, Nodo>> m_nodos =
			new Dictionary<string, KeyValuePair<DateTime, Nodo>>(StringComparer.OrdinalIgnoreCase);

		private BufferXML()
		{
		}

		public static BufferXML Instance
		{
			get { return m_buffer; }
		}

		public static BufferXML GetBufferXML()
		{
			return m_buffer;
		}

		public Nodo PegaNodo(string arquivo)
		{
			string caminho = Path.GetFullPath(arquivo);
			DateTime alteracao = File.GetLastWriteTimeUtc(caminho);
			lock (this.m_nodos)
			{
				KeyValuePair<DateTime, Nodo> guardado;
				if (!this.m_nodos.TryGetValue(caminho, out guardado) || guardado.Key != alteracao)
				{
					guardado = new KeyValuePair<DateTime, Nodo>(alteracao, new Nodo(caminho));
					this.m_nodos[caminho] = guardado;
				}
				return guardado.Value;
			}
		}

		/// <summary>
		/// Esquece os nodos guardados: cada arquivo e aberto de novo na proxima vez.
		/// </summary>
		public void Limpar()
		{
			lock (this.m_nodos)
			{
				this.m_nodos.Clear();
			}
		}
	}
}
