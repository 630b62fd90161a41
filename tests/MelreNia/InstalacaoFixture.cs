using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Text;
using MelreNia;
using Symeza.RepositoryReader;

namespace Tests.MelreNia
{
    /// <summary>
    /// A Zentato installation (Program\bin with zentato.version, Local) in a temp folder, and the
    /// stand-in's data: the content servers' files go into its data folder (STANDIN_DATA, which
    /// .ci/run sets), the SOAP services' lists into its REST store under MelreNia/, as the tests'
    /// App.config addresses the services. The test host does not run from Program\bin, so the
    /// installation's system (registro.sys) and Local folder are set in InformacoesZentato.
    /// </summary>
    public class InstalacaoFixture
    {
        public InstalacaoFixture()
        {
            Sistema = "T" + Guid.NewGuid().ToString("N");
            Pasta = Path.Combine(Path.GetTempPath(), "MelreNiaTests", Sistema);
            Directory.CreateDirectory(Path.Combine(Pasta, "Program", "bin"));
            File.WriteAllText(Path.Combine(Pasta, "Program", "bin", "zentato.version"), "<Version><ReleaseInfo Version=\"5\" Revision=\"2\" Build=\"140\"/></Version>");
            InformacoesZentato informacoes = InformacoesZentato.GetInformacoes();
            typeof(InformacoesZentato).GetField("m_zentatoInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(informacoes, new ZentatoInfo { System = Sistema });
            typeof(InformacoesZentato).GetField("m_pastaLocal", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(informacoes, Path.Combine(Pasta, "Local"));
        }

        public string Pasta { get; private set; }

        public string Sistema { get; private set; }

        public string PastaTemp => Path.Combine(Path.GetTempPath(), "pu_" + Sistema);

        public static string Servidor => ConfigurationManager.AppSettings["standInServer"];

        /// <summary>
        /// Grava um arquivo na pasta de dados do stand-in, que o serve em Servidor/caminho.
        /// </summary>
        public static void Servir(string caminho, byte[] conteudo)
        {
            string arquivo = Path.Combine(Environment.GetEnvironmentVariable("STANDIN_DATA") ?? throw new InvalidOperationException("STANDIN_DATA: the stand-in's data folder"), caminho);
            Directory.CreateDirectory(Path.GetDirectoryName(arquivo));
            File.WriteAllBytes(arquivo, conteudo);
        }

        /// <summary>
        /// Inclui um item numa lista do stand-in (MelreNia/Componentes, MelreNia/AtualizacoesMelreNia).
        /// </summary>
        public static void Incluir(string lista, string json)
        {
            using (var cliente = new WebClient())
            {
                cliente.Headers[HttpRequestHeader.ContentType] = "application/json";
                cliente.UploadString(Servidor + "/MelreNia/" + lista, json);
            }
        }

        public static byte[] Zipar(string nome, byte[] conteudo)
        {
            using (var memoria = new MemoryStream())
            {
                using (var zip = new ZipArchive(memoria, ZipArchiveMode.Create))
                using (var entrada = zip.CreateEntry(nome).Open())
                {
                    entrada.Write(conteudo, 0, conteudo.Length);
                }
                return memoria.ToArray();
            }
        }

        public static string MD5(byte[] conteudo) => SymeZa.MD5.MD5.CalcularStringMD5(conteudo);

        /// <summary>
        /// Publica uma mídia em Servidor/pasta: a lista de pacotes pasta/midia/lista com um pacote,
        /// sistema.pkg (zipado ao lado), que lista os arquivos (nome, destinoLocal, conteúdo), cada
        /// um zipado em pastaArquivos/md5Compactado.
        /// </summary>
        public static void Publicar(string pasta, string pastaArquivos, string midia, string lista, params (string Nome, string Destino, string Conteudo)[] arquivos)
        {
            var itens = new StringBuilder();
            foreach (var (nome, destino, conteudo) in arquivos)
            {
                byte[] zip = Zipar(nome, Encoding.UTF8.GetBytes(conteudo));
                Servir(pastaArquivos + "/" + MD5(zip), zip);
                itens.AppendFormat("<arquivo nome=\"{0}\" destinoLocal=\"{1}\" md5=\"{2}\" md5Compactado=\"{3}\"/>", nome, destino, MD5(Encoding.UTF8.GetBytes(conteudo)), MD5(zip));
            }
            byte[] pacote = Encoding.UTF8.GetBytes("<arquivos>" + itens + "</arquivos>");
            Servir(pasta + "/" + midia + "/sistema.pkg.zip", Zipar("sistema.pkg", pacote));
            Servir(pasta + "/" + midia + "/" + lista, Encoding.UTF8.GetBytes("<pacotes><pacote md5=\"" + MD5(pacote) + "\" arquivo=\"../sistema.pkg\"/></pacotes>"));
        }
    }
}
