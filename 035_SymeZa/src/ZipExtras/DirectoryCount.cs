using System.IO;

namespace SymeZa.ZipExtras {
	//Classe para contar pastas e sub-pastas em uma pasta única  
	public class DirectoryCount {
		
		//Controladores para contagem
		private long fileCount;
		private long directoryCount;
		private bool cancelCount;
		
		///<summary>
		///Construtor
		///</summary>
		public DirectoryCount() {
			// cancelCount is cleared here as well as in ResetCounters, so a new instance always
			// starts uncancelled.
			ResetCounters();
			cancelCount = false;
		}
		///<summary>
		///Resetar os contadores
		///</summary>
		public void ResetCounters() {
			fileCount = 0;
			directoryCount = 0;
			cancelCount = false;
		}
		///<summary>
		///Seta o contador para cancelar a rotina
		///</summary>
		public bool CancelCalculation {
			get { return cancelCount; }
			set { cancelCount = value; }
		}
  	
		///<summary>
		///Retornas o número de arquivos encontrados
		///</summary>
		public long GetFileCount {
			get { return fileCount; }
		}
  	
		///<summary>
		///Retorna o número de sub-pastas encontradas
		///</summary>
		public long GetDirectoryCount {
			get { return directoryCount; }
		}
  	
		///<summary>
		///Calcula o número de arquivos e sub-diretórios em um diretório
		///</summary>
		///<param name="path">O caminho a verificar</param>
		///<param name="drillingDown">Essa rotina deve descer na árvore de subdiretórios ?</param>
		public void calculateDirectory(string path, bool drillingDown) {
			
			//Caso o usuário tenha cancelado
			if (cancelCount)
				return;
			// Any IO or permission error on this folder or below is swallowed, so the counts stop
			// short without any signal to the caller.
			try {
				if (Directory.Exists(path)) {
					DirectoryInfo di = new DirectoryInfo(path);
					FileInfo[] FileList = di.GetFiles("*");
					//Contando os arquivos
					fileCount = fileCount + FileList.Length;
					//Pegando os diretórios
					string[] strTemp = Directory.GetDirectories(path);
					foreach (string strP in strTemp) {
  					//Caso drillingDown seja true, descendo na estrutura de diretórios
						if (drillingDown) {
							// Recursion happens before this folder is counted, so directoryCount
							// includes every level below when drillingDown is true.
							calculateDirectory(strP, true);
						}
  					 //Contando o diretório 
						 directoryCount++;
					}
				}
			}
			catch {}//Se der erro, sobrepor
		}
	}
}
