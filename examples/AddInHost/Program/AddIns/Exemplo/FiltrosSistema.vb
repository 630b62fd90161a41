Imports SymeZa.AddIns.Filtros

Class Script
    Function Executar() As Object
        GestorFiltros.GetGestorFiltros().MostrarFiltrosSistema()
        Return "janela da senha fechada"
    End Function
End Class
