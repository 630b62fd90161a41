Imports System
Imports System.Threading
Imports SymeZa.Explorador.Localizar

Class Script
    Function Executar() As Object
        Dim indexador As IndexadorLocalizar = IndexadorLocalizar.GetIndexador()
        indexador.GerarCache()
        Thread.Sleep(500)
        While indexador.Gerando
            Thread.Sleep(100)
        End While
        Dim texto As String = ""
        For Each item As ItemCache In indexador.CarregarCache()
            texto &= Environment.NewLine & item.Id & ": " & item.Nome & " | " & item.Descricao & " | " & item.CaminhoVirtual & If(item.IndiceValorProposto >= 0, " | proposto " & item.IndiceValorProposto, "") & If(item.EhGrupo, " | grupo", "")
        Next
        Return texto
    End Function
End Class
