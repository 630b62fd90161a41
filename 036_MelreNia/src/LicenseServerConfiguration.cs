using SymeZa.LicenseServerServices.BackEnd;

namespace MelreNia
{
  /// <summary>
  /// Classe que contém as configurações do LicenseServer.
  /// </summary>
  public class LicenseServerConfiguration
  {
    //PRD-15609 Adiciona o active mode
    private eActivationMode m_activationMode; //Tipo da ativação.
    /// <summary>
    /// Created up front so Load can set ServerType, Server and Port without a null check. The
    /// setter can still replace it with null.
    /// </summary>
    private ServerLogin m_server = new ServerLogin(); //Configuração do servidor.

    /// <summary>
    /// Construtor.
    /// </summary>
    public LicenseServerConfiguration()
    {
    }

    /// <summary>
    /// Retorna/Seta o tipo da ativação.
    /// </summary>
    public eActivationMode ActivationMode
    {
      get
      {
        return m_activationMode;
      }
      set
      {
        m_activationMode = value;
      }
    }

    /// <summary>
    /// Retorna/Seta o servidor.
    /// </summary>
    public ServerLogin Server
    {
      get
      {
        return m_server;
      }
      set
      {
        m_server = value;
      }
    }
  }
}
