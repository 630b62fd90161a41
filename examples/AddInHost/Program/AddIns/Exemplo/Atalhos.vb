Imports System.Windows.Forms

Class Script
    Function Executar() As Object
        Dim texto As String = ""
        For Each teclas As Keys In New Keys() {Keys.Control Or Keys.G, Keys.Control Or Keys.K, Keys.Control Or Keys.Shift Or Keys.L, Keys.F5, Keys.Control Or Keys.Q}
            VSARuntime.DestruirInstanciaObjeto("UltimoAtalho")
            GestorComandos.GestorAtalhos.ExecutarAtalho(New KeyEventArgs(teclas))
            texto &= GestorComandos.GestorAtalhos.MontarCombinacaoTeclas(New KeyEventArgs(teclas)).ToString() & " -> " & VSARuntime.ObterInstanciaObjeto("UltimoAtalho") & "; "
        Next
        Return texto & GestorComandos.GestorAtalhos.ComandosAtalho.Count & " comandos com atalho"
    End Function
End Class
