/*
 * Downloads and applies an application update by handing the file replacement to an external
 * command runner. The first GetInstance call runs the constructor, which asks the data provider
 * whether a newer build exists for this assembly's version and the configured serial number and
 * keeps the package URI; HasNewSelroLin reflects that single lookup. UpdateSelroLin downloads the
 * package into a pu_au temp folder and extracts it. It then writes an XML command file that copies
 * every extracted file over the install directory, runs this executable with the original
 * arguments and deletes the temp folder, starts that file and kills the current process.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Linq;
using SymeZa;
using Zentato.Publication.Services.Download;
using SelroLin.Infrastructure.Helpers;
using SelroLin.Application.Helpers;
using SelroLin.Components;
using SelroLin.ExceptionHandler.CustomExceptions;
using SelroLin.Components.Enums;

namespace SelroLin.Infrastructure.Managers
{
    public class AutoUpdateManager
    {
        private const string COMANDOS = "comandos";
        private const string ID = "id";
        private const string COPIAR = "copiar";
        private const string PARAMETRO = "parametro";
        private const string ORIGEM = "origem";
        private const string DESTINO = "destino";
        private const string VALOR = "valor";
        private const string COMANDO = "comando";
        private const string DELETAR = "deletar";
        private const string EXECUTARARQUIVO = "executarArquivo";
        private const string DEFAULT_ACCOUNT_ID_CLAIM = "http://identity.example/identity/security/claims/defaultaccountid";

        /// <summary>
        /// Lazily created single instance; the URL below is set only in the constructor, so it is
        /// fetched once for the instance's lifetime.
        /// </summary>
        private static AutoUpdateManager _instance;
        private string _URLUpdateFile { get; set; }

        private AutoUpdateManager()
        {
            // A failed lookup propagates out of the constructor, so GetInstance throws and
            // _instance stays null, letting a later call retry.
            _URLUpdateFile = GetUrlUpdateFile();
        }

        /// <summary>
        /// True only when the lookup produced a non-empty URI; GetUrlUpdateFile returns null in
        /// every other case.
        /// </summary>
        public bool HasNewSelroLin => !string.IsNullOrEmpty(_URLUpdateFile);
        
        public static AutoUpdateManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new AutoUpdateManager();
            }
            return _instance;
        }

        /// <summary>
        /// Does not return on success, because the process is killed once the command file is
        /// started. Every failure, including the missing-update check below, is rethrown as an
        /// Exception carrying CannotAutoUpdate with the original as inner exception.
        /// </summary>
        public void UpdateSelroLin(string[] args)
        {
            try
            {
                if (!HasNewSelroLin)
                {
                    throw new SingleMessageException(Resources.UpdateResources.CannotFindFileAutoUpdate);
                }

                UpdateControlListHelper.DeleteUpdateControlListFiles();

                string tempDirectory = Path.Combine(Path.GetTempPath(), "pu_au");
                // The target is the parent of the base directory, e.g. a base of X\App\bin\ gives
                // X\App, so package paths are laid out relative to the folder above the running
                // binaries.
                string updateDirectory = Path.GetFullPath(new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName);

                // The file name is everything after the last slash, e.g. a URI ending in
                // /files/pkg.zip gives pkg.zip; with no slash LastIndexOf returns -1 and the whole
                // URI is used.
                string fileName = _URLUpdateFile.Substring(_URLUpdateFile.LastIndexOf("/") + 1);
                string pathZipFileName = Path.Combine(tempDirectory, fileName);

                // The temp folder is wiped first so leftovers from an earlier run are not turned
                // into copy commands.
                this.CreateDirectory(tempDirectory);
                new DownloadService().DownloadFile(_URLUpdateFile, pathZipFileName);

                eZip.ExplodirTodoArquivoZIP(pathZipFileName, tempDirectory, true, true);
                // The zip is removed after extraction because CreateCommandToCopy makes a copy
                // command from every file left in tempDirectory.
                File.Delete(pathZipFileName);

                string pathCommandFileName = Path.Combine(Path.GetTempPath(), "pu_au.comandos");
                
                string parameters = string.Empty;
                // Each argument is quoted and the quoted items are joined by spaces, e.g. {a, b c}
                // becomes "a" "b c" and a single a becomes "a"; null or empty args leave an empty
                // string.
                if (args != null && args.Count() > 0)
                {
                    parameters = "\"";
                    parameters += args.Aggregate((i, j) => i + "\" \"" + j);
                    parameters += "\"";
                }

                var xml = CreateCommandToCopy(tempDirectory, updateDirectory, parameters);
                // The command file sits in the temp root, outside the pu_au folder that its last
                // command deletes.
                xml.Save(pathCommandFileName);

                // The command file path is quoted in case it contains spaces; Kill then ends this
                // process at once, skipping normal shutdown.
                CommandExecutor.Execute("\"" + pathCommandFileName + "\"", false, true);
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                throw new Exception(Resources.UpdateResources.CannotAutoUpdate, ex);
            }
        }

        private string GetUrlUpdateFile()
        {
            try
            {
                string updateVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(4);
                string applicationName = "SelroLin".Replace(" ", "");
                string serialNumber = Infrastructure.App.AppInfo.GetInstance().UpdateConfig.SerialNumber;

                string fileUri = null;
                
                var selroLinResponse = Infrastructure.App.DataProvider.GetInstance().GetSelroLinVersion(updateVersion, applicationName, serialNumber);

                // A URI is kept only when the response exists, flags a new version and carries a
                // non-empty FileUri.
                if (selroLinResponse != null && selroLinResponse.HasNewVersion && !string.IsNullOrEmpty(selroLinResponse.FileUri))
                {
                    fileUri = selroLinResponse.FileUri;
                }

                if (fileUri != null)
                {
                    // A URI starting with http: is switched to https:; one already starting with
                    // https: is unchanged, because https: does not contain the substring http:.
                    fileUri = fileUri.Replace("http:", "https:");
                }

                return fileUri;
            }
            catch(Exception ex)
            {
                throw new Exception(Resources.UpdateResources.CannotAutoUpdate, ex);
            }
        }

        /// <summary>
        /// Produces a comandos root holding, in order, one copiar command per file with origem and
        /// destino parameters, one executarArquivo command with this assembly's path and the quoted
        /// arguments, and one deletar command for the pu_au folder.
        /// </summary>
        private static XElement CreateCommandToCopy(string sourceFolder, string destFolder, string valueParameter)
        {
            // Seleciona os arquivos a serem copiados
            var files = new DirectoryInfo(sourceFolder).GetFiles("*.*", System.IO.SearchOption.AllDirectories);

            // Cria os nós que são utilizados como comandos
            XElement commands = new XElement(COMANDOS, "");
            XElement parameter = new XElement(PARAMETRO, "");

            foreach (var file in files)
            {
                // Cria o comando
                XElement command = new XElement(COMANDO, "");
                command.Add(new XAttribute(ID, COPIAR));

                // Adiciona o parametro origem
                parameter = new XElement(PARAMETRO, "");
                parameter.Add(new XAttribute(ID, ORIGEM));
                parameter.Add(new XAttribute(VALOR, file.FullName));
                command.Add(parameter);

                // Adiciona o parametro destino
                parameter = new XElement(PARAMETRO, "");
                parameter.Add(new XAttribute(ID, DESTINO));
                // The destination mirrors the file's path relative to sourceFolder:
                // T\pu_au\bin\a.dll minus T\pu_au gives \bin\a.dll, and the leading backslash is
                // dropped so the result is destFolder\bin\a.dll. Left in place, the backslash
                // makes Path.Combine treat the path as rooted and discard destFolder.
                string destPath = file.FullName.Replace(sourceFolder, "");
                if (destPath.StartsWith("\\"))
                {
                    destPath = destPath.Remove(0, 1);
                }
                parameter.Add(new XAttribute(VALOR, Path.Combine(destFolder, destPath)));
                command.Add(parameter);

                // Adiciona o comando no nó principal
                commands.Add(command);
            }

            XElement commandExcuteFile = new XElement(COMANDO, "");
            commandExcuteFile.Add(new XAttribute(ID, EXECUTARARQUIVO));
            parameter = new XElement(PARAMETRO, "");
            parameter.Add(new XAttribute(ID, "arquivo"));
            parameter.Add(new XAttribute(VALOR, Assembly.GetExecutingAssembly().Location));
            commandExcuteFile.Add(parameter);
            parameter = new XElement(PARAMETRO, "");
            parameter.Add(new XAttribute(ID, "parametros"));
            parameter.Add(new XAttribute(VALOR, valueParameter));
            commandExcuteFile.Add(parameter);
            commands.Add(commandExcuteFile);

            XElement commandDelete = new XElement(COMANDO, "");
            commandDelete.Add(new XAttribute(ID, DELETAR));
            parameter = new XElement(PARAMETRO, "");
            parameter.Add(new XAttribute(ID, DESTINO));
            parameter.Add(new XAttribute(VALOR, Path.Combine(Path.GetTempPath(), "pu_au")));
            commandDelete.Add(parameter);

            commands.Add(commandDelete);

            return commands;
        }

        /// <summary>
        /// Removes any directory or file at the path and recreates it as an empty directory, trying
        /// up to three times; after the third failure it returns without throwing, so a lasting
        /// problem only shows up in the following download or extraction.
        /// </summary>
        private void CreateDirectory(string tempFolder)
        {
            int countTries = 0;
            do
            {
                try
                {
                    if (Directory.Exists(tempFolder))
                    {
                        Directory.Delete(tempFolder, true);
                    }
                    if (File.Exists(tempFolder))
                    {
                        File.Delete(tempFolder);
                    }
                    Directory.CreateDirectory(tempFolder);
                    break;
                }
                catch
                {
                    countTries++;
                    continue;
                }
            } while (countTries < 3);
        }
    }
}
