namespace Zentato.Publication.Resources {
    /// <summary>
    ///   Uma classe de recurso de tipo de alta segurança, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PublicationResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PublicationResources() {
        }
        
        /// <summary>
        ///   Retorna a instância armazenada em cache de ResourceManager usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zentato.Publication.Resources.PublicationResources", typeof(PublicationResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso de tipo de alta segurança.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha. Procure mais informações no log..
        /// </summary>
        internal static string CanNotFindProductPublication {
            get {
                return ResourceManager.GetString("CanNotFindProductPublication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha ao conectar com o serviço..
        /// </summary>
        internal static string CouldNotConnectWithService {
            get {
                return ResourceManager.GetString("CouldNotConnectWithService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A chave se destina a outro usuário. Trata-se do Basic de ({0}, {1})..
        /// </summary>
        internal static string DivergentCustomer {
            get {
                return ResourceManager.GetString("DivergentCustomer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Licença Inválida. Inválido ou corrompido. Entre em contato com o suporte..
        /// </summary>
        internal static string InvalidComponent {
            get {
                return ResourceManager.GetString("InvalidComponent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tipo de componente (id: {0}) inválido..
        /// </summary>
        internal static string InvalidComponentType {
            get {
                return ResourceManager.GetString("InvalidComponentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha. Cliente não encontrado. Entre em contato com o suporte..
        /// </summary>
        internal static string MissingAccount {
            get {
                return ResourceManager.GetString("MissingAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha. Endereço de faturamento do Cliente não encontrado. Entre em contato com o suporte..
        /// </summary>
        internal static string MissingAccountAddress {
            get {
                return ResourceManager.GetString("MissingAccountAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha. Contrato ativo não encontrado. Entre em contato com o suporte..
        /// </summary>
        internal static string MissingActiveContract {
            get {
                return ResourceManager.GetString("MissingActiveContract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a  Falha. Componente não encontrado. Entre em contato com o suporte..
        /// </summary>
        internal static string MissingComponent {
            get {
                return ResourceManager.GetString("MissingComponent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha. Tipo de Componente não encontrado. Entre em contato com o suporte..
        /// </summary>
        internal static string MissingComponentType {
            get {
                return ResourceManager.GetString("MissingComponentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha. Modelo de Licença não encontrado. Entre em contato com o suporte..
        /// </summary>
        internal static string MissingLicenseProduct {
            get {
                return ResourceManager.GetString("MissingLicenseProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha. Produto não encontrado. Entre em contato com o suporte..
        /// </summary>
        internal static string MissingProductUseRight {
            get {
                return ResourceManager.GetString("MissingProductUseRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha. Programa não encontrado. Entre em contato com o suporte..
        /// </summary>
        internal static string MissingProgramPublication {
            get {
                return ResourceManager.GetString("MissingProgramPublication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha. Pacote da Publicação não encontrado. Entre em contato com o suporte..
        /// </summary>
        internal static string MissingPublicationPackageItem {
            get {
                return ResourceManager.GetString("MissingPublicationPackageItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Componente não encontrado, certifique-se que a chave está correta..
        /// </summary>
        internal static string NotExistComponent {
            get {
                return ResourceManager.GetString("NotExistComponent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Usuário não é interno..
        /// </summary>
        internal static string NotInternalUser {
            get {
                return ResourceManager.GetString("NotInternalUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha. Parâmetros não informados corretamente. Entre em contato com o suporte..
        /// </summary>
        internal static string ParametersNotInformedCorrectly {
            get {
                return ResourceManager.GetString("ParametersNotInformedCorrectly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não autorizado..
        /// </summary>
        internal static string Unauthorized {
            get {
                return ResourceManager.GetString("Unauthorized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro Inesperado. Aguarde para download..
        /// </summary>
        internal static string UnexpectedError {
            get {
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }
    }
}
