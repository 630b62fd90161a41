Class Script
    Function Executar() As Object
        Return PastaInexistente & "/x"
    End Function
End Class
