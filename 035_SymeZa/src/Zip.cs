using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;   //Memória : Não misturar
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Checksum;

namespace SymeZa {
	
	
	///<summary>
	///Classe para habilitar compactação/descompactação em arquivos ZIP com compatibilidade para Zentato 2011 e versões anteriores.
	///Por padrão esta classe gera e abre arquivos ZIP em compatibilidade com Zentato 2012, porém inclusive abre arquivos com senhas (que foi introduzida
	///na versão 2012).
	///</summary>
	public class Zip {
		
		///<summary>
		///Nível de compação do Zip
		///</summary>
		///<value>Integer entre 0 e 9</value>
		public static int Compactacao {
			get {
				return m_compactacao;
			}
			set {
				// Values are clamped to 0..9, the levels SetLevel accepts; for example 12 becomes
				// 9 and -1 becomes 0.
				if (value < 0) {
					value = 0;
				} else if (value > 9) {
					value = 9;
				}
				
				m_compactacao = value;
			}
		}
		private static int m_compactacao = 6;
  	
		
		///<summary>
		///Compacta/cria um arquivo ZIP no formato especificado
		///</summary>
		///<param name="arquivo">Endereço do arquivo que será compactado no ZIP</param>
		///<param name="arquivoCompactado">Endereço onde o arquivo ZIP será gerado</param>
		public static bool Compactar(string arquivo, string arquivoCompactado) {
			return Compactar(arquivo, arquivoCompactado, null);
		}
		
		///<summary>
		///Compacta/cria um arquivo ZIP no formato especificado com criptografia na senha
		///</summary>
		///<param name="arquivo">Endereço do arquivo que será compactado no ZIP</param>
		///<param name="arquivoCompactado">Endereço onde o arquivo ZIP será gerado</param>
		///<param name="password">Senha utilizada para criptografar o arquivo. Senhas com tamanhos curtos podem ser reversíveis, então tome cuidado</param>
		public static bool Compactar(string arquivo, string arquivoCompactado, string password) {
			ArrayList arquivos = new ArrayList();
			arquivos.Add(arquivo);
			
			return Compactar(arquivos, arquivoCompactado, password);
		}
		
		///<summary>
		///Compacta/cria um arquivo ZIP no formato especificado
		///</summary>
		///<param name="arquivos">ArrayList com os endereços dos arquivos que serão compactados no ZIP</param>
		///<param name="arquivoCompactado">Endereço onde o arquivo ZIP será gerado</param>
		public static bool Compactar(ArrayList arquivos, string arquivoCompactado) {
			return Compactar(arquivos, arquivoCompactado, null);
		}
		
		///<summary>
		///Compacta/cria um arquivo ZIP no formato especificado com criptografia na senha
		///</summary>
		///<param name="arquivos">ArrayList com os endereços dos arquivos que serão compactados no ZIP</param>
		///<param name="arquivoCompactado">Endereço onde o arquivo ZIP será gerado</param>
		///<param name="password">Senha utilizada para criptografar o arquivo. Senhas com tamanhos curtos podem ser reversíveis, então tome cuidado</param>
		public static bool Compactar(ArrayList arquivos, string arquivoCompactado, string password) {
			
			//Habilita nomes de arquivos em Português (e outros idiomas/codepages) [6/12/2010]
			ZipConstants.DefaultCodePage = 0;
			
			bool bCompactados = false;
			
			// File.Create truncates an existing archive at this path before any input is checked.
			ZipOutputStream osZip = new ZipOutputStream(File.Create(arquivoCompactado));
			osZip.Password = password;
			osZip.SetLevel(Compactacao);
			
			// Upper-cased so the self-inclusion test below ignores case; the original path stays
			// for the delete below, as file names are case-sensitive under Mono.
			string arquivoCompactadoMaiusculo = arquivoCompactado.ToUpper();
			
			for (int i = 0; i < arquivos.Count; i++) {
				// Keeps the Windows Forms UI responsive while the loop runs on the UI thread.
				Application.DoEvents();
				string arquivo = arquivos[i].ToString();
				// Missing paths and the output archive itself are silently skipped.
				if (File.Exists(arquivo) && arquivo.ToUpper() != arquivoCompactadoMaiusculo) {
					bCompactados = true;
					
					FileInfo fi = new FileInfo(arquivo);
					
					//Ler o arquivo
					FileStream fr = File.OpenRead(arquivo);
					// The whole file is read into memory, so file size is bounded by available
					// memory and by the int range of an array.
					byte[] buffer = new byte[fr.Length];
					fr.Read(buffer, 0, buffer.Length);
					
					// Only the file name is kept, so two inputs with the same name in different
					// folders produce duplicate entries.
					ZipEntry entZip = new ZipEntry(Path.GetFileName(arquivo));
					// Atribuir o mesmo Timestamp ao arquivo compactado
					entZip.DateTime = fi.LastWriteTime;
					entZip.Size = fr.Length;
					//Fechar o arquivo
					fr.Close();
					
					//CRC é opcional, mas aqui setado
					Crc32 crc = new Crc32();
					crc.Reset();
					crc.Update(buffer);
					entZip.Crc = crc.Value;
					
					osZip.PutNextEntry(entZip);
					osZip.Write(buffer, 0, buffer.Length);
				}
			}
			osZip.Finish();
			osZip.Close();
			
			if (bCompactados) {
				return true;
			} else {
				// When nothing was added, the empty archive is deleted and false is returned.
				FileInfo fi = new FileInfo(arquivoCompactado);
				fi.Delete();
				return false;
			}
		}
		
