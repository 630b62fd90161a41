/*
 * An exception for when no licence is available for the product; its Message always returns one
 * fixed Portuguese text.
 */
using System;

namespace MelreNia
{
    public class ExcessaoSemLicencasDisponiveis : Exception
    {
        #region Propriedades
        public override string Message
        {
            get
            {
                return "Não há licenças disponíves para este produto neste momento.";
            }
        }
        #endregion
    }
}
