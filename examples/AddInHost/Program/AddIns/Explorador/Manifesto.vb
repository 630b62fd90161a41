Imports System
Imports System.IO
Imports SymeZa.Explorador

Class Script
    Function Executar() As Object
        Dim arquivo As String = Path.Combine(VSARuntime.ObterInstanciaObjeto("PastaSistema"), "Biblioteca", "Extra.group")
        Dim manifesto As CatalogManifest = CatalogManifest.LoadFrom(arquivo)
        Dim antes As String = "válido antes: " & manifesto.IsValid()
        manifesto.ComputeHash()
        manifesto.Plugin = VSARuntime.ObterInstanciaObjeto("Plugin")
        manifesto.Save()
        manifesto = CatalogManifest.LoadFrom(arquivo)
        Return antes & ", depois: " & manifesto.IsValid() & ", habilitado: " & manifesto.IsEnabled()
    End Function
End Class
