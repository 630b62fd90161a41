Imports System
Imports SymeZa.Explorador
Imports SymeZa.XML

Class Script
    Function Executar() As Object
        Dim servico As ServicoPegaNodo = ServicoPegaNodo.GetServicoPegaNodo()
        Dim id As String = VSARuntime.ObterInstanciaObjeto("Selecao")
        Dim texto As String = ""
        For Each tipo As eTipoBusca In [Enum].GetValues(GetType(eTipoBusca))
            Dim nivel As Integer
            Dim nodo As Nodo = servico.PegaNodo(id, "INSERTDIMENSION", tipo, nivel)
            texto &= Environment.NewLine & tipo.ToString() & " (nível " & nivel & "): " & If(nodo Is Nothing, "nada", nodo.SalvaStringXML(True, True))
        Next
        Return texto
    End Function
End Class
