using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Symeza.Cryptography;
using SymeZa.XML;
using Tests.ExecutorDeComandos;
using Xunit;

namespace Tests.XML
{
    public class NodoTests : IDisposable
    {
        private readonly string _pasta = Path.Combine(Path.GetTempPath(), "nodo_" + Guid.NewGuid().ToString("N"));

        public NodoTests() { Directory.CreateDirectory(_pasta); }

        public void Dispose() { Directory.Delete(_pasta, true); }

        private string Arquivo(string nome, string texto = null)
        {
            var caminho = Path.Combine(_pasta, nome);
            if (texto != null) File.WriteAllText(caminho, texto);
            return caminho;
        }

        [Fact]
        public void AbreAlteraESalvaArquivo()
        {
            var arquivo = Arquivo("config.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Configurations>\n  <Server port=\"80\">servidor</Server>\n  <Mode>Local</Mode>\n</Configurations>");

            var nodo = new Nodo(arquivo);
            Assert.Equal("Configurations", nodo.Nome);
            Assert.Equal("servidor", nodo.Filhos["SERVER"].Valor);
            Assert.Equal("80", nodo.Filhos["server"].Atributos["PORT"].Valor);
            Assert.Equal(1, nodo.Filhos["mode"].Index);
            Assert.Same(nodo, nodo.Filhos[1].Pai);
            Assert.Equal(arquivo, nodo.Filhos[1].CaminhoArquivo);

            nodo.Filhos["Server"].Atributos["port"].Valor = "8080";
            nodo.Filhos["Mode"].Valor = "Remoto & cia";
            var novo = new Nodo("Extra", "");
            novo.Atributos.Add(new Atributo("id", "1"));
            nodo.Filhos.Insert(novo, 0);
            nodo.SalvaXML(arquivo);

            var documento = new XmlDocument();
            documento.Load(arquivo);
            Assert.Equal("8080", documento.SelectSingleNode("/Configurations/Server/@port").Value);
            Assert.Equal("Remoto & cia", documento.SelectSingleNode("/Configurations/Mode").InnerText);
            Assert.Equal("Extra", documento.DocumentElement.FirstChild.Name);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", File.ReadAllText(arquivo));
        }

        [Fact]
        public void AbreESalvaTexto()
        {
            var nodo = new Nodo();
            nodo.AbreStringXML("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<GROUP NAME=\"\" DIRECTORY=\"\">\r\n<EXPLORERITEMCOLLECTION>\r\n</EXPLORERITEMCOLLECTION>\r\n</GROUP>");
            nodo.Atributos["NAME"].Valor = "Cozinha <1>";

            var linhas = nodo.SalvaStringXML().Split('\n');
            Assert.StartsWith("<?xml", linhas[0]);
            Assert.Equal("<GROUP NAME=\"Cozinha &lt;1&gt;\" DIRECTORY=\"\">", linhas[1].TrimEnd('\r'));
            Assert.Equal("<item a=\"1\" />", new Nodo("item", "") { Atributos = { new Atributo("a", "1") } }.SalvaStringXML(true, true));

            var copia = new Nodo();
            copia.AbreStringXML(nodo.SalvaStringXML());
            Assert.Equal("Cozinha <1>", copia.Atributos["name"].Valor);
            Assert.True(copia.Filhos.Exists("explorerItemCollection"));
        }

        [Fact]
        public void AusentesLidosComoOsChamadoresEsperam()
        {
            var nodo = new Nodo(Arquivo("naoexiste.xml"));
            Assert.Equal(0, nodo.Filhos.Count);

            nodo = new Nodo("item", "");
            Assert.Null(nodo.Filhos["nada"]);
            Assert.False(nodo.Filhos.Exists("nada"));
            Assert.Equal("", nodo.getValorFilho("nada"));
            Assert.Equal("", nodo.Atributos["group"].Valor);
            Assert.False(nodo.Atributos.Exists("group"));
            Atributo atributo;
            Assert.False(nodo.Atributos.TryGet("group", out atributo));
            Assert.Equal(-1, nodo.Index);
        }

        [Fact]
        public void ColecoesProcuramSemDiferenciarMaiusculas()
        {
            var lista = new Nodo("arquivos", "");
            foreach (var nome in new[] { "a.dll", "b.dll" })
            {
                var item = new Nodo("item", "");
                item.Atributos.Add(new Atributo("destinoLocal", @"C:\Bin"));
                item.Atributos.Add(new Atributo("nome", nome));
                item.Atributos.Add(new Atributo("NOME", nome.ToUpper()));
                lista.Filhos.Add(item);
            }
            lista.Filhos.Add(null);

            var procurados = new AtributosColecao();
            procurados.Add(new Atributo("DESTINOLOCAL", @"c:\bin"));
            procurados.Add(new Atributo("nome", "b.dll"));
            Assert.Equal(2, lista.Filhos.Count);
            Assert.Equal(1, lista.Filhos.AcharNodoPorAtributo(procurados));
            Assert.Equal(0, lista.Filhos.AcharNodoPorAtributo("nome", "A.DLL"));
            Assert.Equal(-1, lista.Filhos.AcharNodoPorAtributo("nome", "c.dll"));
            Assert.Equal(2, lista.Filhos[0].Atributos.GetArray().Length);

            var copia = lista.Clone();
            lista.Filhos.Remove(0);
            Assert.Equal("B.DLL", lista.Filhos[0].Atributos["nome"].Valor);
            Assert.Equal(2, copia.Filhos.Count);
        }

