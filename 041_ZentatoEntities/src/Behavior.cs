namespace Zentato.Entities
{
    /// <summary>
    /// Links a user, an account, a system and a profile.
    /// </summary>
    public class Behavior
    {
        /// <summary>
        /// Chave primária da tabela.
        /// </summary>
        public int BehaviorId { get; set; }

        /// <summary>
        /// Identificador do usuário.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Chave primária da tabela Account.
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Chave primária da tabela System_Behavior.
        /// </summary>
        public int SystemId { get; set; }

        /// <summary>
        /// Chave primária da tabela Profile.
        /// </summary>
        public int ProfileId { get; set; }

        /// <summary>
        /// Entidade de Account.
        /// </summary>
        public virtual Account Account { get; set; }

        /// <summary>
        /// Entidade de Profile.
        /// </summary>
        public virtual Profile Profile { get; set; }

        /// <summary>
        /// Entidade de System_Behavior.
        /// </summary>
        public virtual SystemBehavior System { get; set; }
    }
}
