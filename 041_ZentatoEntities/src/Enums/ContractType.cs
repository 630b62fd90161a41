namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Contract types, keyed by their ContractTypeId; the values come from the ContractTypes table.
    /// </summary>
    public enum ContractType
    {
    }
}
