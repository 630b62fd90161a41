Imports System
Imports System.IO
Imports System.Windows.Forms
Imports SymeZa.Componentes.Wizard.Default
Imports SymeZa.Explorador
Imports SymeZa.Explorador.Lister
Imports SymeZa.Explorador.Lister.Base
Imports SymeZa.Explorador.Lister.Base.Serializers
Imports SymeZa.Explorador.Lister.Wizard
Imports SymeZa.XML

' The program's part for the lister: the template wizard on a new template, the template saved in
' the templates' folder and read back, then the selected group listed with the template's options
' into the host's SaidaLister, by groups (the index) and by items.
Class Script
    Function Executar() As Object
        Dim pasta As String = Path.Combine(VSARuntime.ObterInstanciaObjeto("PastaLocal"), "Config", "ListerTemplates")
        Directory.CreateDirectory(pasta)
        Dim modelo As New Template()
        Dim assistente As New WizardContainer(Of Template)(modelo, New VisualOptionsTemplateWizard(), _
            New GeneralOptionsTemplateWizard(), New FormatOptionsTemplateWizard(), New PropertiesOptionsTemplateWizard())
        If assistente.ShowDialog() <> DialogResult.OK Then Return "cancelado"

        modelo.File = Path.Combine(pasta, modelo.Name & "." & TemplateSerializer.EXTENSION)
        Call New TemplateSerializer().SerializeToFile(modelo)
        Console.WriteLine(modelo.File & ":" & Environment.NewLine & New Nodo(modelo.File).SalvaStringXML())

        Dim grupo As GrupoExp = VSARuntime.ObterInstanciaObjeto("ItemNavegadorExplorador")
        Dim saida As IListerOut = VSARuntime.ObterInstanciaObjeto("SaidaLister")
        Console.WriteLine("Por grupos:")
        Dim porGrupos As New GroupExpLister()
        porGrupos.ChildListers.Add(New OutLister())
        porGrupos.DoList(grupo, saida, modelo.GeneralOptions)
        Console.WriteLine("Por itens:")
        Dim porItens As New ItemExpLister(modelo.GeneralOptions, False)
        porItens.ChildListers.Add(New OutLister())
        porItens.DoList(grupo.Filhos, saida, modelo.GeneralOptions)
        Return modelo.Name
    End Function
End Class
