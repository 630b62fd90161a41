using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.Exceptions;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Xunit;

namespace Tests.DataAccess
{
    public class ResourcesRepositoryTests
    {
        public class Item
        {
            public int ItemId { get; set; }
            public string Name { get; set; }
            public Item Parent { get; set; }
            public List<Item> Children { get; set; }
        }

        private static readonly ResourcesRepository Repository = new ResourcesRepository(new WebApiRequester(eMediaType.Json));

        [Fact]
        public void GetPostPutEDeleteComParametrosEFiltroOData()
        {
            var items = StandIn.NewBase() + "/Items";
            var parent = new Item { Name = "a", Children = new List<Item>() };
            parent.Children.Add(new Item { Name = "child", Parent = parent });
            Assert.Equal(HttpStatusCode.OK, Repository.Post(items, parent).StatusCode);
            Repository.Post(items, new Item { Name = "b" });

            var stored = Repository.Get<Item>(items + "/1");
            Assert.Equal("child", stored.Children.Single().Name);
            Assert.Null(stored.Children.Single().Parent);
            Assert.Equal(new[] { 2 }, Repository.GetMany<Item>(items, data: new { name = "b" }).Select(i => i.ItemId));
            Assert.Equal(new[] { 1, 2 }, Repository.GetMany<Item>(items, odataFilter: new { filter = "Children/Name eq 'child' or ItemId eq 2" }).Select(i => i.ItemId));

            Repository.Put(items + "/1", new Item { Name = "c" });
            Assert.Equal("c", Repository.Get<Item>(items + "/1").Name);
            Assert.Equal(HttpStatusCode.NoContent, Repository.Put(items + "/1").StatusCode);
            Repository.Delete(items + "/1");
            Repository.Delete(items, new { name = "b" });
            Assert.Empty(Repository.GetMany<Item>(items));

            var error = Assert.Throws<WebApiResponseException>(() => Repository.Get<Item>(items + "/1"));
            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, Assert.Throws<WebApiResponseException>(() => Repository.Post<Item>(items, null)).StatusCode);
        }

        [Fact]
        public async Task ChamadasAssincronasEVerificacaoDoStatus()
        {
            var items = StandIn.NewBase() + "/Items";
            Assert.Equal(HttpStatusCode.OK, (await Repository.PostAsync(items, new Item { Name = "a" })).StatusCode);
            await Repository.PostAsync(items, new Item { Name = "b" });

            Assert.Equal(new[] { "a", "b" }, (await Repository.GetManyAsync<Item>(items)).Select(i => i.Name));
            Assert.Equal(2, (await Repository.GetAsync<Item>(items, new { name = "b" })).ItemId);
            Assert.Equal("a", (await Repository.GetAsync<Item>(items + "/1")).Name);
            Assert.Null(await Repository.GetAsync<Item>(items, new { name = "z" }));

            await Repository.PutAsync(items + "/1", new Item { Name = "c" });
            Assert.Equal("c", (await Repository.GetAsync<Item>(items + "/1")).Name);
            Assert.Equal(HttpStatusCode.OK, (await Repository.DeleteAsync(items + "/1")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Repository.DeleteAsync(items + "/1")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await Repository.PostAsync<Item>(items, null)).StatusCode);

            var error = await Assert.ThrowsAsync<WebApiResponseException>(() => Repository.GetManyAsync<Item>(items + "/1"));
            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
        }

        [Fact]
        public void RepositorioTipadoEnviaOFiltroODataEFalhaSemRecurso()
        {
            var items = StandIn.NewBase() + "/Items";
            Repository.Post(items, new Item { Name = "a" });
            Repository.Post(items, new Item { Name = "b" });
            var typed = new ResourcesRepository<Item>(new WebApiRequester(eMediaType.Json));

            Assert.Equal(new[] { "b" }, typed.GetMany(items, oDataFilter: "ItemId eq 2").Select(i => i.Name));
            Assert.Equal(2, typed.GetMany(items).Count());
            Assert.Equal(HttpStatusCode.BadRequest, Assert.Throws<WebApiResponseException>(() => typed.GetMany(items, "ItemId gt 1")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Assert.Throws<WebApiResponseException>(() => typed.GetMany(items + "/Nothing")).StatusCode);
        }

        private class EmptyAnswer : HttpMessageHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
            {
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("") });
            }
        }

        [Fact]
        public async Task CorpoVazioDaNuloESemServidorDaAggregateException()
        {
            var repository = new ResourcesRepository(new WebApiRequester(eMediaType.Json, new EmptyAnswer()));
            Assert.Null(repository.Get<Item>("http://127.0.0.1/Items"));
            Assert.Null(await repository.GetAsync<Item>("http://127.0.0.1/Items"));

            var closed = new ResourcesRepository(new WebApiRequester(eMediaType.Json));
            Assert.IsType<HttpRequestException>(Assert.Throws<AggregateException>(() => closed.Get<Item>("http://127.0.0.1:1/Items")).InnerException);
        }
    }
}
