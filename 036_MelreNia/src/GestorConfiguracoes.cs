using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SymeZa.XML;

namespace MelreNia
{
    /// <summary>
    /// As configurações do MelreNia, no arquivo Config\MelreNia\MelreNia.config da pasta Local:
    /// &lt;CONFIGURATIONS&gt; com um elemento por chave (serialNumber, productKey, zentatoVersion,
    /// interval, checkFactoryUpdate, isServer, localNetworkUpdate, computerName, useProxy,
    /// ProxyAddress, ProxyPort, ProxyAuthentication, ProxyUser, ProxyPassword,
    /// showPermissionMessage, useContentServer, contentServerAddress).
    /// </summary>
    public class GestorConfiguracoes
    {
        private static GestorConfiguracoes m_gestor;
        private ConfiguracoesColecao m_configuracoes = new ConfiguracoesColecao();

        private GestorConfiguracoes()
        {
        }

        /// <summary>
        /// Retorna a instância, com as configurações do arquivo carregadas.
        /// </summary>
        public static GestorConfiguracoes GetGestor()
        {
            if (m_gestor == null)
            {
                m_gestor = new GestorConfiguracoes();
                m_gestor.CarregarConfiguracoes();
            }
            return m_gestor;
        }

        public ConfiguracoesColecao Configuracoes
        {
            get { return m_configuracoes; }
        }

        private string Arquivo
        {
            get { return Path.Combine(InformacoesZentato.GetInformacoes().PastaLocal, "Config", "MelreNia", "MelreNia.config"); }
        }

        /// <summary>
        /// Lê o arquivo; sem ele, não há configurações.
        /// </summary>
        public void CarregarConfiguracoes()
        {
            m_configuracoes.Clear();
            foreach (Nodo nodo in new Nodo(Arquivo).Filhos)
            {
                m_configuracoes[nodo.Nome] = nodo.Valor;
            }
        }

        public void SalvarConfiguracoes()
        {
            Nodo nodoConfiguracoes = new Nodo("CONFIGURATIONS", "");
            foreach (KeyValuePair<string, string> configuracao in m_configuracoes)
            {
                nodoConfiguracoes.Filhos.Add(new Nodo(configuracao.Key, configuracao.Value));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Arquivo));
            nodoConfiguracoes.SalvaXML(Arquivo);
        }

        /// <summary>
        /// O proxy das conexões: o configurado (useProxy), com usuário e senha quando
        /// ProxyAuthentication; senão o do sistema.
        /// </summary>
        public IWebProxy GetConfiguracaoProxy()
        {
            if (string.Compare(m_configuracoes["useProxy"], "true", true) != 0)
            {
                return WebRequest.GetSystemWebProxy();
            }

            WebProxy proxy = new WebProxy(new UriBuilder(m_configuracoes["ProxyAddress"]) { Port = Convert.ToInt32(m_configuracoes["ProxyPort"]) }.Uri);
            if (string.Compare(m_configuracoes["ProxyAuthentication"], "true", true) == 0)
            {
                proxy.Credentials = new NetworkCredential(m_configuracoes["ProxyUser"], m_configuracoes["ProxyPassword"]);
            }
            return proxy;
        }
    }
}
