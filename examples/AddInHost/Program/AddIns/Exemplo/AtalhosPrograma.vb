Class Script
    Function Executar() As Object
        GestorComandos.GestorAtalhos.ConfigurarTeclasAtalhoPrograma()
        Return GestorComandos.GestorAtalhos.ComandosAtalho.Count & " comandos com atalho"
    End Function
End Class
