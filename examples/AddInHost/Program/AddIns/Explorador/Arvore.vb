Imports System
Imports System.Text
Imports SymeZa.Explorador

Class Script
    Function Executar() As Object
        Dim texto As New StringBuilder()
        Escrever(ExploradorCtrl.GetExploradorCtrl().BibliotecaPadrao.Raiz, "", texto)
        Return Environment.NewLine & texto.ToString()
    End Function

    Sub Escrever(item As ItemExplorador, recuo As String, texto As StringBuilder)
        texto.Append(recuo & item.Id & ": " & item.ObterNomeMontado())
        If item.Invisivel Then texto.Append(" [invisível]")
        If item.Checado Then texto.Append(" [marcado]")
        If item.Pai IsNot Nothing AndAlso item.Tags.Count > 0 Then texto.Append(" tags=" & String.Join(";", item.Tags))
        texto.Append(Environment.NewLine)
        If TypeOf item Is GrupoExp Then
            For Each filho As ItemExplorador In CType(item, GrupoExp).Filhos
                Escrever(filho, recuo & "  ", texto)
            Next
        End If
    End Sub
End Class
