using System;
using System.Collections.Generic;
using System.Linq;
using Symeza.Entities;
using Xunit;

namespace Tests.Entities
{
    public class PricingTests
    {
        static readonly DateTime Agora = DateTime.Now;

        static ProductPrice Preco(string pais, decimal preco, int diasDoInicio, bool aprovado = true, int? diasDoFim = null, Request pedido = null)
        {
            return new ProductPrice
            {
                Country = new Country { Abbreviature = pais },
                Price = preco,
                StartDate = Agora.AddDays(diasDoInicio),
                EndDate = diasDoFim.HasValue ? Agora.AddDays(diasDoFim.Value) : (DateTime?)null,
                IsApproved = aprovado,
                LastRequest = pedido
            };
        }

        static ProductPricing Precificacao(decimal preco, int parcelas, params SubscriptionLenght[] assinaturas)
        {
            return new ProductPricing
            {
                CurrentPrice = preco,
                CurrentPaymentTermID = 7,
                Subscriptions = assinaturas.ToList(),
                PaymentTerms = new List<PricingPaymentTerm> { new PricingPaymentTerm { TermId = 7, InstallmentsQuantity = parcelas, Price = preco } }
            };
        }

        static SubscriptionLenght Assinatura(int id, int meses, bool cobravel = true, decimal preco = 0)
            => new SubscriptionLenght { SubscriptionID = id, Lenght = meses, Chargeable = cobravel, Price = preco };

        [Fact]
        public void ProductPriceCollectionEscolhePrecoAtualPorPais()
        {
            var antigo = Preco("BR", 100, -700);
            var atual = Preco("BR", 120, -365);
            var americano = Preco("US", 50, -180);
            var precos = new ProductPriceCollection { antigo, atual, americano, Preco("BR", 90, -10, aprovado: false), Preco("BR", 80, -30, diasDoFim: -1) };

            Assert.Same(atual, precos.GetCurrent("BR"));
            Assert.Equal(new[] { atual, americano }, precos.GetCurrent());
            Assert.Same(antigo, precos.GetByDate(Agora.AddDays(-500), "BR"));
            Assert.Equal(80, precos.GetByDate(Agora, "BR").Price);
            Assert.Null(precos.GetByDate(Agora, "AR"));
        }

        [Fact]
        public void ProductPriceCollectionProximosIncluemPendentesNaoRecusados()
        {
            var pendente = Preco("BR", 130, 30, aprovado: false, pedido: new ProductPriceRequest());
            var aprovado = Preco("BR", 140, 60);
            var precos = new ProductPriceCollection
            {
                pendente, aprovado,
                Preco("BR", 150, 30, aprovado: false, pedido: new ProductPriceRequest { ApprovalDate = Agora }),
                Preco("BR", 160, 30, aprovado: false, pedido: new ProductPriceRequest { ApprovalUser = new User { UserID = 3 } }),
                Preco("BR", 170, 30, diasDoFim: 10),
                Preco("BR", 120, -30)
            };
            Assert.Equal(new[] { pendente, aprovado }, precos.GetNext());

            var reajuste = aprovado.ReadjustPrice(4, 10, Agora);
            Assert.Equal(154, reajuste.Price);
            Assert.Equal("BR", reajuste.Country.Abbreviature);
            Assert.False(reajuste.IsApproved);
        }

        [Fact]
        public void PricingCollectionEscolhePelaAssinatura()
        {
            var mensal = Precificacao(50, 1, Assinatura(1, 1));
            var anual = Precificacao(1200, 3, Assinatura(12, 12, preco: 1200), Assinatura(6, 6, cobravel: false));
            var colecao = new PricingCollection { anual, mensal };

            Assert.Same(mensal, colecao.GetPricing(1));
            Assert.Same(anual, colecao.GetPricing(6));
            Assert.Null(colecao.GetPricing(0));
            Assert.Same(mensal, new PricingCollection { mensal }.GetPricing(0));
            var semAssinaturas = new PricingCollection { new ProductPricing(), mensal };
            Assert.Same(mensal, semAssinaturas.GetPricing(1));
            Assert.Same(mensal, semAssinaturas.GetPricingOfMinSubscription());

            Assert.Same(mensal, colecao.GetPricingOfMinSubscription());
            mensal.Subscriptions[0].Chargeable = false;
            Assert.Same(anual, colecao.GetPricingOfMinSubscription());
            anual.Subscriptions[0].Chargeable = false;
            Assert.Same(anual, colecao.GetPricingOfMinSubscription());
        }

