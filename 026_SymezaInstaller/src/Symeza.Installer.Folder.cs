using System;
using System.IO;
using Symeza.Installer.Xml;

namespace Symeza.Installer
{
    /// <summary>
    /// Describes one installable folder: its name, file count and size in whole megabytes, as
    /// stored in the config or measured from disk.
    /// </summary>
    public class Folder
    {
        private string m_name;
        private eFolderType m_type;
        private int m_fileCount;
        private int m_memoryUsage;
        private string m_volume;

        public Folder()
        { }

        /// <summary>
        /// Construtor que Carrega um Folder atraves de um Nodo
        /// </summary>
        /// <param name="nodo"></param>
        public Folder(Nodo nodo)
        {
            LoadFromNodo(nodo);
        }

        /// <summary>
        /// Carrega Folder de um Nodo
        /// </summary>
        /// <param name="nodo"></param>
        private void LoadFromNodo(Nodo nodo)
        {
            if (nodo != null)
            {
                Atributo attribute = nodo.Atributos["Name"];
                if (attribute != null)
                {
                    m_name = attribute.Valor;
                }

                attribute = nodo.Atributos["Type"];

                if (attribute != null)
                {
                    // Type here is the property of type eFolderType, so GetType yields the enum
                    // type; parsing ignores case and throws on an unknown name.
                    m_type = (eFolderType)Enum.Parse(Type.GetType(), attribute.Valor, true);
                }
                else
                {
                    // Folders without a Type attribute default to Program.
                    m_type = eFolderType.Program;
                }

                attribute = nodo.Atributos["FileCount"];

                if (attribute != null)
                {
                    // Convert.ToInt32 throws on non-numeric text, which aborts loading the whole
                    // configuration.
                    m_fileCount = Convert.ToInt32(attribute.Valor);
                }
                else
                {
                    m_fileCount = 0;
                }

                attribute = nodo.Atributos["MemoryUsage"];

                if (attribute != null)
                {
                    m_memoryUsage = Convert.ToInt32(attribute.Valor);
                }
                else
                {
                    m_memoryUsage = 0;
                }

                attribute = nodo.Atributos["Volume"];

                if (attribute != null)
                {
                    m_volume = attribute.Valor;
                }
            }
        }

        /// <summary>
        /// Salva as configurações do Folder
        /// </summary>
        /// <returns></returns>
        public Nodo SaveXml()
        {
            Nodo nodo = new Nodo("Folder", "");

            nodo.Atributos.Add(new Atributo("Name", this.Name));
            nodo.Atributos.Add(new Atributo("Type", this.Type.ToString()));
            nodo.Atributos.Add(new Atributo("FileCount", this.FileCount.ToString()));
            nodo.Atributos.Add(new Atributo("MemoryUsage", this.MemoryUsage.ToString()));
            nodo.Atributos.Add(new Atributo("Volume", this.Volume));

            return nodo;
        }

        /// <summary>
        /// Obtem o tamanho do conteudo de uma pasta em bytes
        /// </summary>
        /// <param name="path">Caminho da pasta</param>
        /// <returns></returns>
        public static int GetMemoryUsageInBytes(string path)
        {
            return (int)Math.Min(GetMemoryUsageInBytesTotal(path), int.MaxValue);
        }

        private static long GetMemoryUsageInBytesTotal(string path)
        {
            long memoryUsage = 0;

            if (Directory.Exists(path))
            {
                DirectoryInfo dir = new DirectoryInfo(path);

                //Carrega o tamanho dos arquivos da pasta em bytes
                foreach (FileInfo file in dir.GetFiles())
                {
                    // Sizes are summed in a 64-bit total; GetMemoryUsageInBytes caps it at
                    // int.MaxValue.
                    memoryUsage += file.Length; //Soma o tamanho do arquivo
                }

                //Carrega o tamanho das subpastas
                foreach (string subDir in Directory.GetDirectories(path))
                {
                    // Recurses into every subfolder; a missing or inaccessible subfolder throws
                    // from GetFiles or GetDirectories rather than being skipped.
                    memoryUsage += GetMemoryUsageInBytesTotal(subDir); //Soma o tamanho das subpastas
                }
            }

            return memoryUsage;
        }
        /// <summary>
        /// Obtem o tamanho do conteudo de uma pasta em MegaBytes
        /// </summary>
        /// <param name="path">Caminho da pasta</param>
        /// <returns></returns>
        public static int GetMemoryUsage(string path)
        {
            long memoryStream = GetMemoryUsageInBytesTotal(path);

            if (memoryStream == 0) //Verifica se o conteudo da pasta esta vazio
            {
                return 0;
            }
            else if (memoryStream < 1000000) //Retorna 1 caso o uso de memoria seja menor que 1MB
            {
                return 1;
            }
            else
            {
                // Uses decimal megabytes with truncation: 2,999,999 bytes gives 2.
                return (int)(memoryStream / 1000000);
            }
        }

        /// <summary>
        /// Obtem o a quantidade de arquivos em uma pasta
        /// </summary>
        /// <param name="path">Caminho da pasta</param>
        /// <returns></returns>
        public static int GetFileCount(string path)
        {
            int fileCount = 0;

            if (Directory.Exists(path))
            {
                // Counts files only; subfolders themselves are not counted, unlike
                // FolderRemove.Count.
                fileCount = Directory.GetFiles(path).Length; //Soma o total de arquivos dentro da pasta                

                //Carrega as subpastas
                foreach (string subDir in Directory.GetDirectories(path))
                {
                    fileCount += GetFileCount(subDir); //Soma o total de arquivos das subpastas
                }
            }

            return fileCount;
        }

        /// <summary>
        /// Carrega Folder atraves de um caminho 
        /// </summary>
        /// <param name="path">Caminho</param>
        /// <returns></returns>
        public static Folder FromPath(string path)
        {
            Folder folder = null;

            // Returns null when the path does not exist; Type and Volume are left at their
            // defaults.
            if (Directory.Exists(path))
            {
                folder = new Folder();

                folder.Name = new DirectoryInfo(path).Name; //Atribui no Folder o nome da pasta
                folder.MemoryUsage = GetMemoryUsage(path); //Atribui no Folder o uso de memoria da pasta
                folder.FileCount = GetFileCount(path); //Atribui no Folder o numero de arquivos na pasta
            }

            return folder;
        }

        #region Propriedades

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public eFolderType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public int FileCount
        {
            get { return m_fileCount; }
            set { m_fileCount = value; }
        }

        public int MemoryUsage
        {
            get { return m_memoryUsage; }
            set { m_memoryUsage = value; }
        }

        public string Volume
        {
            get { return m_volume; }
            set { m_volume = value; }
        }

        public string OriginFolder
        {
            // Resolved against the current input path at call time, so it changes whenever
            // InputPath is set.
            get { return Path.Combine(Deployment.GetDeployment().InputPath, Name); }
        }

        #endregion

        public bool IsVolumeEqual(string volume)
        {
            // Case-insensitive; two null volumes compare equal.
            return (string.Compare(Volume, volume, true) == 0);
        }
    }
}
