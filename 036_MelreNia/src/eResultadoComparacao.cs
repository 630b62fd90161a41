namespace MelreNia
{
    /// <summary>
    /// Onde um arquivo da lista já está com o MD5 esperado: na instalação, no temporário da
    /// atualização ou em nenhum dos dois.
    /// </summary>
    public enum eResultadoComparacao
    {
        NaoExiste,
        ExisteNoDestino,
        ExisteNoTemporario
    }
}
