#region Using Directives


#endregion Using Directives

namespace Symeza.Entities.Enums
{
    /// <summary>
    /// Implicit values are All 0, Waiting 1, Approved 2 and Denied 3; an unset field reads as All.
    /// </summary>
    public enum eApprovalStatus
    {
        /// <summary>
        /// Busca todas as aprovações
        /// </summary>
        All,

        /// <summary>
        /// Aguardando aprovação
        /// </summary>
        Waiting,

        /// <summary>
        /// Aprovado
        /// </summary>
        Approved,

        /// <summary>
        /// Reprovado
        /// </summary>
        Denied
    }
}
