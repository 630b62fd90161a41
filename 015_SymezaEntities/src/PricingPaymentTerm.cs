using Symeza.Entities.Enums;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    /// <summary>
    /// Price of one payment term, with the term's type, instalment and cost data.
    /// </summary>
    [DataContract]
    public class PricingPaymentTerm
    {
        public PricingPaymentTerm()
        {
        }

        public PricingPaymentTerm(PaymentTerm paymentTerm, Price price)
        {
            this.TermId = paymentTerm.PaymentTermID;
            this.TermDescription = paymentTerm.Description;
            this.TypeId = paymentTerm.PaymentType.Id;
            this.TypeDescription = paymentTerm.PaymentType.Description;
            this.InternalGroup = paymentTerm.PaymentType.InternalGroup;
            this.Group = paymentTerm.PaymentType.Group;
            this.HasInstallments = paymentTerm.PaymentType.HasParcel;
            // Interest is assumed whenever the term has any cost entries.
            this.HasInterest = paymentTerm.Costs != null && paymentTerm.Costs.Count > 0;
            this.InstallmentsQuantity = paymentTerm.Installment.InstallmentsQuantity;
            this.InstallmentMinValue = paymentTerm.PaymentType.ParcelMinimumValue;
            this.Prices = price;
            // SellingPrice is rounded to cents; the unrounded value stays in Prices.
            this.Price = decimal.Round(price.SellingPrice, 2, MidpointRounding.AwayFromZero);
            this.Costs = paymentTerm.Costs;
            this.ControlKey = paymentTerm.PaymentType.ControlKey;
            this.PaymentBehavior = paymentTerm.PaymentType.PaymentBehavior;
        }

        /// <summary>
        /// Id do meio de pagamento.
        /// </summary>
        [DataMember]
        public int TermId { get; set; }

        /// <summary>
        /// Descrição do meio de pagamento.
        /// </summary>
        [DataMember]
        public string TermDescription { get; set; }

        /// <summary>
        /// Id do tipo de pagamento.
        /// </summary>
        [DataMember]
        public int TypeId { get; set; }

        /// <summary>
        /// Descrição of tipo de pagamento.
        /// </summary>
        [DataMember]
        public string TypeDescription { get; set; }

        /// <summary>
        /// Grupo ao qual pertence o meio de pagamento.
        /// </summary>
        [DataMember]
        public string Group { get; set; }

        /// <summary>
        /// Grupo interno ao qual pertence o meio de pagamento.
        /// </summary>
        [DataMember]
        public string InternalGroup { get; set; }

        /// <summary>
        /// Diz se o meio de pagamento tem parcelamento.
        /// </summary>
        [DataMember]
        public bool HasInstallments { get; set; }

        /// <summary>
        /// Diz se o meio de pagamento tem juros.
        /// </summary>
        [DataMember]
        public bool HasInterest { get; set; }

        /// <summary>
        /// Quantidade de parcelas que pode ser parcelado.
        /// </summary>
        [DataMember]
        public int InstallmentsQuantity { get; set; }

        /// <summary>
        /// Valor mínimo para aplicar o parcelamento.
        /// </summary>
        [DataMember]
        public decimal InstallmentMinValue { get; set; }

        /// <summary>
        /// Preço desse meio de pagamento.
        /// </summary>
        [DataMember]
        public decimal Price { get; set; }

        /// <summary>
        /// Chave de controle do meio de pagamento.
        /// </summary>
        [DataMember]
        public string ControlKey { get; set; }

        /// <summary>
        /// Custos aplicados na forma de pagamento
        /// </summary>
        public PaymentTermCostCollection Costs { get; set; }

        /// <summary>
        /// Preços do meio de pagamento
        /// </summary>
        public Price Prices { get; set; }

        /// <summary>
        /// Costs and Prices have no DataMember, so they do not survive serialization.
        /// </summary>
        [DataMember]
        public ePaymentBehavior PaymentBehavior { get; set; }
    }
}
