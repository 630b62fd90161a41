using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace SelroLin.Infrastructure.Helpers
{
    /// <summary>
    /// Stops the product's programs before the install copies their files, and watches them while
    /// CheckProcess is true: a program started again meanwhile holds the copy (the semaphore is
    /// reset) until it has been stopped.
    /// </summary>
    public static class KillZentatoProcessHelper
    {
        /// <summary>
        /// True while the watchers run; setting it false ends them.
        /// </summary>
        public static bool CheckProcess { get; set; }

        /// <summary>
        /// Kills every process started from the file and waits for it to end.
        /// </summary>
        public static void KillWaitZentato(string filePath)
        {
            foreach (Process process in GetProcesses(filePath))
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
        }

        /// <summary>
        /// Watches the file's processes on a background thread until CheckProcess is cleared.
        /// </summary>
        public static void Start(string filePath, ManualResetEvent copyFilesSemaphore)
        {
            CheckProcess = true;

            var thread = new Thread(() =>
            {
                while (CheckProcess)
                {
                    if (GetProcesses(filePath).Count > 0)
                    {
                        copyFilesSemaphore.Reset();
                        try
                        {
                            KillWaitZentato(filePath);
                        }
                        catch
                        {
                            // Tried again on the next turn.
                        }
                        copyFilesSemaphore.Set();
                    }

                    Thread.Sleep(1000);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private static List<Process> GetProcesses(string filePath)
        {
            var processes = new List<Process>();

            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    if (process.MainModule != null && process.MainModule.FileName.Equals(filePath, StringComparison.OrdinalIgnoreCase))
                    {
                        processes.Add(process);
                    }
                }
                catch
                {
                    // System processes refuse to show their modules.
                }
            }

            return processes;
        }
    }
}
