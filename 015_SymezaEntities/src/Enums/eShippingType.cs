namespace Symeza.Entities.Enums
{
    /// <summary>
    /// Values run 1 to 12 without gaps, so zero matches no shipping option. Give a new option the
    /// next number, 13, so that existing codes stay the same.
    /// </summary>
    public enum eShippingType
    {
        /// <summary>
        /// Encomenda expressa.
        /// </summary>
        Sedex = 1,
        /// <summary>
        /// Encomenda.
        /// </summary>
        Pac = 2,
        /// <summary>
        /// Encomenda internacional.
        /// </summary>
        International = 3,
        /// <summary>
        /// Carta simples.
        /// </summary>
        CommonLetter = 4,
        /// <summary>
        /// Carta registrada.
        /// </summary>
        RegisteredLetter = 5,
        /// <summary>
        /// Correios Sedex 10.
        /// </summary>
        Sedex10 = 6,
        /// <summary>
        /// Correios Sedex com a cobrança do serviço no recebedor.
        /// </summary>
        SedexWithBilling = 7,
        /// <summary>
        /// Transportadora.
        /// </summary>
        Carrier = 8,
        /// <summary>
        /// Retira no terminal rodoviário.
        /// </summary>
        BusStation = 9,
        /// <summary>
        /// Envio via moto boy.
        /// </summary>
        MotoBoy = 10,
        /// <summary>
        /// Envio entregue em mãos.
        /// </summary>
        DeliveredByHand = 11,
        /// <summary>
        /// Correios E-Sedex
        /// </summary>
        ESedex = 12
    }
}
