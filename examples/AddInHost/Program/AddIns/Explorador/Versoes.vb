Imports System
Imports SymeZa.Explorador

' The version and revision that the reindexing kept for each line of the library.
Class Script
    Function Executar() As Object
        Dim texto As String = ""
        For Each linha As ItemExplorador In ExploradorCtrl.GetExploradorCtrl().BibliotecaPadrao.Raiz.Filhos
            Dim versao As AtributosVersao = ExploradorCtrl.GetExploradorCtrl().Indexador.criarAtributosVersao(linha.Id)
            texto &= Environment.NewLine & linha.Id & ": versão " & versao.Versao & ", revisão " & versao.Revisao
        Next
        Return texto
    End Function
End Class
