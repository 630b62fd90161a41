/*
 * Looks for another running process with the same name as the current one whose main module path
 * matches the given path, ignoring case. The calling process itself is skipped, so null means no
 * other copy was found.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace MelreNia.Backend.Helpers
{
  public static class ProcessHelper
  {
    /// <summary>
    /// Retorna o processo em execução caso o processo recebido como parâmetro esteja rodando.
    /// </summary>
    /// <param name="fullPathModule">Caminho completo do módulo do processo.</param>
    /// <returns>O processo caso sucesso, null se nenhum for encontrado ou o processo passado como parâmetro seja o próprio processo.</returns>
    public static Process GetRunningProcess(string fullPathModule)
    {
      var processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
      if (processes == null || processes.Length == 0)
      {
        return null;
      }

      // SingleOrDefault throws InvalidOperationException if more than one other process matches.
      // An unreadable module yields null, which never equals a non-null path.
      return processes.Where(p => p.Id != Process.GetCurrentProcess().Id && string.Compare(GetModuleFileName(p), fullPathModule, true) == 0)
        .SingleOrDefault();
    }

    private static string GetModuleFileName(Process process)
    {
      try
      {
        return process.MainModule.FileName;
      }
      catch (Win32Exception)
      {
        // Win32Exception occurs when the module of the process cannot be read, for example when
        // access is denied.
        return null;
      }
    }
  }
}
