/*
 * Keeps one shared client channel to the floating license service for the whole process.
 * ServerAddress must be set first; while it is null, GetInstance returns null. The first call
 * builds an endpoint from ServerAddress.GetAddress("FloatingLicenseService") and picks an
 * unsecured TCP binding or a basic HTTP binding by server type. It then caches the channel it
 * creates.
 */
using System;
using SymeZa.LicenseServerServices.Interfaces;
using SymeZa.LicenseServerServices.Services;
using SymeZa.LicenseServerServices.BackEnd;

using System.ServiceModel;
using System.ServiceModel.Channels;


namespace MelreNia
{
  public class LicenseService : FloatingLicenseService
  {

    private static ServerLogin m_serverAddress;

    private static IFloatingLicenseService m_instance;

    public static ServerLogin ServerAddress
    {
      get
      {
        return LicenseService.m_serverAddress;
      }
      set
      {
        LicenseService.m_serverAddress = value;
      }
    }

    public static IFloatingLicenseService GetInstance()
    {
      if (m_instance == null && ServerAddress != null)
      {
        // PRD-15952
        m_instance = null;
        // PRD-15952

        // Endereco do serviço
        EndpointAddress endPointAddress = new EndpointAddress(new Uri(ServerAddress.GetAddress("FloatingLicenseService")));

        Binding binding = null;
        if (ServerAddress.ServerType == ServerLogin.eServerType.TCP)
        {
          // TCP      
          binding = new NetTcpBinding(SecurityMode.None);
        }
        else
        {
          // HTTP
          binding = new BasicHttpBinding();
        }

        ChannelFactory<IFloatingLicenseService> myChannelFactory = new ChannelFactory<IFloatingLicenseService>(binding, endPointAddress);
        LicenseService.m_instance = myChannelFactory.CreateChannel();
      }

      return LicenseService.m_instance;
    }

    // PRD-15952
    public static void Reconnect()
    {
      // Setting ServerAddress alone keeps the cached channel, so call this for the next
      // GetInstance to use the new address.
      m_instance = null;
    }
    // PRD-15952
  }

}
