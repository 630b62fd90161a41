/*
 * Models one license record and derives its display state from it. Scalar properties map to named
 * columns, while LastContract and Product are nested objects mapped through column prefixes. The
 * Situation getter reads LicenseStatus, SuspendedPayment, SuspendedFactory and several
 * LastContract fields and folds them into a LicenseSituation, and IsPostponed tests
 * EndDatePostponed against the current time. The KnownType list lets the data-contract serializer
 * carry the listed subclasses wherever a License is declared.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;
using System.Runtime.Serialization;
using System;

namespace Symeza.Entities
{
    [DataContract]
    [KnownType(typeof(LicenseWithRecord))]
    [KnownType(typeof(PluginLicense))]
    [KnownType(typeof(ZentatoLicense))]
    public class License
    {
        /// <summary>
        /// Backing field for LicenseStatus; a new License reports Inactive until LicenseStatus is
        /// set.
        /// </summary>
        eLicenseStatus m_licenseStatus = eLicenseStatus.Inactive;

        [DataMember]
        [DataBaseColumnMap("IdLote")]
        public Int32 IDLote { get; set; }

        [DataMember]
        [DataBaseColumnMap("CompanyID")]
        public Int32 CompanyID { get; set; }

        [DataMember]
        [DataBaseColumnMap("contractID")]
        public int ContractID { get; set; }

        [DataMember]
        [DataBaseColumnMap("contractItemID")]
        public Int32 ContractItemID { get; set; }

        /// <summary>
        /// Mapped as a nested object through the contract column prefix; Situation dereferences it
        /// on every read, so it must be non-null before Situation is used.
        /// </summary>
        [DataMember]
        [DataBaseColumnMapPrefix("contract")]
        public Contract LastContract { get; set; }

        [DataMember]
        [DataBaseColumnMap("ActivationCode")]
        public string ActivationCode { get; set; }

        [DataMember]
        [DataBaseColumnMap("SerialNumber")]
        public string SerialNumber { get; set; }

        [DataMember]
        [DataBaseColumnMap("ComputerName")]
        public String ComputerName { get; set; }

        [DataMember]
        [DataBaseColumnMap("ComputerDescription")]
        public string ComputerDescription { get; set; }

        [DataMember]
        [DataBaseColumnMap("ProductCode")]
        public String ProductCode { get; set; }


        /// <summary>
        /// Carries two column names, LastActivation and Activation, in the same way Version does in
        /// ZentatoLicense.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("LastActivation")]
        [DataBaseColumnMap("Activation")]
        public DateTime LastActivation { get; set; }

        [DataMember]
        [DataBaseColumnMap("LastReactivation")]
        public DateTime LastReactivation { get; set; }

        [DataMember]
        [DataBaseColumnMap("LastUpdate")]
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Unlike its neighbours this has no column map, while NextVerification reads the
        /// VerificationDate column.
        /// </summary>
        [DataMember]
        public DateTime LastVerification { get; set; }

        [DataMember]
        [DataBaseColumnMap("VerificationDate")]
        public DateTime NextVerification { get; set; }

        /// <summary>
        /// Mapped as a nested object through the product column prefix.
        /// </summary>
        [DataMember]
        [DataBaseColumnMapPrefix("product")]
        [DataBaseColumnMap]
        public Product Product { get; set; }


        [DataMember]
        [DataBaseColumnMap("LicenseStatus")]
        public eLicenseStatus LicenseStatus
        {
            get
            {
                return m_licenseStatus;
            }
            set
            {
                m_licenseStatus = value;
            }
        }

        [DataMember]
        [DataBaseColumnMap("SuspendedFactory")]
        public Boolean SuspendedFactory { get; set; }

        [DataMember]
        [DataBaseColumnMap("SuspensionReason")]
        public String SuspensionReason { get; set; }

        [DataMember]
        [DataBaseColumnMap("RequestedRelease")]
        public Boolean RequestedRelease { get; set; }


        [DataMember]
        [DataBaseColumnMap("FactorySerialNumber")]
        public Boolean FactorySerialNumber { get; set; }

        [DataMember]
        [DataBaseColumnMap("EndDatePostponed")]
        public DateTime? EndDatePostponed { get; set; }

        [DataMember]
        [DataBaseColumnMap("terminateReason")]
        public string TerminateReason { get; set; }


        /// <summary>
        /// Returns the situation according to the properties
        /// </summary>
        public LicenseSituation Situation
        {
            get
            {

                // Both values stay Undefined if none of the blocks below assigns them.
                eLicenseSituation situation = eLicenseSituation.Undefined;
                eLicenseDetail detail = eLicenseDetail.Undefined;

                // The blocks run in order and each later match overwrites earlier results, so the
                // expiry, payment and factory checks at the end take precedence over these
                // status-based ones.
                if ((this.LicenseStatus == eLicenseStatus.Active) && (this.LastContract.ContractStatus == eContractStatus.Active))
                {
                    situation = eLicenseSituation.Active;
                    detail = eLicenseDetail.ActiveLicense;
                }

                // Pending-style statuses: a cancelled contract makes the license Inactive,
                // otherwise it is free to activate.
                if ((this.LicenseStatus == eLicenseStatus.FreeForTransference) || (this.LicenseStatus == eLicenseStatus.WaitingActivation) || (this.LicenseStatus == eLicenseStatus.TransferibleWithoutCreatingContract))
                {
                    if (this.LastContract.Cancelled)
                    {
                        situation = eLicenseSituation.Inactive;
                        detail = eLicenseDetail.LicensePendingAndContractCancelled;
                    }
                    else
                    {
                        situation = eLicenseSituation.FreeForActivate;
                        detail = eLicenseDetail.FreeForActivateInAnyComputer;
                    }
                }

                if (this.LicenseStatus == eLicenseStatus.Inactive)
                {
                    if (this.LastContract.Cancelled)
                    {
                        situation = eLicenseSituation.Inactive;
                        detail = eLicenseDetail.LicensePendingAndContractCancelled;
                    }
                    else
                    {
                        situation = eLicenseSituation.Inactive;
                        detail = eLicenseDetail.PendingIsNecessaryContactZentato;
                    }
                }

                // Expiry is checked against the start of today, so a contract ending today still
                // counts as current. Example: an Active license whose contract ended yesterday,
                // not cancelled, with OptionalCATS set goes from Active/ActiveLicense to
                // RequiresAttention/ActiveLicenseAndSubscriptionExpired.
                if ((this.LastContract.EndDate < DateTime.Now.Date) || (this.LastContract.ContractStatus == eContractStatus.Inactive))
                {
                    // Only Active and FreeForTransference licenses are reclassified by expiry;
                    // WaitingActivation and Inactive licenses keep the result set above.
                    if ((this.LicenseStatus == eLicenseStatus.Active) || (this.LicenseStatus == eLicenseStatus.FreeForTransference))
                    {
                        if (this.LastContract.Cancelled)
                        {
                            situation = eLicenseSituation.Inactive;
                            detail = eLicenseDetail.CancelledSubscription;
                        }
                        else if (this.LastContract.OptionalCATS)
                        {
                            situation = eLicenseSituation.RequiresAttention;
                            detail = eLicenseDetail.ActiveLicenseAndSubscriptionExpired;
                        }
                        else
                        {
                            situation = eLicenseSituation.Inactive;
                            detail = eLicenseDetail.SubscriptionPendingRenewalRequired;
                        }
                    }
                }

                // Changes only the detail and keeps whatever situation was reached, so an Active
                // license with a payment suspension yields Active/SuspendedPayment; a factory
                // suspension below still overrides it.
                if (this.SuspendedPayment)
                    detail = eLicenseDetail.SuspendedPayment;

                // Factory suspension overrides everything before it and always makes the situation
                // Inactive, with the detail chosen by whether the contract was cancelled.
                if (this.SuspendedFactory)
                {
                    if (this.LastContract.Cancelled)
                    {
                        situation = eLicenseSituation.Inactive;
                        detail = eLicenseDetail.CancelledSubscription;
                    }
                    else
                    {
                        situation = eLicenseSituation.Inactive;
                        detail = eLicenseDetail.SuspendedByFactory;
                    }
                }

                return new LicenseSituation(situation, detail);
            }
        }

        /// <summary>
        /// True only when EndDatePostponed is set and not earlier than the current moment, time of
        /// day included; a postponement to this morning reads false by this afternoon.
        /// </summary>
        public bool IsPostponed
        {
            get
            {

                if (this.EndDatePostponed == null || this.EndDatePostponed.Value < DateTime.Now)
                {
                    return false;
                }

                return true;
            }
        }

         /// <summary>
         /// Read by Situation, where it replaces the detail but not the situation.
         /// </summary>
         [DataMember]
        [DataBaseColumnMap("SuspendedPayment")]
        public Boolean SuspendedPayment { get; set; }

        [DataMember]
        [DataBaseColumnMap("SuspendedPaymentReason")]
        public String SuspendedPaymentReason { get; set; }


        [DataMember] 
        [DataBaseColumnMap("SuspendedPaymentDate")]
        public DateTime SuspendedPaymentDate { get; set; }

        [DataMember]
        [DataBaseColumnMap("CreditCardID")]
        public Guid CreditCardID { get; set; }

        [DataMember]
        [DataBaseColumnMap("ContractTypeID")]
        public int ContractTypeID { get; set; }

        [DataMember]
        [DataBaseColumnMap("UserAccountId")]
        public Int32 UserAccountId { get; set; }
    }
}
