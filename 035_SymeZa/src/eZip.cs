using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using SymeZa.Utilitarios;
using SymeZa.ZipExtras;
using ICSharpCode.SharpZipLib.Zip;

namespace SymeZa {
	///<summary>
	///Classe para habilitar compactação/descompactação em arquivos ZIP com compatibilidade para Zentato 2011 e versões anteriores.
	///Por padrão esta classe gera e abre arquivos ZIP em compatibilidade com Zentato 2012, porém inclusive abre arquivos com senhas (que foi introduzida
	///na versão 2012).
	///</summary>
	public class eZip {
		
		eZip() {}
		
		///<summary>Método para extrair os diretórios de dentro dos arquivos e retornar como um ArrayList</summary>
		public static ArrayList ConteudoArquivoZIP(string pathToZip) {
			return ConteudoArquivoZIP(pathToZip, null);
		}
		///<summary>Método para extrair os diretórios de dentro dos arquivos e retornar como um ArrayList</summary>
		public static ArrayList ConteudoArquivoZIP(string pathToZip, string password) {
			
			//Habilita nomes de arquivos em Português (e outros idiomas/codepages) [6/12/2010]
			ZipConstants.DefaultCodePage = 0;
			
			string operacao = "";
			string nomeCompleto = "";
			string nomeVerdadeiro = "";
			string extensao = "";
			ArrayList aDado = new ArrayList();
			
			try {
				operacao = "Abrindo arquivo ZIP . . .";
				// The stream opens before the try body goes further; if an entry throws, the
				// stream is not closed and the partial list is still returned.
				ZipInputStream s = new ZipInputStream(File.OpenRead(pathToZip));
				s.Password = password;
				ZipEntry theEntry = null;
				operacao = "Recuperando 'entradas' do arquivo ZIP ...";
				theEntry = s.GetNextEntry();
				while (theEntry != null) {
					// nomeCompleto is normalised below but never stored; only the ZipEntry objects
					// go into the list.
					nomeCompleto = Path.GetDirectoryName(theEntry.Name);
					nomeVerdadeiro = Path.GetFileName(theEntry.Name);
					if (nomeVerdadeiro != "") {
						extensao = Path.GetExtension(nomeVerdadeiro);
						if (extensao != "") {
							extensao = extensao.Substring(1).ToUpper();
						}
					}
					//Tratamento por SymeZa em 06/09/2012 - começo
					nomeCompleto = nomeCompleto.Replace("/", "\\");
					if (!nomeCompleto.EndsWith("\\") && nomeCompleto != "") {
						nomeCompleto += "\\";
					}
					//Tratamento por SymeZa em 06/09/2012 - fim
					if (nomeVerdadeiro == "") {
						theEntry = s.GetNextEntry();
					} else {
						aDado.Add(theEntry);
						theEntry = s.GetNextEntry();
					}
				}
				s.Close();
			} catch(Exception e) {
				// Errors are reported through DialogoErro and the entries collected so far are
				// returned, so a caller cannot tell a truncated list from a complete one.
				new DialogoErro("Relacionar conteudo do arquivo " + pathToZip, operacao, null, e).Show();
			}
			return aDado;
		}
		
		
		///<summary>Método para criar um zip através de um diretório</summary>
		public static  void CriarArquivoZIP(String zipFileName, String pathToZip, PathStyle savePathInfo, bool deflateFiles, int compressionLevel) {
			CriarArquivoZIP(zipFileName, pathToZip, savePathInfo, deflateFiles, compressionLevel, null, false);
		}
		///<summary>Método para criar um zip através de um diretório</summary>
		public static  void CriarArquivoZIP(String zipFileName, String pathToZip, PathStyle savePathInfo, bool deflateFiles, int compressionLevel, bool buildWithOldVersion) {
			CriarArquivoZIP(zipFileName, pathToZip, savePathInfo, deflateFiles, compressionLevel, null, buildWithOldVersion);
		}
		///<summary>Método para criar um zip através de um diretório e senha</summary>
		public static  void CriarArquivoZIP(String zipFileName, String pathToZip, PathStyle savePathInfo, bool deflateFiles, int compressionLevel, string password) {
			CriarArquivoZIP(zipFileName, pathToZip, savePathInfo, deflateFiles, compressionLevel, password, false);
		}
		///<summary>Método para criar um zip através de um diretório e senha</summary>
		public static  void CriarArquivoZIP(String zipFileName, String pathToZip, PathStyle savePathInfo, bool deflateFiles, int compressionLevel, string password, bool buildWithOldVersion) {
			new ZipBuilder(zipFileName, pathToZip, savePathInfo, deflateFiles, compressionLevel, password, buildWithOldVersion);
		}
		
