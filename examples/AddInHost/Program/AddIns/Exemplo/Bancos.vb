Imports SymeZa.Repositorio

Class Script
    Function Executar() As Object
        Dim bancos As Repositorio = Repositorio.GetRepositorio()
        bancos.SetarValor(eLocalizacaoRegistro.Local, "Exemplo", "cor", "azul")
        bancos.SetarValor(eLocalizacaoRegistro.Local, "Exemplo", "largura", 60)
        bancos.RemoverValor(eLocalizacaoRegistro.Local, "Exemplo", "largura")
        bancos.OcultarBanco(eLocalizacaoRegistro.Local, "Exemplo")
        Dim texto As String = "cor = " & bancos.ObterValor(eLocalizacaoRegistro.Local, "Exemplo", "COR") & ", registros: " & bancos.ObterListaRegistros(eLocalizacaoRegistro.Local, "Exemplo").Count
        bancos.DestruirBanco(eLocalizacaoRegistro.Local, "Exemplo")
        Return texto & ", existe depois de destruído: " & bancos.ExisteBanco(eLocalizacaoRegistro.Local, "Exemplo")
    End Function
End Class
