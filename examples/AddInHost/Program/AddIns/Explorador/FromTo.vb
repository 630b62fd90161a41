Imports System
Imports SymeZa.Explorador
Imports SymeZa.Explorador.FromTo

Class Script
    Function Executar() As Object
        FromToManager.GetInstance().ProcessFromTo = True
        Dim insercao As String = ExploradorCtrl.GetExploradorCtrl().RequisitarEntidade(VSARuntime.ObterInstanciaObjeto("Selecao"))
        Dim usadas As Integer = FromToManager.GetInstance().UsedFromTo.Count
        FromToManager.GetInstance().ShowWarningUsedFromTo()
        Return "regras usadas: " & usadas & Environment.NewLine & insercao
    End Function
End Class
