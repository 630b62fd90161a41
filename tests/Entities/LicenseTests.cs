using System;
using Symeza.Entities;
using Symeza.Entities.Enums;
using Xunit;

namespace Tests.Entities
{
    public class LicenseTests
    {
        static LicenseSituation Situacao(eLicenseStatus status, bool cancelado = false, int diasAteOFim = 30,
            bool catsOpcional = false, bool suspensaPagamento = false, bool suspensaFabrica = false)
        {
            return new License
            {
                LicenseStatus = status,
                SuspendedPayment = suspensaPagamento,
                SuspendedFactory = suspensaFabrica,
                LastContract = new Contract
                {
                    Cancelled = cancelado,
                    OptionalCATS = catsOpcional,
                    EndDate = DateTime.Now.Date.AddDays(diasAteOFim)
                }
            }.Situation;
        }

        [Fact]
        public void SituacaoDeLicencaEContratoAtivos()
        {
            var situacao = Situacao(eLicenseStatus.Active);
            Assert.Equal(eLicenseSituation.Active, situacao.Situation);
            Assert.Equal(eLicenseDetail.ActiveLicense, situacao.Detail);
            Assert.Equal("ActiveLicense", situacao.DetailKey);
        }

        [Theory]
        [InlineData(eLicenseStatus.FreeForTransference, false, 30, false, eLicenseSituation.FreeForActivate, eLicenseDetail.FreeForActivateInAnyComputer)]
        [InlineData(eLicenseStatus.WaitingActivation, true, 30, false, eLicenseSituation.Inactive, eLicenseDetail.LicensePendingAndContractCancelled)]
        [InlineData(eLicenseStatus.Inactive, false, 30, false, eLicenseSituation.Inactive, eLicenseDetail.PendingIsNecessaryContactZentato)]
        [InlineData(eLicenseStatus.Inactive, true, 30, false, eLicenseSituation.Inactive, eLicenseDetail.LicensePendingAndContractCancelled)]
        [InlineData(eLicenseStatus.Active, false, -1, true, eLicenseSituation.RequiresAttention, eLicenseDetail.ActiveLicenseAndSubscriptionExpired)]
        [InlineData(eLicenseStatus.Active, false, -1, false, eLicenseSituation.Inactive, eLicenseDetail.SubscriptionPendingRenewalRequired)]
        [InlineData(eLicenseStatus.FreeForTransference, true, -1, false, eLicenseSituation.Inactive, eLicenseDetail.CancelledSubscription)]
        [InlineData(eLicenseStatus.WaitingActivation, false, -1, false, eLicenseSituation.FreeForActivate, eLicenseDetail.FreeForActivateInAnyComputer)]
        [InlineData(eLicenseStatus.WaintingPaymentVersion4i, false, 30, false, eLicenseSituation.Undefined, eLicenseDetail.Undefined)]
        public void SituacaoSegueStatusEContrato(eLicenseStatus status, bool cancelado, int diasAteOFim, bool catsOpcional,
            eLicenseSituation esperada, eLicenseDetail detalhe)
        {
            var situacao = Situacao(status, cancelado, diasAteOFim, catsOpcional);
            Assert.Equal(esperada, situacao.Situation);
            Assert.Equal(detalhe, situacao.Detail);
        }

        [Fact]
        public void SuspensoesMudamODetalheEAFabricaPrevalece()
        {
            var pagamento = Situacao(eLicenseStatus.Active, suspensaPagamento: true);
            Assert.Equal(eLicenseSituation.Active, pagamento.Situation);
            Assert.Equal(eLicenseDetail.SuspendedPayment, pagamento.Detail);

            var fabrica = Situacao(eLicenseStatus.Active, suspensaPagamento: true, suspensaFabrica: true);
            Assert.Equal(eLicenseSituation.Inactive, fabrica.Situation);
            Assert.Equal(eLicenseDetail.SuspendedByFactory, fabrica.Detail);
            Assert.Equal(eLicenseDetail.CancelledSubscription, Situacao(eLicenseStatus.Active, cancelado: true, suspensaFabrica: true).Detail);
        }
    }
}
