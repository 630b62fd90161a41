namespace SymeZa.LicenseServerServices.BackEnd
{
    /// <summary>
    /// O servidor de licenças flutuantes da rede: o tipo da conexão, o servidor e a porta.
    /// </summary>
    public class ServerLogin
    {
        public enum eServerType
        {
            TCP,
            HTTP
        }

        public eServerType ServerType { get; set; }

        public string Server { get; set; }

        public string Port { get; set; }

        /// <summary>
        /// O endereço de um serviço do servidor: net.tcp://servidor:porta/servico ou http://….
        /// </summary>
        public string GetAddress(string servico)
        {
            return (ServerType == eServerType.TCP ? "net.tcp" : "http") + "://" + Server + ":" + Port + "/" + servico;
        }
    }
}
