Imports SymeZa.AddIns.Filtros

Class Script
    Function Executar() As Object
        Dim filtros As GestorFiltros = GestorFiltros.GetGestorFiltros()
        filtros.VerificarFiltro("exemplo.desenho")
        If filtros.ObterDistribuicoes("exemplo.desenho") = Distribuicoes.Nenhuma Then
            filtros.SetarDistribuicoes("exemplo.desenho", Distribuicoes.Plus Or Distribuicoes.Studio)
        End If
        filtros.MostrarFiltrosDistribuicao()
        Return "exemplo.desenho: " & filtros.ObterDistribuicoes("exemplo.desenho").ToString() & ", ligado: " & filtros.VerificarFiltro("exemplo.desenho")
    End Function
End Class
