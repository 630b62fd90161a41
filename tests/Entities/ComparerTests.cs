using System;
using System.Collections.Generic;
using System.Linq;
using Symeza.Entities;
using Symeza.Entities.Comparers;
using Xunit;

namespace Tests.Entities
{
    public class ComparerTests
    {
        static CommercialRuleSalesInfo Venda(int? vendedor, int? grupo) => new CommercialRuleSalesInfo
        {
            Salesman = vendedor.HasValue ? new Salesman { SalesmanID = vendedor.Value } : null,
            SalesGroup = grupo.HasValue ? new SalesGroup { SalesGroupID = grupo.Value } : null
        };

        [Fact]
        public void ComparadoresAgrupamPeloIdentificador()
        {
            var clientes = new[] { new Account { AccountID = 1, TradingName = "A" }, new Account { AccountID = 2 }, new Account { AccountID = 1, TradingName = "B" } };
            Assert.Equal(new[] { 1, 2 }, clientes.Distinct(new CustomerComparer()).Select(c => c.AccountID));

            var produtos = new[] { new ProductNegotiation { Id = 5 }, new ProductNegotiation { Id = 5, IsContract = true }, new ProductNegotiation { Id = 6 } };
            Assert.Equal(2, produtos.Distinct(new ProductComparer()).Count());

            var regras = new[] { new RuleCustomer { AccountID = 3 }, new RuleCustomer { AccountID = 3, Name = "C" } };
            Assert.Single(regras.Distinct(new RuleCustomerComparer()));
            Assert.Single(new[] { new RuleProduct { Id = 4 }, new RuleProduct { Id = 4, Description = "D" } }.Distinct(new RuleProductComparer()));
        }

        [Fact]
        public void VendasSaoIguaisQuandoVendedorEGrupoCoincidem()
        {
            var comparador = new CommercialRuleSalesInfoComparer();
            Assert.True(comparador.Equals(Venda(1, 2), Venda(1, 2)));
            Assert.True(comparador.Equals(Venda(1, null), Venda(1, null)));
            Assert.True(comparador.Equals(Venda(null, 2), Venda(null, 2)));
            Assert.True(comparador.Equals(Venda(null, null), Venda(null, null)));
            Assert.False(comparador.Equals(Venda(1, 2), Venda(1, 3)));
            Assert.False(comparador.Equals(Venda(1, 2), Venda(1, null)));
            Assert.False(comparador.Equals(Venda(null, 2), Venda(1, 2)));
            Assert.False(comparador.Equals(Venda(1, 2), null));
        }

        [Fact]
        public void RegrasComerciaisComparamProdutosVendasEClientesEmOrdem()
        {
            ProductCommercialRule Regra(params int[] produtos) => new ProductCommercialRule
            {
                Cost = new Cost { CostValue = 5, IsPercentage = true },
                ItemsQuantityActive = new CommercialRuleValue(">", 1),
                Products = produtos.Select(p => new RuleProduct { Id = p }).ToList(),
                SalesInfo = new List<CommercialRuleSalesInfo> { Venda(1, 2) },
                Customers = new List<RuleCustomer> { new RuleCustomer { AccountID = 9 } },
                StartDate = DateTime.Today
            };

            var regra = Regra(1, 2);
            var outra = Regra(1, 2);
            outra.StartDate = DateTime.Today.AddDays(3);
            Assert.Equal(0, regra.CompareTo(outra));
            Assert.Equal(1, regra.CompareTo(Regra(2, 1)));
            outra.SalesInfo.Add(Venda(null, null));
            Assert.Equal(1, regra.CompareTo(outra));
            outra = Regra(1, 2);
            outra.Customers.Add(new RuleCustomer { AccountID = 8 });
            Assert.Equal(1, regra.CompareTo(outra));
            outra = Regra(1, 2);
            outra.Cost.IsDiscount = true;
            Assert.Equal(1, regra.CompareTo(outra));
            outra = Regra(1, 2);
            outra.ItemsQuantity = new CommercialRuleValue(">=", 2);
            Assert.Equal(1, regra.CompareTo(outra));
            outra = Regra(1, 2);
            outra.ItemsQuantityActive = null;
            Assert.Equal(1, regra.CompareTo(outra));
            Assert.Throws<ArgumentException>(() => regra.CompareTo("regra"));
        }

        [Fact]
        public void RegraDePagamentoComparaMeioEAssinatura()
        {
            PaymentTermCommercialRule Regra(int meio, int assinatura) => new PaymentTermCommercialRule
            {
                PaymentTerm = new PaymentTerm { PaymentTermID = meio },
                SubscriptionLenght = new SubscriptionLenght { SubscriptionID = assinatura }
            };

            Assert.Equal(0, Regra(1, 12).CompareTo(Regra(1, 12)));
            Assert.Equal(1, Regra(1, 12).CompareTo(Regra(2, 12)));
            Assert.Equal(1, Regra(1, 12).CompareTo(Regra(1, 6)));
            Assert.Equal(1, Regra(1, 12).CompareTo(new ProductCommercialRule { Cost = new Cost() }));
            Assert.Throws<ArgumentException>(() => Regra(1, 12).CompareTo(new PaymentTermCommercialRule()));
        }
    }
}