        [Fact]
        public void RetroatividadeCobraOsMesesVencidosNasCopias()
        {
            var vencimento = Agora.AddMonths(-3);
            var mensal = Precificacao(50, 1, Assinatura(1, 1));
            var anual = Precificacao(1200, 3, Assinatura(12, 12, preco: 1200));

            // O produto mensal dá a taxa de cada mês a todas as cópias.
            var copias = new PricingCollection { mensal, anual }.GetPricingCollectionRetroactivity(vencimento);
            Assert.Equal(new decimal[] { 200, 1350 }, copias.Select(p => p.CurrentPrice));
            Assert.Equal(new decimal[] { 200, 1350 }, copias.Select(p => p.PaymentTerms[0].Price));
            Assert.True(copias.All(p => p.AlreadyCalculatedRetroactivity));
            Assert.Equal(50, mensal.CurrentPrice);
            Assert.Equal(50, mensal.PaymentTerms[0].Price);

            // Sem produto mensal, a assinatura anual vale dez meses: 1200 / 10 por mês.
            var semMensal = new PricingCollection { anual }.GetPricingCollectionRetroactivity(vencimento);
            Assert.Equal(1560, semMensal[0].CurrentPrice);
            Assert.Equal(1200, new PricingCollection { anual }.GetPricingCollectionRetroactivity(Agora)[0].CurrentPrice);
            Assert.Throws<Exception>(() => new PricingCollection { Precificacao(10, 1) }.GetPricingCollectionRetroactivity(vencimento));
        }

        [Fact]
        public void RetroatividadeContaMesesEntreAnos()
        {
            var inicioDoMes = new DateTime(Agora.Year, Agora.Month, 1);
            Assert.Equal(0, Pricing.GetRetroactivityMonths(null));
            Assert.Equal(0, Pricing.GetRetroactivityMonths(inicioDoMes));
            Assert.Equal(1, Pricing.GetRetroactivityMonths(inicioDoMes.AddDays(-1)));
            Assert.Equal(14, Pricing.GetRetroactivityMonths(inicioDoMes.AddMonths(-14)));
            Assert.Equal(27, Pricing.GetRetroactivityMonths(inicioDoMes.AddMonths(-27)));
        }

        [Fact]
        public void ParcelasArredondamParaCimaComFreteEDesconto()
        {
            var precificacao = Precificacao(100, 3, Assinatura(1, 1));
            precificacao.PaymentTerms.Add(new PricingPaymentTerm { TermId = 8, InstallmentsQuantity = 1, Price = 100 });
            precificacao.SalesmanDiscountMargin = 10;

            precificacao.AddFreight(0.01m);
            Assert.Equal(100.01m, precificacao.CurrentPrice);
            Assert.Equal(new[] { 100.02m, 100.01m }, precificacao.PaymentTerms.Select(t => t.Price));

            precificacao.CalculateSalesmanDiscount(20, 8);
            Assert.Equal(0, precificacao.SalesmanDiscount);
            precificacao.CalculateSalesmanDiscount(10, 8);
            Assert.Equal(10.00m, precificacao.SalesmanDiscountTotal);
            Assert.Equal(90.01m, precificacao.CurrentPrice);
            Assert.Equal(new[] { 90.03m, 90.01m }, precificacao.PaymentTerms.Select(t => t.Price));
        }

        [Fact]
        public void PaymentTermCostEscolheCustosAtuaisEProximos()
        {
            PaymentTermCost Custo(int diasDoInicio, bool aprovado = true, int? diasDoFim = null, Request pedido = null) => new PaymentTermCost
            {
                StartDate = Agora.AddDays(diasDoInicio),
                EndDate = diasDoFim.HasValue ? Agora.AddDays(diasDoFim.Value) : (DateTime?)null,
                IsApproved = aprovado,
                LastRequest = pedido
            };
            var atual = Custo(-10);
            var ateAmanha = Custo(-10, diasDoFim: 1);
            var pendente = Custo(10, aprovado: false, pedido: new PaymentTermCostRequest());
            var futuro = Custo(20, diasDoFim: 40);
            var custos = new PaymentTermCostCollection
            {
                atual, ateAmanha, pendente, futuro,
                Custo(-20, diasDoFim: -1), Custo(-5, aprovado: false, pedido: new PaymentTermCostRequest()),
                Custo(10, aprovado: false, pedido: new PaymentTermCostRequest { ApprovalDate = Agora }), Custo(20, diasDoFim: 5)
            };

            Assert.Equal(new[] { atual, ateAmanha }, custos.GetCurrent());
            Assert.Equal(new[] { pendente, futuro }, custos.GetNext());
        }
    }
}
