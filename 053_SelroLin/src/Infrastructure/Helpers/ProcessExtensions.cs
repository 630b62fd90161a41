using SelroLin.Infrastructure.App;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace SelroLin.Infrastructure.Helpers
{
    /// <summary>
    /// Process helpers of the updater: another instance started from the same file, bringing a
    /// window to the front (Win32) and starting the product's program.
    /// </summary>
    public static class ProcessExtensions
    {
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Another running process whose main module is the same file as the given one's, or null.
        /// </summary>
        public static Process GetSamePathRunningProcess(Process process)
        {
            string fileName = process.MainModule.FileName;

            foreach (Process other in Process.GetProcessesByName(process.ProcessName))
            {
                try
                {
                    if (other.Id != process.Id && other.MainModule.FileName.Equals(fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        return other;
                    }
                }
                catch
                {
                    // A process whose module cannot be read is not ours.
                }
            }

            return null;
        }

        /// <summary>
        /// Restores and activates the process's main window, or the window titled windowName when
        /// the process has none.
        /// </summary>
        public static void BringWindowToFront(this Process process, string windowName)
        {
            IntPtr handle = process.MainWindowHandle;
            if (handle == IntPtr.Zero)
            {
                handle = FindWindow(null, windowName);
            }

            if (handle == IntPtr.Zero)
            {
                return;
            }

            ShowWindow(handle, SW_RESTORE);
            SetForegroundWindow(handle);
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string className, string windowName);

        /// <summary>
        /// Starts the product's program (AppInfo's ExePath, relative to the installed folder).
        /// </summary>
        public static void StartZentato(this Process process, string installedProductPath)
        {
            process.StartInfo.FileName = Path.Combine(installedProductPath, AppInfo.GetInstance().GetData<string>(AppInfo.EXEPATH));
            process.StartInfo.WorkingDirectory = Path.GetDirectoryName(process.StartInfo.FileName);
            process.Start();
        }
    }
}
