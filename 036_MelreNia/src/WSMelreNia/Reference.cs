namespace MelreNia.WSMelreNia {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://servicos.symeza.net/")]
    public partial class Componente {
        
        private string idField;
        
        private string nomeField;
        
        private string idProdutoField;
        
        private string nomeProdutoField;
        
        private string idProdutoAssociadoField;
        
        private string idLoginField;
        
        private string pastaBaseField;
        
        private string pastaComponenteField;
        
        private string destinoField;
        
        private string descricaoField;
        
        private int revisaoField;
        
        private bool controlarVersaoField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Nome {
            get {
                return this.nomeField;
            }
            set {
                this.nomeField = value;
            }
        }
        
        /// <remarks/>
        public string IdProduto {
            get {
                return this.idProdutoField;
            }
            set {
                this.idProdutoField = value;
            }
        }
        
        /// <remarks/>
        public string NomeProduto {
            get {
                return this.nomeProdutoField;
            }
            set {
                this.nomeProdutoField = value;
            }
        }
        
        /// <remarks/>
        public string IdProdutoAssociado {
            get {
                return this.idProdutoAssociadoField;
            }
            set {
                this.idProdutoAssociadoField = value;
            }
        }
        
        /// <remarks/>
        public string IdLogin {
            get {
                return this.idLoginField;
            }
            set {
                this.idLoginField = value;
            }
        }
        
        /// <remarks/>
        public string PastaBase {
            get {
                return this.pastaBaseField;
            }
            set {
                this.pastaBaseField = value;
            }
        }
        
        /// <remarks/>
        public string PastaComponente {
            get {
                return this.pastaComponenteField;
            }
            set {
                this.pastaComponenteField = value;
            }
        }
        
        /// <remarks/>
        public string Destino {
            get {
                return this.destinoField;
            }
            set {
                this.destinoField = value;
            }
        }
        
        /// <remarks/>
        public string Descricao {
            get {
                return this.descricaoField;
            }
            set {
                this.descricaoField = value;
            }
        }
        
        /// <remarks/>
        public int Revisao {
            get {
                return this.revisaoField;
            }
            set {
                this.revisaoField = value;
            }
        }
        
        /// <remarks/>
        public bool ControlarVersao {
            get {
                return this.controlarVersaoField;
            }
            set {
                this.controlarVersaoField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://servicos.symeza.net/")]
    public partial class Revisao {
        
        private string idField;
        
        private string nomeField;
        
        private string pastaBaseField;
        
        private string pastaRevisaoField;
        
        private string destinoField;
        
        private string descricaoField;
        
        private Componente componenteField;
        
        private string idUsuarioField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Nome {
            get {
                return this.nomeField;
            }
            set {
                this.nomeField = value;
            }
        }
        
        /// <remarks/>
        public string PastaBase {
            get {
                return this.pastaBaseField;
            }
            set {
                this.pastaBaseField = value;
            }
        }
        
        /// <remarks/>
        public string PastaRevisao {
            get {
                return this.pastaRevisaoField;
            }
            set {
                this.pastaRevisaoField = value;
            }
        }
        
        /// <remarks/>
        public string Destino {
            get {
                return this.destinoField;
            }
            set {
                this.destinoField = value;
            }
        }
        
        /// <remarks/>
        public string Descricao {
            get {
                return this.descricaoField;
            }
            set {
                this.descricaoField = value;
            }
        }
        
        /// <remarks/>
        public Componente Componente {
            get {
                return this.componenteField;
            }
            set {
                this.componenteField = value;
            }
        }
        
        /// <remarks/>
        public string IdUsuario {
            get {
                return this.idUsuarioField;
            }
            set {
                this.idUsuarioField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://servicos.symeza.net/")]
    public partial class Publicacao {
        
        private string idField;
        
        private string nomeField;
        
        private string descricaoField;
        
        private string idProdutoField;
        
        private Revisao[] revisoesField;
        
        private System.DateTime dataField;
        
        private string idUsuarioField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Nome {
            get {
                return this.nomeField;
            }
            set {
                this.nomeField = value;
            }
        }
        
        /// <remarks/>
        public string Descricao {
            get {
                return this.descricaoField;
            }
            set {
                this.descricaoField = value;
            }
        }
        
        /// <remarks/>
        public string IdProduto {
            get {
                return this.idProdutoField;
            }
            set {
                this.idProdutoField = value;
            }
        }
        
        /// <remarks/>
        public Revisao[] Revisoes {
            get {
                return this.revisoesField;
            }
            set {
                this.revisoesField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
        
        /// <remarks/>
        public string IdUsuario {
            get {
                return this.idUsuarioField;
            }
            set {
                this.idUsuarioField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MidiaInternet))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://servicos.symeza.net/")]
    public partial class Midia {
        
        private string idField;
        
        private string idUsuarioField;
        
        private Publicacao publicacaoField;
        
        private Biblioteca[] bibliotecasField;
        
        private bool ativoField;
        
        private System.DateTime dataField;
        
        private System.DateTime dataDesativacaoField;
        
        private Produto produtoField;
        
        private string nomeSistemaField;
        
        private bool excluirField;
        
        private bool excluidaField;
        
        private bool finalizadaField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string IdUsuario {
            get {
                return this.idUsuarioField;
            }
            set {
                this.idUsuarioField = value;
            }
        }
        
        /// <remarks/>
        public Publicacao Publicacao {
            get {
                return this.publicacaoField;
            }
            set {
                this.publicacaoField = value;
            }
        }
        
        /// <remarks/>
        public Biblioteca[] Bibliotecas {
            get {
                return this.bibliotecasField;
            }
            set {
                this.bibliotecasField = value;
            }
        }
        
        /// <remarks/>
        public bool Ativo {
            get {
                return this.ativoField;
            }
            set {
                this.ativoField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime DataDesativacao {
            get {
                return this.dataDesativacaoField;
            }
            set {
                this.dataDesativacaoField = value;
            }
        }
        
        /// <remarks/>
        public Produto Produto {
            get {
                return this.produtoField;
            }
            set {
                this.produtoField = value;
            }
        }
        
        /// <remarks/>
        public string NomeSistema {
            get {
                return this.nomeSistemaField;
            }
            set {
                this.nomeSistemaField = value;
            }
        }
        
        /// <remarks/>
        public bool Excluir {
            get {
                return this.excluirField;
            }
            set {
                this.excluirField = value;
            }
        }
        
        /// <remarks/>
        public bool Excluida {
            get {
                return this.excluidaField;
            }
            set {
                this.excluidaField = value;
            }
        }
        
        /// <remarks/>
        public bool Finalizada {
            get {
                return this.finalizadaField;
            }
            set {
                this.finalizadaField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://servicos.symeza.net/")]
    public partial class MidiaInternet : Midia {
        
        private string urlBaseField;
        
        private string urlRelativeField;
        
        private string serviceUrlRelativeField;
        
        private string destinoInternetField;
        
        private string codigoField;
        
        private string caminhoProgField;
        
        private bool ativoFabricaField;
        
        private bool ativoParaNumerosDeSerieField;
        
        private System.DateTime dataDesativacaoFabricaField;
        
        private bool arquivosEnviadosParaSymezaField;
        
        private string caminhoBaseField;
        
        private string programVersionField;
        
        private int statusField;
        
        private bool ativoCDField;
        
        private string numeroSerieField;
        
        private string serverTypeField;
        
        /// <remarks/>
        public string UrlBase {
            get {
                return this.urlBaseField;
            }
            set {
                this.urlBaseField = value;
            }
        }
        
        /// <remarks/>
        public string UrlRelative {
            get {
                return this.urlRelativeField;
            }
            set {
                this.urlRelativeField = value;
            }
        }
        
        /// <remarks/>
        public string ServiceUrlRelative {
            get {
                return this.serviceUrlRelativeField;
            }
            set {
                this.serviceUrlRelativeField = value;
            }
        }
        
        /// <remarks/>
        public string DestinoInternet {
            get {
                return this.destinoInternetField;
            }
            set {
                this.destinoInternetField = value;
            }
        }
        
        /// <remarks/>
        public string Codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }
        
        /// <remarks/>
        public string CaminhoProg {
            get {
                return this.caminhoProgField;
            }
            set {
                this.caminhoProgField = value;
            }
        }
        
        /// <remarks/>
        public bool AtivoFabrica {
            get {
                return this.ativoFabricaField;
            }
            set {
                this.ativoFabricaField = value;
            }
        }
        
        /// <remarks/>
        public bool AtivoParaNumerosDeSerie {
            get {
                return this.ativoParaNumerosDeSerieField;
            }
            set {
                this.ativoParaNumerosDeSerieField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime DataDesativacaoFabrica {
            get {
                return this.dataDesativacaoFabricaField;
            }
            set {
                this.dataDesativacaoFabricaField = value;
            }
        }
        
        /// <remarks/>
        public bool ArquivosEnviadosParaSymeza {
            get {
                return this.arquivosEnviadosParaSymezaField;
            }
            set {
                this.arquivosEnviadosParaSymezaField = value;
            }
        }
        
        /// <remarks/>
        public string CaminhoBase {
            get {
                return this.caminhoBaseField;
            }
            set {
                this.caminhoBaseField = value;
            }
        }
        
        /// <remarks/>
        public string ProgramVersion {
            get {
                return this.programVersionField;
            }
            set {
                this.programVersionField = value;
            }
        }
        
        /// <remarks/>
        public int Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public bool AtivoCD {
            get {
                return this.ativoCDField;
            }
            set {
                this.ativoCDField = value;
            }
        }
        
        /// <remarks/>
        public string NumeroSerie {
            get {
                return this.numeroSerieField;
            }
            set {
                this.numeroSerieField = value;
            }
        }
        
        /// <remarks/>
        public string ServerType {
            get {
                return this.serverTypeField;
            }
            set {
                this.serverTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://servicos.symeza.net/")]
    public partial class HardwareInfo {
        
        private string hardDriveModelField;
        
        private string hardDriveSignatureField;
        
        private string cpuIdentifierField;
        
        private string biosManufacturerField;
        
        private string biosSerialNumberField;
        
        private string motherBoardTagField;
        
        private string motherBoardSerialNumberField;
        
        private string motherBoardNameField;
        
        private string motherBoardManufacturerField;
        
        private string machineNameField;
        
        private string userDomainNameField;
        
        private string userNameField;
        
        private string systemDirectoryField;
        
        private string oSVersionField;
        
        private string zentatoDirectoryField;
        
        private int processorCountField;
        
        private string frameworkVersionField;
        
        private System.DateTime localDateTimeField;
        
        /// <remarks/>
        public string HardDriveModel {
            get {
                return this.hardDriveModelField;
            }
            set {
                this.hardDriveModelField = value;
            }
        }
        
        /// <remarks/>
        public string HardDriveSignature {
            get {
                return this.hardDriveSignatureField;
            }
            set {
                this.hardDriveSignatureField = value;
            }
        }
        
        /// <remarks/>
        public string CpuIdentifier {
            get {
                return this.cpuIdentifierField;
            }
            set {
                this.cpuIdentifierField = value;
            }
        }
        
        /// <remarks/>
        public string BiosManufacturer {
            get {
                return this.biosManufacturerField;
            }
            set {
                this.biosManufacturerField = value;
            }
        }
        
        /// <remarks/>
        public string BiosSerialNumber {
            get {
                return this.biosSerialNumberField;
            }
            set {
                this.biosSerialNumberField = value;
            }
        }
        
        /// <remarks/>
        public string MotherBoardTag {
            get {
                return this.motherBoardTagField;
            }
            set {
                this.motherBoardTagField = value;
            }
        }
        
        /// <remarks/>
        public string MotherBoardSerialNumber {
            get {
                return this.motherBoardSerialNumberField;
            }
            set {
                this.motherBoardSerialNumberField = value;
            }
        }
        
        /// <remarks/>
        public string MotherBoardName {
            get {
                return this.motherBoardNameField;
            }
            set {
                this.motherBoardNameField = value;
            }
        }
        
        /// <remarks/>
        public string MotherBoardManufacturer {
            get {
                return this.motherBoardManufacturerField;
            }
            set {
                this.motherBoardManufacturerField = value;
            }
        }
        
        /// <remarks/>
        public string MachineName {
            get {
                return this.machineNameField;
            }
            set {
                this.machineNameField = value;
            }
        }
        
        /// <remarks/>
        public string UserDomainName {
            get {
                return this.userDomainNameField;
            }
            set {
                this.userDomainNameField = value;
            }
        }
        
        /// <remarks/>
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        /// <remarks/>
        public string SystemDirectory {
            get {
                return this.systemDirectoryField;
            }
            set {
                this.systemDirectoryField = value;
            }
        }
        
        /// <remarks/>
        public string OSVersion {
            get {
                return this.oSVersionField;
            }
            set {
                this.oSVersionField = value;
            }
        }
        
        /// <remarks/>
        public string ZentatoDirectory {
            get {
                return this.zentatoDirectoryField;
            }
            set {
                this.zentatoDirectoryField = value;
            }
        }
        
        /// <remarks/>
        public int ProcessorCount {
            get {
                return this.processorCountField;
            }
            set {
                this.processorCountField = value;
            }
        }
        
        /// <remarks/>
        public string FrameworkVersion {
            get {
                return this.frameworkVersionField;
            }
            set {
                this.frameworkVersionField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime LocalDateTime {
            get {
                return this.localDateTimeField;
            }
            set {
                this.localDateTimeField = value;
            }
        }
    }
}
