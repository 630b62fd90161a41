using System.Runtime.Serialization;

namespace Symeza.Entities
{
    /// <summary>
    /// Adds nothing to ZentatoLicense.
    /// </summary>
    [DataContract]
    public class Zentato4License : ZentatoLicense
    {
        #region Constructors

        public Zentato4License() : base() {}

        #endregion

    }
}
