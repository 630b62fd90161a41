namespace SymeZa.XML.Servicos
{
    using System.IO;
    
	public class ServicoEditarAtributosNodo
	{
		public ServicoEditarAtributosNodo()
		{
		}

		/// <summary>
		/// Atribui o caminho do arquivo ao nodo, caso o arquivo exista.
		/// </summary>
		public void SetarCaminhoArquivo(Nodo nodo, string caminho)
		{
			// Valida os parametros
            if (nodo == null)
			{
				return;
			}

			if (caminho == null)
			{
				return;
			}

			// Verifica se o arquivo informado existe
			if (!File.Exists(caminho))
			{
				return;
			}

			// Atribui o caminho ao nodo
			nodo.dv = caminho;	
		}
	}
}
