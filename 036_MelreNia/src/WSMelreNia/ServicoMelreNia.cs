namespace MelreNia.WSMelreNia {
    using System.Configuration;
    
    
    /// <remarks>
    /// O serviço do MelreNia (SOAP): valida o usuário e dá a lista de servidores de pacotes. O
    /// endereço é a configuração servicoMelreNia.
    /// </remarks>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServicoMelreNiaSoap", Namespace="http://servicos.symeza.net/")]
    public partial class ServicoMelreNia : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public ServicoMelreNia() {
            this.Url = ConfigurationManager.AppSettings["servicoMelreNia"];
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://servicos.symeza.net/Validar", RequestNamespace="http://servicos.symeza.net/", ResponseNamespace="http://servicos.symeza.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Resposta Validar(string usuario, string senha, string sistema) {
            object[] results = this.Invoke("Validar", new object[] {
                        usuario,
                        senha,
                        sistema});
            return ((Resposta)(results[0]));
        }
        
        /// <remarks>
        /// A lista de servidores de pacotes do usuário, em XML.
        /// </remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://servicos.symeza.net/PegarListaComponentes", RequestNamespace="http://servicos.symeza.net/", ResponseNamespace="http://servicos.symeza.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string PegarListaComponentes(string usuario, bool fabrica, string versaoZentato) {
            object[] results = this.Invoke("PegarListaComponentes", new object[] {
                        usuario,
                        fabrica,
                        versaoZentato});
            return ((string)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://servicos.symeza.net/")]
    public partial class Resposta {
        
        private eValorRespostaAutenticacao valorField;
        
        private bool fabricaField;
        
        /// <remarks/>
        public eValorRespostaAutenticacao Valor {
            get {
                return this.valorField;
            }
            set {
                this.valorField = value;
            }
        }
        
        /// <remarks/>
        public bool Fabrica {
            get {
                return this.fabricaField;
            }
            set {
                this.fabricaField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://servicos.symeza.net/")]
    public enum eValorRespostaAutenticacao {
        
        /// <remarks/>
        Sucesso,
        
        /// <remarks/>
        NaoAutorizado,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://servicos.symeza.net/")]
    public partial class Biblioteca {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://servicos.symeza.net/")]
    public partial class Produto {
    }
}
