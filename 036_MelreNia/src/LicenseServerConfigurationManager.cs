using System;
using System.IO;
using SymeZa.XML;
using System.Net.NetworkInformation;

namespace MelreNia
{
  /// <summary>
  /// Manipula as configurações do Licenseserver.
  /// </summary>
  public class LicenseServerConfigurationManager
  {
    private const string LICENSE_SERVER_FOLDER = @"Config\LicenseServer";
    private const string ACTIVATION_MODE_FILE = @"ActivationMode.config";
    private const string CONFIGURATIONS_NODE = "CONFIGURATIONS"; //Nó raiz.
    private const string ACTIVATIONMODE_NODE = "ACTIVATIONMODE";
    private const string SERVERTYPE_NODE = "SERVERTYPE";
    private const string SERVER_NODE = "SERVER";
    private const string PORT_NODE = "PORT";

    private static LicenseServerConfigurationManager m_instance;
    private string m_localFolder = string.Empty;

    /// <summary>
    /// Construtor.
    /// </summary>
    private LicenseServerConfigurationManager()
    {
    }

    /// <summary>
    /// Retorna instancia da classe.
    /// </summary>
    /// <returns></returns>
    public static LicenseServerConfigurationManager GetInstance()
    {
      if (m_instance == null)
      {
        m_instance = new LicenseServerConfigurationManager();
      }
      return m_instance;
    }

    /// <summary>
    /// Carrega o arquivo com as configurações de conecxão com o servidor.
    /// </summary>
    /// <returns>Null caso não exista o arquivo.</returns>
    public LicenseServerConfiguration Load()
    {
      // Reads PastaLocal\Config\LicenseServer\ActivationMode.config.
      string configurationPath = Path.Combine(Path.Combine(InformacoesZentato.GetInformacoes().PastaLocal, LICENSE_SERVER_FOLDER), ACTIVATION_MODE_FILE);
      if (string.IsNullOrEmpty(configurationPath) || !File.Exists(configurationPath))
      {
        return null;
      }

      Nodo nodo = new Nodo(configurationPath);
      // The root name is compared case-insensitively. Any other root gives null rather than an
      // empty configuration.
      if (string.Compare(nodo.Nome, CONFIGURATIONS_NODE, true) != 0)
      {
        return null;
      }

      LicenseServerConfiguration lcConfig = new LicenseServerConfiguration();

      //Carrega o tipo da ativação.
      if (nodo.Filhos.Exists(ACTIVATIONMODE_NODE))
      {
        // Each child node is optional and leaves the default when absent. Enum.Parse is
        // case-sensitive here and throws on a name the enum does not define.
        lcConfig.ActivationMode = (eActivationMode)Enum.Parse(typeof(eActivationMode), nodo.Filhos[ACTIVATIONMODE_NODE].Valor);
      }

      //Carrega o tipo do servidor.
      if (nodo.Filhos.Exists(SERVERTYPE_NODE))
      {
        lcConfig.Server.ServerType = (SymeZa.LicenseServerServices.BackEnd.ServerLogin.eServerType)Enum.Parse(
          typeof(SymeZa.LicenseServerServices.BackEnd.ServerLogin.eServerType), nodo.Filhos[SERVERTYPE_NODE].Valor);
      }

      //Carrega o servidor.
      if (nodo.Filhos.Exists(SERVER_NODE))
      {
        lcConfig.Server.Server = nodo.Filhos[SERVER_NODE].Valor;
      }

      //Carrega a porta.
      if (nodo.Filhos.Exists(PORT_NODE))
      {
        // Port is kept as the raw text of the node.
        lcConfig.Server.Port = nodo.Filhos[PORT_NODE].Valor;
      }

      return lcConfig;
    }

    /// <summary>
    /// Verifica se o arquivo de configurações existe
    /// </summary>
    /// <returns></returns>
    public bool ConfigurationExists()
    {
      string configurationPath = Path.Combine(Path.Combine(InformacoesZentato.GetInformacoes().PastaLocal, LICENSE_SERVER_FOLDER), ACTIVATION_MODE_FILE);
      return string.IsNullOrEmpty(configurationPath) || !File.Exists(configurationPath);
    }
  }
}
