using System;
using System.Management;
using System.IO;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace MelreNia
{
  /// <summary>
  /// Classe para compartilhar a pasta
  /// Obs. Atenção essa classe só funciona com paths locais.
  /// </summary>
  public class GestorCompartilhamento
  {
    /// <summary>
    /// Nome da pasta compartilhada.
    /// </summary>
    private const string c_nomeCompartilhamento = "dorneVo";
    private static GestorCompartilhamento m_gestor;

    private GestorCompartilhamento()
    {
    }

    public static GestorCompartilhamento GetGestor()
    {
      if (m_gestor == null)
      {
        m_gestor = new GestorCompartilhamento();
      }
      return m_gestor;
    }

    /// <summary>
    /// Monta a mensagem de erro do criação.
    /// </summary>
    /// <param name="erro">Código de erro.</param>
    /// <returns>Mensagem de erro.</returns>
    private string MontarMensagemErro(uint erro)
    {
      // Maps the ReturnValue codes of the Win32_Share Create and Delete methods. Unlisted codes
      // give a generic message.
      switch (erro)
      {
        case 2: return "2 Access denied";
        case 8: return "8 Unknown failure";
        case 9: return "9 Invalid name";
        case 10: return "10 Invalid level";
        case 21: return "21 Invalid parameter";
        case 22: return "22 Duplicate share";
        case 23: return "23 Redirected path";
        case 24: return "24 Unknown device or directory";
        case 25: return "25 Net name not found";
        default: return "Erro desconhecido!";
      }
    }

    /// <summary>
    /// Verifica se a pasta do MelreNia esta compartilhada no computador local
    /// </summary>
    /// <returns>True se o compartilhamento existe.</returns>
    private bool CompartilhamentoExiste()
    {
      return CompartilhamentoExiste(SystemInformation.ComputerName);
    }

    /// <summary>
    /// Verifica se a pasta do MelreNia esta compartilhada no computador informado
    /// </summary>
    /// <returns>True se o compartilhamento existe.</returns>
    public bool CompartilhamentoExiste(string computador)
    {
      // Builds a UNC path such as \\PC01\dorneVo and probes it through the file system. An
      // unreachable machine or denied access therefore also reads as no share.
      string path = @"\\" + Path.Combine(computador, c_nomeCompartilhamento);
      return Directory.Exists(path);
    }

    /// <summary>
    /// Cria o compartilhamento da pasta do SelroLin.
    /// </summary>
    public void CriarCompartilhamento(string diretorio)
    {
      // Skipped when the share already exists on this machine, so a second call with a different
      // diretorio changes nothing.
      if (CompartilhamentoExiste())
      {
        return;
      }

      ManagementClass mc = null;
      ManagementBaseObject inParams = null;
      ManagementBaseObject outParams = null;
      try
      {
        mc = new ManagementClass("Win32_Share");
        inParams = mc.GetMethodParameters("Create");

        //Configurações compartilhamento
        inParams["Description"] = "MelreNia";
        inParams["Name"] = c_nomeCompartilhamento;
        inParams["Path"] = diretorio;
        inParams["Type"] = 0x0; //Padrões: (0x0 = Arquivo e impressora, 0x1 = Impressora, 0x2 = Arquivo).

        outParams = mc.InvokeMethod("Create", inParams, null);
        uint erro = (uint)outParams.Properties["ReturnValue"].Value;
        // A nonzero ReturnValue, e.g. 22 when the share name is taken, becomes an exception before
        // any permission is set.
        if (erro != 0)
        {
          throw new Exception(this.MontarMensagemErro(erro));
        }

        //Seta a permissão de leitura para todos os usuarios.
        this.SetarPermissao(diretorio);
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        if (mc != null)
        {
          mc.Dispose();
        }

        if (inParams != null)
        {
          inParams.Dispose();
        }

        if (outParams != null)
        {
          outParams.Dispose();
        }
      }
    }

    /// <summary>
    /// Seta a permissão de leitura da pasta do MelreNia para todos os usuarios.
    /// </summary>
    private void SetarPermissao(string diretorio)
    {
      // Grants ReadAndExecute on the folder to the world SID. The SID is translated to the local
      // account name, so the rule matches whatever the OS language is.
      DirectoryInfo dInfo = new DirectoryInfo(diretorio);
      DirectorySecurity dSecurity = new DirectorySecurity(dInfo.FullName, AccessControlSections.All);
      System.Security.Principal.SecurityIdentifier sID = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null);
      System.Security.Principal.NTAccount oAccount = sID.Translate(typeof(System.Security.Principal.NTAccount)) as System.Security.Principal.NTAccount;
      FileSystemAccessRule accessRule = new FileSystemAccessRule(oAccount.Value, FileSystemRights.ReadAndExecute, AccessControlType.Allow);
      dSecurity.AddAccessRule(accessRule);

      // The ACL is written through BeginInvoke. CriarCompartilhamento may return before it is
      // applied, and an exception from SetAccessControl does not reach the caller.
      SetarPermissaoHandler dAccess = new SetarPermissaoHandler(dInfo.SetAccessControl);
      dAccess.BeginInvoke(dSecurity, null, null);
    }

    private delegate void SetarPermissaoHandler(DirectorySecurity ds);

    /// <summary>
    /// Remove o compartilhamento das pasta do MelreNia
    /// </summary>
    public void RemoverCompartilhamento()
    {
      // Does nothing when the share cannot be seen at this computer's \\name\dorneVo.
      if (!CompartilhamentoExiste())
      {
        return;
      }

      ManagementObject mObject = null;
      ManagementBaseObject inParams = null;
      try
      {
        // Binds to the share by name in root\cimv2 and calls its delete method. The object
        // returned carries ReturnValue.
        mObject = new ManagementObject(@"root\cimv2", @"Win32_Share.Name='" + c_nomeCompartilhamento + "'", null);
        inParams = mObject.InvokeMethod("delete", null, null);

        uint erro = (uint)inParams.Properties["ReturnValue"].Value;
        if (erro != 0)
        {
          throw new Exception(this.MontarMensagemErro(erro));
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        if (mObject != null)
        {
          mObject.Dispose();
        }

        if (inParams != null)
        {
          inParams.Dispose();
        }
      }

    }
  }
}
