/*
 * Finds executables under the installed product's Program\bin\ folder and passes each one, except
 * the running updater itself, to KillZentatoProcessHelper.
 */
namespace SelroLin.Infrastructure.Managers
{
  using SelroLin.Infrastructure.App;
  using SelroLin.Infrastructure.Helpers;
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Threading;

  internal sealed class ProcessesManager
  {   
    private ManualResetEvent _copyFilesSemaphore;

    private const string _programBinFolder = @"Program\bin\";

    internal ProcessesManager()
    {
      // Created signaled and handed to every KillZentatoProcessHelper.Start call.
      _copyFilesSemaphore = new ManualResetEvent(true);
    }
  
    internal void KillCurrentZentatoExecutablesProcess()
    {
      if (KillZentatoProcessHelper.CheckProcess)
        return;

      // Without an UpdateConfig, the product root is taken as three directory levels above the
      // application base directory.
      var directoryInfo = new DirectoryInfo(Path.Combine((AppInfo.GetInstance().UpdateConfig != null ? AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName : new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Parent.Parent.FullName), _programBinFolder));
      var executables = directoryInfo.GetFiles("*.exe", SearchOption.AllDirectories).ToList();
      var updateProcessFileName = Process.GetCurrentProcess().MainModule.FileName;

      // Removing the current process's own executable, compared case-insensitively, keeps the
      // updater out of both loops.
      executables.RemoveAll(e => e.FullName.Equals(updateProcessFileName, StringComparison.OrdinalIgnoreCase));

      foreach (var executable in executables)
        KillZentatoProcessHelper.KillWaitZentato(executable.FullName);
 
      // Start runs only after every KillWaitZentato call has returned, and a fixed five-second
      // pause follows.
      foreach (var executable in executables)
        KillZentatoProcessHelper.Start(executable.FullName, this._copyFilesSemaphore);

      Thread.Sleep(new TimeSpan(0, 0, 5));
    }
  }
}
