Imports System
Imports SymeZa.Explorador
Imports SymeZa.Navegador.Backend

Class Script
    Function Executar() As Object
        Dim item As ItemExplorador = ExploradorCtrl.GetExploradorCtrl().GetItem(VSARuntime.ObterInstanciaObjeto("Selecao"))
        VSARuntime.SetarObjetoComInstancia("ItemNavegadorExplorador", item)
        If TypeOf item Is GrupoExp Then TabGrupoSelecionada.TabGrupoAtiva = item
        Return If(item Is Nothing, "nada", item.Id & " (" & item.Nome & ")")
    End Function
End Class
