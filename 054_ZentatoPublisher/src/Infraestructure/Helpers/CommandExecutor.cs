/*
 * Starts an external executable with the given argument string, using the application's base
 * directory as its working directory. Once the start succeeds, it shuts down the running WPF
 * application with exit code 1001. Any failure to start or shut down is rethrown wrapped in a
 * general exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Zentato.Publisher.Application.Exceptions;
using Serilog;

namespace Zentato.Publisher.Infraestructure.Helpers
{
    public static class CommandExecutor
    {
        private const int UpdateExitCode = 1001;

        public static void Execute(string parameter, string commandExecutorPath)
        {
            if (!File.Exists(commandExecutorPath))
            {
                Log.Error($"Command executor not found: {commandExecutorPath}");
                // The missing path is logged and thrown before any Process object is created.
                throw new CustomException("Command executor not found", null);
            }

            ProcessStartInfo startInfo = new ProcessStartInfo(commandExecutorPath, parameter)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            };

            Process process = new Process
            {
                StartInfo = startInfo
            };

            try
            {
                process.Start();
                // Shutdown runs only if Start did not throw.
                ShutdownCurrentApplicationForUpdate();
            }
            catch (Exception e)
            {
                throw new Exception("Error executing commands", e);
            }
            finally
            {
                // Close frees the Process object's resources without stopping the started program.
                process.Close();
            }
        }

        private static void ShutdownCurrentApplicationForUpdate()
        {
            System.Windows.Application application = System.Windows.Application.Current;

            if (application == null)
            {
                // With no WPF Application object, only the exit code is set and the process keeps
                // running.
                Environment.ExitCode = UpdateExitCode;
                return;
            }

            if (application.Dispatcher.CheckAccess())
            {
                application.Shutdown(UpdateExitCode);
                return;
            }

            // Calls made off the UI thread must go through the dispatcher, and Invoke waits until
            // Shutdown has run there.
            application.Dispatcher.Invoke(() => application.Shutdown(UpdateExitCode));
        }
    }
}
