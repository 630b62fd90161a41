Imports System
Imports SymeZa.Explorador

Class Script
    Function Executar() As Object
        ExploradorCtrl.GetExploradorCtrl().Indexador.Reindexar()
        Return ExploradorCtrl.GetExploradorCtrl().Indexador.Entradas.Count & " entradas"
    End Function
End Class