		///<summary>
		///Descompacta um arquivo ZIP no formato especificado
		///</summary>
		///<param name="arquivoCompactado">Endereço onde está o arquivo ZIP</param>
		///<param name="pastaDestino">Endereço onde o arquivo ZIP será descompactado</param>
		public static bool Descompactar(string arquivoCompactado, string pastaDestino) {
			return Descompactar(arquivoCompactado, pastaDestino, null);
		}
		
		///<summary>
		///Descompacta um arquivo ZIP no formato especificado
		///</summary>
		///<param name="arquivoCompactado">Endereço onde está o arquivo ZIP</param>
		///<param name="pastaDestino">Endereço onde o arquivo ZIP será descompactado</param>
		///<param name="password">Senha para abrir o arquivo se o arquivo foi criptografado</param>
		public static bool Descompactar(string arquivoCompactado, string pastaDestino, string password) {
			return Descompactar(arquivoCompactado, pastaDestino, true, password);
		}
		
		///<summary>
		///Descompacta um arquivo ZIP no formato especificado
		///</summary>
		///<param name="arquivoCompactado">Endereço onde está o arquivo ZIP</param>
		///<param name="pastaDestino">Endereço onde o arquivo ZIP será descompactado</param>
		///<param name="overwrite">True para sobrescrever arquivos com mesmo nome na pasta de destino</param>
		public static bool Descompactar(string arquivoCompactado, string pastaDestino, bool overwrite) {
			return Descompactar(arquivoCompactado, pastaDestino, overwrite, null);
		}
		
		///<summary>
		///Descompacta um arquivo ZIP no formato especificado
		///</summary>
		///<param name="arquivoCompactado">Endereço onde está o arquivo ZIP</param>
		///<param name="pastaDestino">Endereço onde o arquivo ZIP será descompactado</param>
		///<param name="overwrite">True para sobrescrever arquivos com mesmo nome na pasta de destino</param>
		///<param name="password">Senha para abrir o arquivo se o arquivo foi criptografado</param>
		public static bool Descompactar(string arquivoCompactado, string pastaDestino, bool overwrite, string password) {
			
			//Habilita nomes de arquivos em Português (e outros idiomas/codepages) [6/12/2010]
			ZipConstants.DefaultCodePage = 0;
			
			//Verificando se o Arquivo Compactado existe
			if (File.Exists(arquivoCompactado)) {
				
				//Abrindo o arquivo compactado usando classe ZipInputStream
				ZipInputStream zinStream = new ZipInputStream(File.OpenRead(arquivoCompactado));
				zinStream.Password = password;
				
				//Criando o diretório/pasta destino
				Directory.CreateDirectory(pastaDestino);
				
				//Criando a entrada Zip de dentro do Arquivo Compactado
				ZipEntry zipEntry;
				
				while ((zipEntry = zinStream.GetNextEntry()) != null) {
					//Aplicando DoEvents
					Application.DoEvents();
					
					string nomeArquivoDescompactado = Path.GetFileName(zipEntry.Name); // Pegando Nome do Arquivo
					
					//Verificando se o nome é valido
					if (nomeArquivoDescompactado != String.Empty) {
						//Verificando se o arquivo existe; se sim, só grava quando overwrite for true
						if ((File.Exists(Path.Combine(pastaDestino, nomeArquivoDescompactado)) && (overwrite == true)) ||
						    !File.Exists(Path.Combine(pastaDestino, nomeArquivoDescompactado)))
						{
							//Criando o FileStream
							FileStream streamWriter = File.Create(Path.Combine(pastaDestino, nomeArquivoDescompactado));
							int tamanhoMaximoBuffer = 2048; //Tamanho Máximo
							byte[] arrayBuffer = new byte[2048]; //Buffer
							//Loop
							while (true) {
								//Aplicando DoEvents
								Application.DoEvents();
								//Lendo Tamanho do Buffer
								if (zipEntry.Size == 0) {
									// A zero-size entry is written as an empty file without
									// reading the stream.
									tamanhoMaximoBuffer = 0;
								} else {
									tamanhoMaximoBuffer = zinStream.Read(arrayBuffer, 0, arrayBuffer.Length);
								}
								//Se TMB for maior que zero escreve dados descompactados
								if (tamanhoMaximoBuffer > 0) {
									streamWriter.Write(arrayBuffer, 0, tamanhoMaximoBuffer);
								} else {
									//Se não, encerra processo de escrita
									break;
								}
							}
							//Fecha o FileStream
							streamWriter.Close();
						}
					}
				}
				
				//Fechar o ZipInputStream
				zinStream.Close();
				// true only means the archive existed; skipped entries do not change the result.
				return true;
			} else {
				return false;
			}
		}
		
		///<summary>
		///Construtor
		///</summary>
		public Zip() {
		}
		
  }
}
