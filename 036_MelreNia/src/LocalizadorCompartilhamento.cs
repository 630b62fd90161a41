using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MelreNia
{
  /// <summary>
  /// Busca os computadores com compartilhamento.
  /// </summary>
  public class LocalizadorCompartilhamento
  {

    #region Api winapi32

    /// <summary>
    /// Códigos de erros que são retornados pelo winapi32.
    /// </summary>
    private enum ErrorCodes
    {
      NO_ERROR = 0,

      /// <summary>
      /// WNetEnumResource returns this once the enumeration is exhausted, which ends the loop.
      /// </summary>
      ERROR_NO_MORE_ITEMS = 259
    }

    /// <summary>
    /// Estrutura para o retorno do WNetEnumResource.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private class NETRESOURCE
    {

      /// <summary>
      /// Field order must match the native NETRESOURCE layout, because PtrToStructure copies it
      /// field by field.
      /// </summary>
      public ResourceScope dwScope;
      public ResourceType dwType;
      public ResourceDisplayType dwDisplayType;
      public ResourceUsage dwUsage;
      public string lpLocalName;
      public string lpRemoteName;
      public string lpComment;
      public string lpProvider;

    }

    /// <summary>
    /// The ANSI entry points are used, so the string fields are marshaled as ANSI.
    /// </summary>
    [DllImport("Mpr.dll", EntryPoint = "WNetOpenEnumA")]
    private static extern ErrorCodes WNetOpenEnum(ResourceScope dwScope, ResourceType dwType, ResourceUsage dwUsage, NETRESOURCE p, out IntPtr lphEnum);

    [DllImport("Mpr.dll")]
    private static extern ErrorCodes WNetCloseEnum(IntPtr hEnum);

    [DllImport("Mpr.dll", EntryPoint = "WNetEnumResourceA")]
    private static extern ErrorCodes WNetEnumResource(IntPtr hEnum, ref UInt32 lpcCount, IntPtr buffer, ref UInt32 lpBufferSize);
    #endregion

    /// <summary>
    /// Results accumulate across calls. The list is not cleared here, so listing twice adds entries
    /// twice.
    /// </summary>
    private List<string> m_compartilhamentos = new List<string>();

    public LocalizadorCompartilhamento()
    {
    }
    /// <summary>
    /// Compartilhamentos.
    /// </summary>
    public List<string> Compartilhamentos
    {
      get 
      {
        return m_compartilhamentos;
      }
      set
      {
        m_compartilhamentos = value;
      }
    }  

    /// <summary>
    /// Localiza compartilhamentos.
    /// </summary>
    /// <param name="escopoResource">Escopo da busca</param>
    /// <param name="tipoResource">Tipo de recurso</param>
    /// <param name="usoResource">Forma de usar o recurso</param>
    /// <param name="tipoDisplayResource">Tipo de exibição do recurso</param>
    /// <param name="filtro">Filtro: Podendo se informar nome como nome do servidor, nome do compartilhamento, etc...</param>
    private void EnumerateServers(ResourceScope escopoResource, ResourceType tipoResource, ResourceUsage usoResource, ResourceDisplayType tipoDisplayResource, string filtro)
    {
      this.EnumerateServers(new NETRESOURCE(), escopoResource, tipoResource, usoResource, tipoDisplayResource, filtro, m_compartilhamentos);
    }

    ///<summary>
    /// Localiza os compartilhamentos
    ///</summary>
    ///<param name="resource">Compartilhamento</param>
    ///<param name="escopoResource">Escopo da busca</param>
    ///<param name="tipoResource">Tipo de recurso</param>
    ///<param name="usoResource">Forma de usar o recurso</param>
    ///<param name="tipoDisplayResource">Tipo de exibição do recurso</param>
    /// <param name="filtro">Filtro: Podendo se informar nome como nome do servidor, nome do compartilhamento, etc...</param>
    ///<param name="lista">Compartilhamentos encontrados</param>
    private void EnumerateServers(NETRESOURCE resource, ResourceScope escopoResource, ResourceType tipoResource, ResourceUsage usoResource, ResourceDisplayType tipoDisplayResource, string filtro, List<string> lista)
    {
      // Each call allocates its own 16 KB buffer, so every recursion level holds one until it
      // returns.
      const int BUFFER_SIZE = 16384;
      uint bufferSize = BUFFER_SIZE;
      IntPtr buffer = Marshal.AllocHGlobal((int)bufferSize);
      IntPtr handle = IntPtr.Zero;

      ErrorCodes err;

      // Requests one entry per WNetEnumResource call. The buffer holds that entry and the strings
      // it points to.
      UInt32 countEntries = 1;

      // Prepara um envio de enumeração a partir do recurso designado.
      err = WNetOpenEnum(escopoResource, tipoResource, usoResource, resource, out handle);
      // If the enumeration cannot be opened, nothing is added and only the buffer is freed.
      if (err == ErrorCodes.NO_ERROR)
      {
        do
        {
          //Registra o envio de enumeração, retornando o próximo conjunto de entradas a partir da referida seção.
          err = WNetEnumResource(handle, ref countEntries, buffer, ref bufferSize);

          if (err == ErrorCodes.NO_ERROR)
          {
            // The entry is copied into resource itself, which is then passed down as the container
            // for the nested enumeration.
            Marshal.PtrToStructure(buffer, resource);

            if (resource.dwDisplayType == tipoDisplayResource)
            {
              // The filter is a case-sensitive substring of the remote name. A filtered-out entry
              // jumps to the loop condition, so its children are not enumerated either.
              if (!string.IsNullOrEmpty(filtro) && resource.lpRemoteName.IndexOf(filtro) < 0)
              {
                continue;
              }
              lista.Add(resource.lpRemoteName);
            }

            // Containers such as domains and servers are walked recursively, and every share below
            // them goes into the same list.
            if ((resource.dwUsage & ResourceUsage.RESOURCEUSAGE_CONTAINER) == ResourceUsage.RESOURCEUSAGE_CONTAINER)
            {
              this.EnumerateServers(resource, escopoResource, tipoResource, usoResource, tipoDisplayResource, filtro, lista);
            }
          }
          else if (err != ErrorCodes.ERROR_NO_MORE_ITEMS)
          {
            // Any other error stops this level, and results found so far stay in the list.
            break;
          }
        } while (err != ErrorCodes.ERROR_NO_MORE_ITEMS);

        // Finaliza a enumeração e libera as estruturas do recurso.
        WNetCloseEnum(handle);
      }

      //Libera as estruturas que foram alocadas.
      Marshal.FreeHGlobal(buffer);
    }

    /// <summary>
    /// Lista compartilhamentos.
    /// </summary>
    public void ListarCompartilhamentos()
    {
      this.ListarCompartilhamentos(null);
    }

    /// <summary>
    /// Lista os compartilhamentos encontrados.
    /// </summary>
    /// <param name="filtro">Filtro: Podendo se informar nome como nome do servidor, nome do compartilhamento, etc...</param>
    public void ListarCompartilhamentos(string filtro)
    {
      // Searches the whole network for disk shares.
      this.EnumerateServers(ResourceScope.RESOURCE_GLOBALNET, ResourceType.RESOURCETYPE_DISK, ResourceUsage.RESOURCEUSAGE_ALL, ResourceDisplayType.RESOURCEDISPLAYTYPE_SHARE, filtro);
    }
  }
}
