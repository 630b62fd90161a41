using System;
using MelreNia;
using System.Windows.Forms;

namespace MelreNia
{
  public static class VariablePathResolverHelper
  {
    #region Métodos públicos
    
    /// <summary>
    /// Retorna o caminho recebido sem alterações.
    /// </summary>
    /// <param name="path">Caminho relativo.</param>
    /// <returns>O próprio caminho.</returns>
    public static string ResolveTempPath(string path, string dest)
    {
      // dest is not used.
      return path;
    }

    /// <summary>
    /// Faz a conversão do caminho relativo para o caminho absoluto da pasta
    /// de instalação do MelreNia.
    /// </summary>
    /// <param name="path">Caminho relativo.</param>
    /// <returns>Caminho absoluto.</returns>
    public static string ResolveLocalPath(string path, string dest)
    {
      if (!path.Contains("%"))
      {
        return path;
      }

      string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
      // Only the exact lowercase token %programfiles% is replaced, because Replace is
      // case-sensitive. Other % tokens stay as they are.
      path = path.Replace("%programfiles%", programFiles);

      return path;
    }

    public static string ChangeCommomPathVersion2012(string path)
    {
      if (!path.Contains("%"))
      {
        return path;
      }

      // Uses the second part of the Zentato version, so 1.34.5 gives 34, which turns symeza into
      // Zentato. Version must have at least two parts, and the second must be numeric.
      var zentatoVersion = MelreNia.InformacoesZentato.GetInformacoes().Version.Split('.')[1];
      if (Convert.ToInt32(zentatoVersion) >= 34)
      {
        path = path.Replace("symeza", "Zentato");
      }
      return path;
    }

    #endregion
  }
}
