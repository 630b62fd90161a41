Imports Symeza.DynamicLibraries

Class Script
    Function Executar() As Object
        Dim pasta As String = VSARuntime.ObterInstanciaObjeto("DynamicLibrariesFolder")
        LibraryManager.GetInstance().Initialize("EXEMPLO-0001", Nothing)
        Return "bibliotecas: " & Factories.LibraryCollectionFactory.Fabricate(pasta).Count & ", ativas: " & LibraryManager.GetInstance().ActiveLibraries.Count
    End Function
End Class
