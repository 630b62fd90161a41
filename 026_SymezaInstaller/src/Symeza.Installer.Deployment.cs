/*
 * Holds the installer configuration as one shared instance that GetDeployment builds on first
 * call. Construction fills default sections and, if a setup config file sits in the application
 * base directory, replaces the sections found in it before creating the SetupController. SaveXml
 * writes the same sections back under Setup/Deployment, and LoadFromFile reads that shape in
 * again. Setting InputPath also derives LocalFolder from a zipped registry under that path,
 * falling back to the product name. Other classes reach InputPath through the shared instance.
 */
using System;
using System.IO;
using Symeza.Installer.Xml;
using Symeza.Installer.Translate;
using Symeza.Installer.IO;
using Symeza.RepositoryReader;

namespace Symeza.Installer
{
    public class Deployment
    {
        /// <summary>
        /// Relative to InputPath; after extraction the file is expected under the same name without
        /// ".zip".
        /// </summary>
        private const string FOLDER_REGISTRY = @"Files\System\Repository\Registro.sys.zip";
        /// <summary>
        /// Framework and Silverlight entries stay null unless set or read from a file, and SaveXml
        /// writes them only when non-null.
        /// </summary>
        private FrameworkInstall m_frameworkInstall;
        private SilverlightInstall m_silverlightInstall;
        private Product m_product;
        private FolderInstall m_folderInstall;
        private FolderRemoveCollection m_folderRemoveCollection;
        private StepManager m_stepMgr;
        /// <summary>
        /// Created in LoadDeployment only after the sections are loaded.
        /// </summary>
        private SetupController m_setupController;

        private string m_inputPath;
        private string m_outputPath;
        private string m_localFolder;

        /// <summary>
        /// Shared instance that Folder.OriginFolder and FolderRemove read InputPath from.
        /// </summary>
        private static Deployment m_deployment;


        public FrameworkInstall FrameworkInstall
        {
            get { return m_frameworkInstall; }
            set { m_frameworkInstall = value; }
        }

        public SilverlightInstall SilverlightInstall
        {
            get { return m_silverlightInstall; }
            set { m_silverlightInstall = value; }
        }

        public Product Product
        {
            get { return m_product; }
        }

        public FolderInstall FolderInstall
        {
            get { return m_folderInstall; }
        }

        public FolderRemoveCollection FolderRemoveCollection
        {
            get { return m_folderRemoveCollection; }
        }


        public StepManager StepManager
        {
            get { return m_stepMgr; }
        }

        public SetupController SetupController
        {
            get { return m_setupController; }
        }


        public string InputPath
        {
            get { return m_inputPath; }
            set
            {
                m_inputPath = value;

                // LocalFolder is derived only here, so it reflects InputPath at its last set, and
                // a Product loaded later doesn't refresh it.
                m_localFolder = GetLocalFolder();
            }
        }

        public string OutputPath
        {
            get { return m_outputPath; }
            set { m_outputPath = value; }
        }

        public string LocalFolder
        {
            get { return m_localFolder; }
        }

        /// <summary>
        /// Private, so instances come only from GetDeployment, and each construction reads the
        /// config file.
        /// </summary>
        private Deployment()
        {
            LoadDeployment();
        }

        /// <summary>
        /// Obtem a instancia de Deployment
        /// </summary>
        /// <returns>Retorna a instancia do Deployment</returns>
        public static Deployment GetDeployment()
        {
            // The first call builds and loads the instance, and later calls return that same
            // object.
            if (m_deployment == null)
            {
                m_deployment = new Deployment();
            }

            return m_deployment;
        }


        /// <summary>
        /// Carrega Deployment
        /// </summary>
        private void LoadDeployment()
        {
            //Verifica se existe um arquivo de setup
            if (File.Exists(GetFileConfig()))
            {
                // Defaults run first so sections absent from the file are still non-null, which
                // SaveXml needs because it calls the four main sections without null checks.
                LoadDefault();
                LoadFromNodo(new Nodo(GetFileConfig()));
            }
            else
            {
                LoadDefault();
            }

            // Created on both paths, so SetupController is never null after construction.
            m_setupController = new SetupController();
        }
        /// <summary>
        /// Transforma Deployment em um nodo XML
        /// </summary>
        /// <returns></returns>
        public Nodo SaveXml()
        {
            Nodo nodo = new Nodo("Setup", "");
            Nodo deploymentNodo = new Nodo("Deployment", "");

            // The attribute is written only when false, and the field starts true, so a file
            // without it loads as true. For example, EraseOutput = false writes "False", which
            // bool.TryParse reads back as false.
            if (!EraseOutput)
                deploymentNodo.Atributos.Add(new Atributo("ERASEOUTPUT", EraseOutput.ToString()));

            // These four sections are written unconditionally and must be non-null.
            deploymentNodo.Filhos.Add(this.Product.SaveXml());
            deploymentNodo.Filhos.Add(this.FolderInstall.SaveXml());
            deploymentNodo.Filhos.Add(this.FolderRemoveCollection.SaveXml());
            deploymentNodo.Filhos.Add(this.StepManager.SaveXml());

            if (this.FrameworkInstall != null)
            {
                deploymentNodo.Filhos.Add(this.FrameworkInstall.SaveXml());
            }

            if (this.SilverlightInstall != null)
            {
                deploymentNodo.Filhos.Add(this.SilverlightInstall.SaveXml());
            }

            nodo.Filhos.Add(deploymentNodo);

            return nodo;
        }

