namespace Zentato.Publisher.Infraestructure.Managers
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Xml.Linq;
    using Model.Updates.DTOs;
    using Helpers;
    using Zentato.Publisher.Views.UserControlViews;
    using Zentato.Publisher.Model.Commom.Enums;
    using Resources.PublisherResources;
    using Http = System.Net.Http;

    /// <summary>
    /// Manages automatic update functionality for the Zentato Publisher application.
    /// Handles downloading updates, extracting files, and updating the application.
    /// </summary>
    internal sealed class AutoUpdateManager
    {
        /// <summary>
        /// Initiates the automatic update process for Zentato Publisher.
        /// Downloads the update package and prepares directories for extraction.
        /// </summary>
        /// <param name="args">Command line arguments passed to the application.</param>
        /// <param name="result">The update result containing the download URL and version information.</param>
        /// <returns>True if the update process started successfully, false otherwise.</returns>
        public static bool UpdateZentatoPublisher(string[] args, UpdatesGetResponse result)
        {
            // Running under a debugger or having no newer version both count as success, so the
            // caller carries on normally.
            if (Debugger.IsAttached || !result.HasNewVersion)
            {
                return true;
            }

            try
            {
                // PATHs
                var setupFileName = Path.Combine(Path.GetTempPath(), "pub_au.zip");
                // Destination of the copied files and folder from which the restarted executable
                // is launched.
                var programFolder = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);

                // file to dir
                if (File.Exists(setupFileName))
                {
                    // Removes a package left over from an earlier run.
                    File.Delete(setupFileName);
                }

                // download publisher update binary (.zip) with retry
                int maxRetries = 3;
                int retryCount = 0;
                // Up to 3 immediate attempts, each with a new client and a 3 minute timeout. A
                // non-success status is thrown so it counts as a failed attempt; after the third
                // failure only the last error message is kept.
                while (retryCount < maxRetries)
                {
                    try
                    {
                        using Http.HttpClient httpClient = new Http.HttpClient
                        {
                            Timeout = TimeSpan.FromMinutes(3)
                        };

                        var httpResponseMessage = httpClient
                            .GetAsync(result.FileUri)
                            .GetAwaiter()
                            .GetResult();

                        if (httpResponseMessage.IsSuccessStatusCode)
                        {
                            // The whole package is buffered in memory before being written.
                            File.WriteAllBytes(setupFileName, httpResponseMessage.Content.ReadAsByteArrayAsync().Result);
                            break;
                        }
                        else
                        {
                            throw new Exception(httpResponseMessage.StatusCode.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        retryCount++;
                        if (retryCount == maxRetries)
                        {
                            throw new Exception($"Failed to download after {maxRetries} retries. Last error: {ex.Message}");
                        }
                    }
                }

                // generate dir to files and cmd file
                var destinationFolder = Path.Combine(Path.GetTempPath(), "pub_au");
                // Clears any previous contents so files from an older update are not copied again.
                CreateDirectory(destinationFolder);

                // extract binaries to dir
                SymeZa.eZip.ExplodirTodoArquivoZIP(setupFileName, destinationFolder, true, true);
                // The zip goes once unpacked; the pub_au folder remains until the executor's
                // delete command.
                File.Delete(setupFileName);

                // create file .comandos with commands to apply version to repair
                var cmdFilePath = Path.Combine(Path.GetTempPath(), "pub_au.comandos");
                // The executor reads its copy, restart and delete instructions from
                // pub_au.comandos.
                CreateCommandToCopy(destinationFolder, programFolder, args).Save(cmdFilePath);

                // apply new version
                string cmdToUse = Path.Combine(destinationFolder, "SymeZa.ExecutorDeComandos.exe");
                // The executor is taken from the unpacked package, so the package must contain it.
                // Execute shuts this application down, so true here means the restart is under
                // way.
                CommandExecutor.Execute($"\"{cmdFilePath}\"", cmdToUse);

                return true;
            }
            catch (Exception)
            {
                // Any failure, including exhausted retries or a missing executor, shows one
                // generic error and returns false; the details are not kept.
                MessageWindow.Show(
                        PublisherResources.ErrorUpdatingPublisher,
                        "Zentato Publisher",
                        eMessageType.Error
                    );

                return false;
            }
        }

        /// <summary>
        /// Creates a temporary directory for the update process.
        /// Deletes existing directory if it exists and creates a fresh one.
        /// </summary>
        /// <param name="tempFolder">Path to the temporary directory to create.</param>
        private static void CreateDirectory(string tempFolder)
        {
            // Up to three attempts; after the third failure it returns without throwing, so the
            // folder may not exist afterwards.
            var count = 0;
            do
            {
                try
                {
                    if (Directory.Exists(tempFolder))
                    {
                        Directory.Delete(tempFolder, true);
                    }

                    // A file at the same path would block CreateDirectory.
                    if (File.Exists(tempFolder))
                    {
                        File.Delete(tempFolder);
                    }

                    Directory.CreateDirectory(tempFolder);
                    break;
                }
                catch
                {
                    count++;
                    continue;
                }
            }
            while (count < 3);
        }

        /// <summary>
        /// Creates an XML command file for copying update files to the application directory.
        /// The command file contains instructions for copying all files from source to destination.
        /// </summary>
        /// <param name="sourceFolder">Path to the source folder containing the update files.</param>
        /// <param name="destFolder">Path to the destination folder where files should be copied.</param>
        /// <param name="args">Command line arguments to pass to the updated application.</param>
        /// <returns>An XElement representing the command file structure.</returns>
        private static XElement CreateCommandToCopy(string sourceFolder, string destFolder, string[] args)
        {
            // get files and path
            var files = new DirectoryInfo(sourceFolder).GetFiles();

            // Xelement create
            var commands = new XElement("comandos", "");
            var commandParameters = new XElement("parametro", "");

            // copy command
            foreach (var file in files)
            {
                var command = new XElement("comando", "");
                command.Add(new XAttribute("id", "copiar"));

                commandParameters = new XElement("parametro", "");
                commandParameters.Add(new XAttribute("id", "origem"));
                commandParameters.Add(new XAttribute("valor", file.FullName));
                command.Add(commandParameters);

                commandParameters = new XElement("parametro", "");
                commandParameters.Add(new XAttribute("id", "destino"));
                commandParameters.Add(new XAttribute("valor", Path.Combine(destFolder, file.Name)));
                command.Add(commandParameters);

                commands.Add(command);
            }

            // open again command
            var openAgainCommand = new XElement("comando", "");
            openAgainCommand.Add(new XAttribute("id", "executarArquivo"));

            commandParameters = new XElement("parametro", "");
            commandParameters.Add(new XAttribute("id", "arquivo"));
            // Restart target is this assembly's file name inside destFolder, that is, the updated
            // copy.
            commandParameters.Add(new XAttribute("valor", Path.Combine(destFolder, Path.GetFileName(Assembly.GetExecutingAssembly().Location))));
            openAgainCommand.Add(commandParameters);

            if (args is not null && args.Length > 0)
            {
                var tempargs = string.Empty;

                foreach (var arg in args)
                {
                    // Each argument is wrapped in double quotes and followed by a space, e.g.
                    // {"-p", "a b"} becomes "-p" "a b" with a trailing space.
                    tempargs += $"\"{arg}\" ";
                }

                commandParameters = new XElement("parametro", "");
                commandParameters.Add(new XAttribute("id", "parametros"));
                commandParameters.Add(new XAttribute("valor", tempargs));
                openAgainCommand.Add(commandParameters);
            }

            // Commands are appended in order: all copies, then the restart, then deletion of the
            // temporary folder.
            commands.Add(openAgainCommand);

            // delete temp files command
            var deleteCommand = new XElement("comando", "");
            deleteCommand.Add(new XAttribute("id", "deletar"));

            commandParameters = new XElement("parametro", "");
            commandParameters.Add(new XAttribute("id", "destino"));
            // Must match destinationFolder in UpdateZentatoPublisher; both paths have to stay in
            // sync.
            commandParameters.Add(new XAttribute("valor", Path.Combine(Path.GetTempPath(), "pub_au")));
            deleteCommand.Add(commandParameters);

            commands.Add(deleteCommand);

            return commands;
        }
    }
}
