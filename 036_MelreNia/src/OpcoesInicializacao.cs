using System.Globalization;

namespace MelreNia
{
  /// <summary>
  /// Define as opções que o usuário pode fazer na em linha de comando.
  /// </summary>
  public class OpcoesInicializacao
  {
    private bool m_verificacaoAutomatica;
    private bool m_minimazado;
    private bool m_parametroRequerido;
    private bool m_rodarConfig;

    public OpcoesInicializacao()
    {
    }

    /// <summary>
    /// Unknown arguments are ignored. Flags match exactly and case-insensitively, except -ci, which
    /// matches any argument starting with -ci.
    /// </summary>
    public OpcoesInicializacao(params string[] parametros)
      : this()
    {
      for (int i = 0; i < parametros.Length; i++)
      {
        //Internacionaliza
        if (CultureInfo.InvariantCulture.CompareInfo.IsPrefix(parametros[i], "-ci"))
        {
          // The value after -ci is not skipped, so it is also checked as a flag. A -ci in last
          // position is ignored. The culture only affects translations loaded by Tradutor.Carregar
          // afterwards.
          if (i + 1 < parametros.Length)
          {
            Tradutor.GetTradutor().Cultura = parametros[i + 1];
          }
        }
        else if (string.Compare(parametros[i], "-c", true) == 0)
        {
          m_rodarConfig = true;
        }
        else if (string.Compare(parametros[i], "-pus", true) == 0)
        {
          m_parametroRequerido = true;
        }
        else if (string.Compare(parametros[i], "-a", true) == 0)
        {
          m_verificacaoAutomatica = true;
        }
        else if (string.Compare(parametros[i], "-m", true) == 0)
        {
          m_minimazado = true;
        }             
      }
    }

    /// <summary>
    /// Verificação automatica realizada ao carregar o zentato.
    /// </summary>
    public bool VerificacaoAutomatica
    {
      get
      {
        return m_verificacaoAutomatica;
      }
    }

    /// <summary>
    /// Minimizar o dornevo ao sair pro zentato.
    /// </summary>
    public bool Minimizado
    {
      get
      {
        return m_minimazado;
      }
    }     

    /// <summary>
    /// Determina se o Symeza tem que aparecer
    /// </summary>
    public bool ParametroRequerido
    {
      get
      {
        return m_parametroRequerido;
      }
    }

    /// <summary>
    /// Determina se o Symeza esta rodando a configuração.
    /// </summary>
    public bool RodarConfig
    {
      get
      {
        return m_rodarConfig;
      }
    }

  }
}