        /// <summary>
        /// Carrega Dafault
        /// </summary>
        private void LoadDefault()
        {
            m_product = new Product();
            m_folderInstall = new FolderInstall();
            m_folderRemoveCollection = new FolderRemoveCollection();
            m_stepMgr = new StepManager();
        }
        /// <summary>
        /// Carrega o Deployment apartir de um arquivo
        /// </summary>
        /// <param name="file">Caminho do arquivo</param>
        public void LoadFromFile(string file)
        {
            // LoadDefault isn't run here, so sections missing from the file keep the instance's
            // current values.
            Nodo nodo = new Nodo(file);

            LoadFromNodo(nodo);
        }
        /// <summary>
        /// Transforma Nodo em Deployment
        /// </summary>
        /// <param name="nodo"></param>
        private void LoadFromNodo(Nodo nodo)
        {
            if (nodo != null)
            {
                nodo = nodo.Filhos["DEPLOYMENT"];

                if (nodo.Atributos.Exists("ERASEOUTPUT") )
                {
                    String insertValue = nodo.Atributos["ERASEOUTPUT"].Valor;

                    // On a value that doesn't parse, TryParse sets the out field to false, so a
                    // malformed ERASEOUTPUT turns erasing off.
                    bool.TryParse(insertValue, out m_eraseOutput);
                }
                

                // Sections missing from the file keep their current values, which are the
                // defaults on first load from a file, since LoadDefault runs first on that path.
                foreach (Nodo item in nodo.Filhos)
                {
                    // Names are compared ignoring case, unknown children are skipped, and a
                    // repeated section replaces the earlier one.
                    if (string.Compare(item.Nome, "PRODUCT", true) == 0)
                    {
                        m_product = new Product(item);
                    }
                    else if (string.Compare(item.Nome, "FOLDERINSTALL", true) == 0)
                    {
                        m_folderInstall = new FolderInstall(item);
                    }
                    else if (string.Compare(item.Nome, "FOLDERREMOVECOLLECTION", true) == 0)
                    {
                        m_folderRemoveCollection = new FolderRemoveCollection(item);
                    }
                    else if (string.Compare(item.Nome, "STEPMANAGER", true) == 0)
                    {
                        m_stepMgr = new StepManager(item);
                    }
                    else if (string.Compare(item.Nome, "FRAMEWORKINSTALL", true) == 0)
                    {
                        m_frameworkInstall = new FrameworkInstall(item);
                    }
                    else if (string.Compare(item.Nome, "SILVERLIGHTINSTALL", true) == 0)
                    {
                        m_silverlightInstall = new SilverlightInstall(item);
                    }
                }
            }
        }

        /// <summary>
        /// Obtem o caminho do arquivo de configuração
        /// </summary>
        /// <returns>Retorna o caminho do arquivo de configuração</returns>
        private string GetFileConfig()
        {
            // Resolved against the application base directory, so the working directory doesn't
            // affect which file is read.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Symeza.Installer.Setup.config");
        }

        private string GetLocalFolder()
        {
            ZentatoInfo zentatoInfo = GetCurrentZentatoInfo();

            // No registry info available, so the product name is used, or null if there is no
            // Product.
            if (zentatoInfo == null)
                return Product != null ? Product.Name : null;

            return zentatoInfo.GetLocalFolder();
        }

        private ZentatoInfo GetCurrentZentatoInfo()
        {
            try
            {
                // Example: InputPath P gives P\Files\System\Repository\Registro.sys.zip.
                string compactedFile = Path.Combine(GetDeployment().InputPath, FOLDER_REGISTRY);

                if (!File.Exists(compactedFile))
                    return null;

                // May throw, and the catch below turns that into null.
                string uncompactedFile = UnzipToTempFile(compactedFile);

                if (!File.Exists(uncompactedFile))
                    return null;

                ZentatoInfo zentatoInfo = GetZentatoInfo(uncompactedFile);

                // The temporary file is removed after reading, but if GetZentatoInfo throws, the
                // deletion is skipped and null is returned.
                File.Delete(uncompactedFile);
                
                return zentatoInfo;
            }
            catch
            {
            }

            // Reached only when an exception was swallowed, so any failure makes GetLocalFolder
            // fall back to the product name.
            return null;
        }

        private string UnzipToTempFile(string zippedFile)
        {
            string tmpFolder = Path.GetTempPath();
            string fileName = Path.GetFileName(zippedFile);
            // Strips the last four characters. For example, "Registro.sys.zip" becomes
            // "Registro.sys".
            string fileExpected = fileName.Substring(0, fileName.Length - ".zip".Length);
            ArquivoAcao.ObterSenhaArquivoZip(fileExpected);
            ArquivoAcao.Descompactar(zippedFile, tmpFolder, true);

            // This is only where the file is expected, and the caller checks that it exists.
            return Path.Combine(tmpFolder, fileExpected);
        }

        private ZentatoInfo GetZentatoInfo(string registryRepositoryFile)
        {
            return new ZentatoRepositoryService().GetZentatoInfo(registryRepositoryFile);
        }

        /// <summary>
        /// Defaults to true, which SaveXml relies on when it omits the attribute.
        /// </summary>
        private bool m_eraseOutput = true;

        public bool EraseOutput
        {
            get { return m_eraseOutput; }
            set { m_eraseOutput = value; }
        }
    }
}