		///<summary>Método para adicionar arquivos em um zip existente</summary>
		public static void AdicionarNoArquivoZIP(string zipFileName, ArrayList filesToAdd, string startingPath, bool includeSubFolders, PathStyle savePathInfo, bool deflateFiles, int compressionLevel) {
			String originalDirectory = Directory.GetCurrentDirectory();
			// setupTempDir deletes and recreates the shared temp folder and makes it the current
			// directory; the current directory is restored after the archive is rebuilt.
			String zipTempLocation = setupTempDir();
			bool directorySuccess = true;
			if (zipTempLocation != null) {
				// The whole archive is extracted first so the rebuild below keeps the old entries
				// alongside the new files.
				ExplodirTodoArquivoZIP(zipFileName, zipTempLocation, true, true);
				foreach (String fileName in filesToAdd) {
					string finalDestination = zipTempLocation + "\\" + Path.GetFileName(fileName);
					if (Directory.Exists(startingPath + fileName) && includeSubFolders != false) {   //i need to copy a directory and all subdirs using extractor
						// startingPath is prepended both for the Directory.Exists test above and
						// for the copy, so both resolve the same way.
						copyDirectory(startingPath + fileName, finalDestination, directorySuccess);
					} else {
						// Skips the archive itself so it is not copied into its own contents.
						if (zipFileName.ToUpper() != (startingPath + fileName).ToUpper()) {
							File.Copy(startingPath + fileName, finalDestination, true);
						}
					}
				}
				// The archive is overwritten from the temp folder using the short overload, so any
				// password or old-format flag is not carried over.
				CriarArquivoZIP(zipFileName, zipTempLocation, savePathInfo, deflateFiles, compressionLevel);
			}
			Directory.SetCurrentDirectory(originalDirectory);
		}
		///<summary>Método para explodir todo o conteúdo de um arquivo ZIP</summary>
		public static void ExplodirTodoArquivoZIP(String zipFileName, String extractLocation, bool overWrite, bool createFolders) {
			ExplodirTodoArquivoZIP(zipFileName, extractLocation, overWrite, createFolders, null);
		}
		///<summary>Método para explodir todo o conteúdo de um arquivo ZIP</summary>
		public static void ExplodirTodoArquivoZIP(String zipFileName, String extractLocation, bool overWrite, bool createFolders, string password) {
			
			//Habilita nomes de arquivos em Português (e outros idiomas/codepages) [6/12/2010]
			ZipConstants.DefaultCodePage = 0;
			
			string installDir = extractLocation;
			// An empty location means the process's current directory at call time.
			if (installDir == "") {
				installDir = Directory.GetCurrentDirectory();
			}
			if (!installDir.EndsWith(@"\")) {
				installDir += @"\";
			}
			ZipInputStream s = new ZipInputStream(File.OpenRead(zipFileName));
			s.Password = password;
			ZipEntry theEntry;
			while ((theEntry = s.GetNextEntry()) != null) {
				string directoryName = "";
				string fileName = "";
				fileName = theEntry.Name;
				if (createFolders && fileName != "") {
					// With createFolders false, directoryName stays empty and every entry lands
					// flat in installDir; same-named files then overwrite or skip each other.
					directoryName = Path.GetDirectoryName(fileName) + @"\";
				}
				string fileNamePure = Path.GetFileName(fileName);
				// Entries whose path resolves outside installDir, for example through "..", are
				// skipped before any folder or file is created.
				if (!isInsideFolder(installDir, installDir + directoryName)) {
					continue;
				}
				Directory.CreateDirectory(installDir + directoryName);
				if (fileNamePure != "") {
					if (!isInsideFolder(installDir, installDir + directoryName + fileNamePure)) {
						continue;
					}
					// Writes when the file is new, or when it exists and overWrite is true;
					// otherwise the entry data is left unread and GetNextEntry moves past it.
					if (File.Exists(installDir + directoryName + fileNamePure) && overWrite != false || !File.Exists(installDir + directoryName + fileNamePure)) {
						FileStream streamWriter = File.Create(installDir + directoryName + fileNamePure);
						int size = 2048;
						byte[] data = new byte[2048];
						while (true) {
							size = s.Read(data, 0, data.Length);
							if (size > 0) {
								streamWriter.Write(data, 0, size);
							} else {
								break;
							}
						}
						streamWriter.Close();
					}
				}
			}
			s.Close();
		}
  	
		///<summary>Verifica se o caminho informado fica dentro da pasta base.</summary>
		private static bool isInsideFolder(string baseFolder, string path) {
			// Both sides are made absolute and given a trailing separator (GetFullPath's own: a
			// backslash on Windows, "/" under Mono), so "C:\a" does not match "C:\ab" and a folder
			// equal to the base counts as inside.
			string separador = Path.DirectorySeparatorChar.ToString();
			string fullBase = Path.GetFullPath(baseFolder);
			if (!fullBase.EndsWith(separador)) {
				fullBase += separador;
			}
			string fullPath = Path.GetFullPath(path);
			if (!fullPath.EndsWith(separador)) {
				fullPath += separador;
			}
			// Comparison ignores case to match Windows file name rules.
			return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
		}
  	
		///<summary>Recupera o local temporário e cria um diretório na área temportária.</summary>
		private static string setupTempDir() {
			string operacao = "";
			string path = Path.GetTempPath();
			string addzip = "symeza";
			// The folder name is fixed, so two concurrent calls share and wipe the same folder.
			string newPath = path + addzip;
			try {
				operacao = "Verificando existencia da pasta . . .";
				if (Directory.Exists(newPath)) {
					operacao = "Apagando pasta temporaria anterior . . .";
					Directory.Delete(newPath, true);
				}  //blows away anything existing
				operacao = "Criando pasta temporaria . . .";
				Directory.CreateDirectory(newPath);
				operacao = "Setando pasta temporaria como pasta atual . . .";
				Directory.SetCurrentDirectory(newPath);
			} catch (Exception e) {
  			 new DialogoErro("Criacao de pasta temporaria", operacao, null, e).Show();
			}
			// The path is returned even when creation failed, so the caller's null check never
			// triggers.
			return newPath;
		}
		
		//Método para copiar os arquivos para dentro do ZIP
		private static bool copyDirectory(string oldPath, string newPath, bool ignoreExisting) {
			string operacao = "";
			try {
				string olddir = oldPath.Substring(oldPath.LastIndexOf("\\") + 1);
				string[] dirs = Directory.GetDirectories(oldPath);
				foreach (string dir in dirs) {   //this takes care of subdirs
					string tempnewdir = dir.Substring(dir.LastIndexOf("\\") + 1);
					// Creates the target before recursing so child folders have a parent.
					Directory.CreateDirectory(newPath);
					if (!copyDirectory(dir, newPath + @"\" + tempnewdir, ignoreExisting)) {
						return false;
					}
				}
				operacao = "Criando diretorio " + newPath + ". . .";
				Directory.CreateDirectory(newPath);
				DirectoryInfo di = new DirectoryInfo(oldPath);
				FileInfo[] FileList = di.GetFiles("*.*");
				foreach (FileInfo fil in FileList) {
					operacao = "Copiando arquivo " + fil.Name + ". . .";
					File.Copy(fil.FullName, newPath + "\\" + fil.Name, true);
				}
			} catch(Exception e) {
				// Failure is reported and false propagates up, stopping the copy of remaining
				// sibling folders.
				new DialogoErro("Rotina interna de copia de diretorios (ZIP)", operacao, null, e).Show();
				return false;
			}  //failure
			return true;  //worked okay if you've gotten this far without bailing out with false
		}
	}
}
