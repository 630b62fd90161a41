Imports System

Class Script
    Function Executar() As Object
        VSARuntime.SetarObjetoComInstancia("Nome", "exemplo")
        Dim texto As String = VSARuntime.ProcessarVariaveisVSA("%Nome% em %PastaPrograma%")
        VSARuntime.DestruirInstanciaObjeto("Nome")
        Return texto & " (depois: " & (VSARuntime.ObterInstanciaObjeto("Nome") Is Nothing) & ")"
    End Function
End Class