        [Fact]
        public void ArquivoCifradoEDecifradoAoAbrir()
        {
            var xml = "<GROUP NAME=\"Sala\"><EXPLORERITEMCOLLECTION/></GROUP>";
            var cifrado = Arquivo("sala.group", ".5.2.140\n" + new Cryptographer("5.2.140").Encrypt(xml));
            var simples = Arquivo("quarto.group", xml);

            Assert.True(Nodo.CheckIfEncrypted(cifrado));
            Assert.False(Nodo.CheckIfEncrypted(simples));
            Assert.Equal(xml, Nodo.Decrypt(cifrado));
            Assert.Equal("Sala", new Nodo(cifrado).Atributos["name"].Valor);

            var estragado = Arquivo("estragado.group", ".5.2.140\nAAAA");
            Assert.Throws<CryptographicException>(() => Nodo.Decrypt(estragado));
        }

        [Fact]
        public void BufferReabreSoQuandoOArquivoMuda()
        {
            var arquivo = Arquivo("buffer.xml", "<a v=\"1\"/>");
            var primeiro = BufferXML.GetBufferXML().PegaNodo(arquivo);
            Assert.Same(primeiro, BufferXML.Instance.PegaNodo(arquivo));

            File.WriteAllText(arquivo, "<a v=\"2\"/>");
            File.SetLastWriteTimeUtc(arquivo, DateTime.UtcNow.AddMinutes(1));
            Assert.Equal("2", BufferXML.Instance.PegaNodo(arquivo).Atributos["v"].Valor);
        }

        [Fact]
        public void ExecutorDeComandosLeArquivoGravadoPeloNodo()
        {
            var origem = Arquivo("origem.txt", "conteudo");
            var comandos = new Nodo("comandos", "");
            var comando = new Nodo("comando", "");
            comando.Atributos.Add(new Atributo("id", "copiar"));
            foreach (var parametro in new[] { new[] { "origem", origem }, new[] { "destino", Path.Combine(_pasta, "copia") } })
            {
                var nodoParametro = new Nodo("parametro", "");
                nodoParametro.Atributos.Add(new Atributo("id", parametro[0]));
                nodoParametro.Atributos.Add(new Atributo("valor", parametro[1]));
                comando.Filhos.Add(nodoParametro);
            }
            comandos.Filhos.Add(comando);
            var arquivo = Arquivo("comandos.xml");
            comandos.SalvaXML(arquivo);

            Assert.Equal(0, ExecutorTests.Executar("\"" + arquivo + "\""));
            Assert.Equal("conteudo", File.ReadAllText(Path.Combine(_pasta, "copia", "origem.txt")));
        }

        public class Produto
        {
            public string Nome { get; set; }
            public int Quantidade { get; set; }
            public DateTime Validade { get; set; }
            public decimal Preco { get; set; }
            public short Lote { get; set; }
            public int? Estoque { get; set; }
            public DayOfWeek Entrega { get; set; }
        }

        public class Prateleira
        {
            public string Nome { get; set; }
            public string this[int posicao] { get { return Nome; } set { } }
        }

        [Fact]
        public void ServicoSerializarIdaEVoltaDePropriedadesSimples()
        {
            var servico = new ServicoSerializar();
            var validade = new DateTime(2026, 12, 17, 15, 30, 0);
            var nodo = servico.ObjetoParaNodo(new Produto { Nome = "Mesa", Quantidade = 3, Validade = validade, Preco = 199.90m, Lote = 12, Estoque = 7, Entrega = DayOfWeek.Friday });
            Assert.Equal("Produto", nodo.Nome);

            var arquivo = Arquivo("produto.xml");
            nodo.SalvaXML(arquivo);
            var produto = (Produto)servico.NodoParaObjeto(arquivo, typeof(Produto));
            Assert.Equal("Mesa", produto.Nome);
            Assert.Equal(3, produto.Quantidade);
            Assert.Equal(validade, produto.Validade);
            Assert.Equal(199.90m, produto.Preco);
            Assert.Equal((short) 12, produto.Lote);
            Assert.Equal(7, produto.Estoque);
            Assert.Equal(DayOfWeek.Friday, produto.Entrega);

            var prateleira = Arquivo("prateleira.xml");
            servico.ObjetoParaNodo(new Prateleira { Nome = "Alta" }).SalvaXML(prateleira);
            Assert.Equal("Alta", ((Prateleira)servico.NodoParaObjeto(prateleira, typeof(Prateleira))).Nome);
        }
    }
}
