namespace MelreNia.WSAtualizadorMelreNia {
    using System.Configuration;
    
    
    /// <remarks>
    /// O serviço de atualização do próprio MelreNia (SOAP). O endereço é a configuração
    /// servicoAtualizadorMelreNia.
    /// </remarks>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServicoAtualizadorMelreNiaSoap", Namespace="http://servicos.symeza.net/")]
    public partial class ServicoAtualizadorMelreNia : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public ServicoAtualizadorMelreNia() {
            this.Url = ConfigurationManager.AppSettings["servicoAtualizadorMelreNia"];
        }
        
        /// <remarks>
        /// O endereço do zip da versão mais nova do MelreNia, ou vazio quando a versão dada é a última.
        /// </remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://servicos.symeza.net/ObterAtualizacaoMelreNia", RequestNamespace="http://servicos.symeza.net/", ResponseNamespace="http://servicos.symeza.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ObterAtualizacaoMelreNia(string numeroSerie, string versao, string versaoZentato) {
            object[] results = this.Invoke("ObterAtualizacaoMelreNia", new object[] {
                        numeroSerie,
                        versao,
                        versaoZentato});
            return ((string)(results[0]));
        }
    }
}
