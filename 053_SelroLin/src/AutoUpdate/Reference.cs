namespace SelroLin.AutoUpdate {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void ObterAtualizacaoMelreNiaCompletedEventHandler(object sender, ObterAtualizacaoMelreNiaCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void PrecisaAtualizarMelreNiaCompletedEventHandler(object sender, PrecisaAtualizarMelreNiaCompletedEventArgs e);
}
