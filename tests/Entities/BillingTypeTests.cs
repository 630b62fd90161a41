using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Symeza.Entities;
using Symeza.Entities.Enums;
using Xunit;

namespace Tests.Entities
{
    public class BillingTypeTests
    {
        static List<PaymentType> Pagamentos(params (int id, string caixa)[] tipos)
        {
            var lista = new List<PaymentType>();
            foreach (var (id, caixa) in tipos)
                lista.Add(new PaymentType { Id = id, CashAccount = caixa });
            return lista;
        }

        static ProductOrderItem Licenca() => new ProductOrderItem
        {
            Components = new List<ProductOrderItemComponent> { new ProductOrderItemComponent { GroupID = "020" } }
        };

        static ProductOrderItem Contrato() => new ProductOrderItem { ProductGroupId = 2 };
        static ProductOrderItem Servico() => new ProductOrderItem { ProductClassificationId = 2 };

        [Fact]
        public void CreateDaOFaturamentoDeCadaObjetivoDoPedido()
        {
            var itens = new List<ProductOrderItem> { Contrato() };

            var emprestimo = BillingType.Create(null, itens, false, 1, 1, eOrderObjective.Lending, "BR");
            Assert.IsType<ContractInclusionBilling>(emprestimo);
            Assert.Equal(eBranch.CampoBom, emprestimo.BillingBranch);
            Assert.Equal("2.1.09", emprestimo.MovementType);
            Assert.IsType<ContractInclusionBilling>(BillingType.Create(null, itens, false, 1, 1, eOrderObjective.InternalUse, "BR"));
            var doacao = BillingType.Create(null, itens, false, 1, 1, eOrderObjective.Donation, "BR");
            Assert.IsType<DonationBilling>(doacao);
            Assert.Equal("2.1.03", doacao.MovementType);
            Assert.Equal(eCashAccount.Negotiation, doacao.CashAccount);
            Assert.Null(BillingType.Create(null, itens, false, 1, 1, eOrderObjective.PreSale, "BR"));

            var venda = BillingType.Create(Pagamentos((1, "BancoItau")), new List<ProductOrderItem> { Licenca() }, false, 1, 1, eOrderObjective.Sale, "BR");
            var preFaturamento = Assert.IsType<LicensePreBilling>(venda);
            Assert.Equal(eBranch.CaxiasDoSul, preFaturamento.BillingBranch);
            Assert.Equal(eCashAccount.BancoItau, preFaturamento.CashAccount);
        }

        [Fact]
        public void CreateEscolheFilialEFaturamentoDaVenda()
        {
            var contratos = new List<ProductOrderItem> { Contrato(), Contrato() };
            var servico = Assert.IsType<ServicePreBilling>(BillingType.Create(Pagamentos((1, "BancoDoBrasil")), contratos, false, 1, 1, eOrderObjective.Sale, "BR"));
            Assert.Equal(eBranch.CampoBom, servico.BillingBranch);
            Assert.Equal(eCashAccount.BancoDoBrasil, servico.CashAccount);

            // Fora do Brasil, sem meio de pagamento nacional, o faturamento é internacional.
            Assert.IsType<InternationalBilling>(BillingType.Create(Pagamentos((1, "BancoItau")), contratos, false, 1, 1, eOrderObjective.Sale, "us"));
            Assert.IsType<ServicePreBilling>(BillingType.Create(Pagamentos((1, "BancoItau"), (18, "BancoItau")), contratos, false, 1, 1, eOrderObjective.Sale, "US"));

            // Nota fiscal exigida, caixa de negociação ou empresa 3: pós-faturamento.
            Assert.IsType<PostBilling>(BillingType.Create(Pagamentos((1, "BancoItau")), contratos, true, 1, 1, eOrderObjective.Sale, "BR"));
            Assert.IsType<PostBilling>(BillingType.Create(Pagamentos((1, "BancoItau"), (2, "Negotiation")), contratos, false, 1, 1, eOrderObjective.Sale, "BR"));
            Assert.IsType<PostBilling>(BillingType.Create(Pagamentos((1, "BancoItau")), contratos, false, 1, 3, eOrderObjective.Sale, "BR"));

            // Serviços tomam a filial do vendedor; fora de Caxias e Campo Bom não há pré-faturamento.
            var servicos = new List<ProductOrderItem> { Servico() };
            var posFaturamento = Assert.IsType<PostBilling>(BillingType.Create(Pagamentos((1, "BancoItau")), servicos, false, 5, 1, eOrderObjective.Sale, "BR"));
            Assert.Equal(eBranch.BeloHorizonte, posFaturamento.BillingBranch);
            Assert.Equal(eBranch.CaxiasDoSul, BillingType.Create(Pagamentos((1, "BancoItau")), servicos, false, 9, 1, eOrderObjective.Sale, "BR").BillingBranch);
            Assert.Equal(eBranch.CaxiasDoSul, BillingType.Create(Pagamentos((1, "BancoItau")), new List<ProductOrderItem> { Servico(), Licenca() }, false, 1, 1, eOrderObjective.Sale, "BR").BillingBranch);
        }

        [Fact]
        public void CreateRecusaPagamentosOuItensAusentesNaVenda()
        {
            var itens = new List<ProductOrderItem> { Contrato() };
            Assert.Throws<ArgumentNullException>(() => BillingType.Create(null, itens, false, 1, 1, eOrderObjective.Sale, "BR"));
            Assert.Throws<ArgumentException>(() => BillingType.Create(new List<PaymentType>(), itens, false, 1, 1, eOrderObjective.Sale, "BR"));
            Assert.Throws<ArgumentException>(() => BillingType.Create(Pagamentos((1, "BancoItau")), new List<ProductOrderItem>(), false, 1, 1, eOrderObjective.Sale, "BR"));
            Assert.Throws<ArgumentException>(() => BillingType.Create(Pagamentos((1, "Desconhecida")), itens, false, 1, 1, eOrderObjective.Sale, "BR"));
        }

        [Fact]
        public void MeioDePagamentoPassaPeloContrato()
        {
            var serializador = new DataContractSerializer(typeof(ePaymentType));
            var memoria = new MemoryStream();
            serializador.WriteObject(memoria, ePaymentType.PayPal);
            memoria.Position = 0;
            Assert.Equal(ePaymentType.PayPal, (ePaymentType) serializador.ReadObject(memoria));
        }
    }
}
