Imports SymeZa.AddIns.Filtros

Class Script
    Function Executar() As Object
        Dim filtros As GestorFiltros = GestorFiltros.GetGestorFiltros()
        filtros.SetarEstadoFiltro("exemplo.filtro", Not filtros.VerificarFiltro("exemplo.filtro"))
        Return filtros.VerificarFiltro("exemplo.filtro")
    End Function
End Class
