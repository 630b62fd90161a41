/*
 * Gives one shared instance that holds details of the local installation. The version is read
 * once, at construction, from an XML file next to the executable. Repository info and the local
 * folder are resolved on first use and then cached. The local folder falls back to a
 * CommonApplicationData subfolder named from the repository info.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using Symeza.RepositoryReader;
using SymeZa.XML;
using Zentato.Safety.IO.Model;

namespace MelreNia
{
  /// <summary>
  /// Informações do zentato instalado e necessarias para o DorneVo.
  /// </summary>
  public class InformacoesZentato
  {
    private const string FILE_PROMOBVERSION = "zentato.version";
    /// <summary>
    /// Created on the first GetInformacoes call and reused after that.
    /// </summary>
    private static InformacoesZentato m_informacoes;
    private ZentatoInfo m_zentatoInfo;
    private string m_pastaLocal = string.Empty;
    private string m_idBiblioteca = string.Empty;
    private string _version = string.Empty;

    private InformacoesZentato()
    {
      this._version = this.GetVersion();
    }

    public static InformacoesZentato GetInformacoes()
    {
      if (m_informacoes == null)
      {
        m_informacoes = new InformacoesZentato();
      }
      return m_informacoes;
    }

    /// <summary>
    /// Retorna as informações do ponto de instalação.
    /// </summary>
    private ZentatoInfo ZentatoInfo
    {
      get 
      {
        if (m_zentatoInfo == null)
        {
          ZentatoRepositoryService zentatoRepository = new ZentatoRepositoryService();
          // Goes two levels above the startup folder, so startup C:\A\B\C gives
          // C:\A\System\Repository\registro.sys.
          var repositoryFilePath = Path.GetFullPath(Path.Combine(Path.GetFullPath(Application.StartupPath), @"..\..\System\Repository\registro.sys"));
          m_zentatoInfo = zentatoRepository.GetZentatoInfo(repositoryFilePath);
        }
        return m_zentatoInfo;
      }
    }

    /// <summary>
    /// Pasta Local.
    /// </summary>
    public string PastaLocal
    {
      get
      {
        // An empty value means not yet resolved. Once set, it is never checked again, even if the
        // folder appears later.
        if (string.IsNullOrEmpty(this.m_pastaLocal))
        {
          try
          {
            // The path is two levels above the startup folder and ends with a separator. If it is
            // missing or cannot be resolved, CommonApplicationData is used.
            m_pastaLocal = Path.GetFullPath(Path.Combine(Application.StartupPath, @"..\..\Local\"));
            if (!Directory.Exists(m_pastaLocal))
            {
              m_pastaLocal = this.ObterCommonApplicationData();
            }
          }
          catch
          {
            m_pastaLocal = this.ObterCommonApplicationData();
          }

        }
        return m_pastaLocal;
      }
    }

    private string ObterCommonApplicationData()
    {
      string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);

      path = System.IO.Path.Combine(path, "symeza");
      // Reading ZentatoInfo here loads the repository file if it is not loaded yet.
      path = System.IO.Path.Combine(path, ZentatoInfo.GetLocalFolder());

      return path;
    }

    /// <summary>
    /// Id da biblioteca do Zentato.
    /// </summary>
    public string IdBiblioteca
    {
      get 
      {
        return ZentatoInfo.System;
      }
    }

    /// <summary>
    /// Abre o arquivo zentato.version e lê a versão do zentato.
    /// </summary>
    /// <returns>String vazia caso o arquivo não exista.</returns>
    private string GetVersion()
    {
      var filePath = Path.Combine(Application.StartupPath, InformacoesZentato.FILE_PROMOBVERSION);
      if (File.Exists(filePath))
      {
        // ReleaseInfo must exist and have the Version, Revision and Build attributes; otherwise
        // the constructor throws.
        XElement rootZentatoVersion = XElement.Load(filePath);
        XElement releaseElement = rootZentatoVersion.Element("ReleaseInfo");

        string version = releaseElement.Attribute("Version").Value;
        string revision = releaseElement.Attribute("Revision").Value;
        string build = releaseElement.Attribute("Build").Value;

        // For example, Version 5, Revision 2 and Build 130 give "5.2.130".
        return string.Format("{0}{1}{2}{3}{4}", version, ".", revision, ".", build);
      }

      return string.Empty; ;
    }

    /// <summary>
    /// Versão do zentato
    /// </summary>
    public string Version
    {
      get
      {
        return this._version;
      }
    }
  }
}
