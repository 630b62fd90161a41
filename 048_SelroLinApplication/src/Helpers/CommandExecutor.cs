using System.Diagnostics;

namespace SelroLin.Application.Helpers;

/// <summary>
/// Runs the command tool from the temp folder, so the tool is launched from the same path wherever
/// the updater itself runs.
/// </summary>
public static class CommandExecutor
{
    private const string EXECUTOR = "SymeZa.ExecutorDeComandos.exe";

    /// <summary>
    ///     Executes an application parameter string and optionally waits for it to exit.
    ///     The referenced executable should accept params in the form
    ///     "[Application]...".
    /// </summary>
    /// <param name="parameter">The string containing the application and its parameters</param>
    /// <param name="waitForExit">If true, will block until the executed application exits</param>
    /// <param name="closeAfter">If true, will close current process after execution</param>
    public static void Execute(string parameter, bool waitForExit, bool closeAfter)
    {
        // The tool is copied only when it is missing from temp. The parent folder is tried first,
        // then the current directory. An existing copy is never refreshed.
        if (!File.Exists(Path.Combine(Path.GetTempPath(), EXECUTOR)))
        {
            if (File.Exists(Path.Combine("..", EXECUTOR)))
            {
                File.Copy(Path.Combine("..", EXECUTOR), Path.Combine(Path.GetTempPath(), EXECUTOR), true);
            }
            else if (File.Exists(EXECUTOR))
            {
                File.Copy(EXECUTOR, Path.Combine(Path.GetTempPath(), EXECUTOR), true);
            }
        }

        // If neither source exists, Start fails and the error comes back wrapped as "Error
        // executing commands".
        var processStartInfo = new ProcessStartInfo(Path.Combine(Path.GetTempPath(), EXECUTOR), parameter)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            UseShellExecute = false,
        };

        var process = new Process();
        process.StartInfo = processStartInfo;

        try
        {
            process.Start();

            if (waitForExit)
            {
                process.WaitForExit();

                if (process.HasExited && process.ExitCode != 0)
                {
                    // A non-zero exit code is thrown here and then wrapped again by the catch
                    // below.
                    throw new Exception("Error executing commands");
                }
            }

            if (closeAfter)
            {
                // Kills the updater itself, so code after this call never runs. This lets the tool
                // keep working on files after the updater has ended.
                Process.GetCurrentProcess().Kill();
            }
        }
        catch (Exception ex)
        {
            throw new Exception("Error executing commands", ex);
        }
        finally
        {
            process.Close();
        }
    }

    /// <summary>
    ///     Executes an application parameter string asynchronously and optionally waits for it to exit.
    ///     The referenced executable should accept params in the form
    ///     "[Application]...".
    /// </summary>
    /// <param name="parameter">The string containing the application and its parameters</param>
    /// <param name="waitForExit">If true, will block until the executed application exits</param>
    /// <param name="closeAfter">If true, will close current process after execution</param>
    public static async Task ExecuteAsync(string parameter, bool waitForExit, bool closeAfter)
    {
        if (!File.Exists(Path.Combine(Path.GetTempPath(), EXECUTOR)))
        {
            if (File.Exists(Path.Combine("..", EXECUTOR)))
            {
                File.Copy(Path.Combine("..", EXECUTOR), Path.Combine(Path.GetTempPath(), EXECUTOR), true);
            }
            else if (File.Exists(EXECUTOR))
            {
                File.Copy(EXECUTOR, Path.Combine(Path.GetTempPath(), EXECUTOR), true);
            }
        }

        var processStartInfo = new ProcessStartInfo(Path.Combine(Path.GetTempPath(), EXECUTOR), parameter)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            UseShellExecute = false
        };

        var process = new Process();
        process.StartInfo = processStartInfo;

        try
        {
            process.Start();

            if (waitForExit)
            {
                // WaitForExit blocks a thread pool thread, so the caller's thread stays free while
                // waiting.
                await Task.Run(process.WaitForExit);

                if (process.HasExited && process.ExitCode != 0)
                {
                    throw new Exception("Error executing commands");
                }
            }

            if (closeAfter)
            {
                Process.GetCurrentProcess().Kill();
            }
        }
        catch (Exception ex)
        {
            throw new Exception("Error executing commands", ex);
        }
        finally
        {
            process.Close();
        }
    }
}
