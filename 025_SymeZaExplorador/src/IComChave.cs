namespace SymeZa.Explorador
{
    /// <summary>
    /// O que tem a chave (o ID) de uma entidade do explorador; o contexto de uma fórmula o entrega
    /// como serviço, para $GROUP$ e $ROOTGROUP$.
    /// </summary>
    public interface IComChave
    {
        string Chave { get; }
    }
}
