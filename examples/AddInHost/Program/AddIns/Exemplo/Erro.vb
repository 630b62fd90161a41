Imports SymeZa.Utilitarios

Class Script
    Function Executar() As Object
        ServicoCapturarErros.GetServico().IniciarCaptura()
        Call New DialogoErro("Abrir o catálogo", "Lendo o índice", "Catálogo: Cozinhas", New System.IO.FileNotFoundException("indice.xml")).Show()
        Dim erros As DialogoErroCollection = ServicoCapturarErros.GetServico().FinalizarCaptura()
        Return erros.Count & " erro capturado: " & erros(0).InformacaoErro.Acao
    End Function
End Class
