Class Script
    Function Executar() As Object
        VSARuntime.DestruirInstanciaObjeto("UltimoGatilho")
        GestorComandos.SuspendGatilhos()
        GestorComandos.DispararGatilho("Exemplo")
        Dim suspenso As Object = VSARuntime.ObterInstanciaObjeto("UltimoGatilho")
        GestorComandos.ResumeGatilhos()
        Return "suspenso: " & (suspenso Is Nothing) & ", retomado: " & VSARuntime.ObterInstanciaObjeto("UltimoGatilho") & GestorComandos.ListarGatilhosComMacros()
    End Function
End Class
