using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tests.Identity;
using Xunit;

namespace Tests.Publication
{
    /// <summary>
    /// What 004's jobs need from the stand-ins (stubs/Servers and Azurite, which .ci/run starts):
    /// a signed-in publisher, the validator rules, the store's data, and the blobs of a container
    /// through the shared access signatures of the stand-in.
    /// </summary>
    internal static class Publisher
    {
        public const string Serial = "SN-PUB";
        public const string Blobs = "http://127.0.0.1:10000/devstoreaccount1";
        static readonly string Server = ConfigurationManager.AppSettings["standInServer"];
        static readonly HttpClient Client = new HttpClient();

        /// <summary>Signs a publisher in (a token of the sign-in stand-in) and serves the validator rules.</summary>
        public static void SignIn()
        {
            Zentato.Security.Configurations.SecurityInternalDefaults.InitializeSecurityProperties(1, "publisher", SignInStandIn.NewUserToken(out _, out _));
            DataAccess.StandIn.ServeValidatorRules();
        }

        /// <summary>Adds an item to a collection of the stand-in's store.</summary>
        public static void Post(string path, object item)
        {
            Client.PostAsync(Server + "/" + path, new StringContent(JsonConvert.SerializeObject(item), Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        /// <summary>The item of a collection of the stand-in's store with that key, or null.</summary>
        public static JObject Get(string path)
        {
            var answer = Client.GetAsync(Server + "/" + path).Result;
            return answer.IsSuccessStatusCode ? JObject.Parse(answer.Content.ReadAsStringAsync().Result) : null;
        }

        /// <summary>A container of Azurite through the stand-in's write (or read) signature.</summary>
        public static CloudBlobContainer Container(string name, bool write = true)
        {
            var token = JObject.Parse(Client.GetStringAsync($"{Server}/v1/ProductUpdate/Containers/{name}/Publisher/{(write ? "Write" : "Read")}SAS").Result);
            return new CloudBlobContainer(new Uri((string)token["containerUri"] + (string)token["sasToken"]));
        }

        public static bool Exists(string container, string blob)
        {
            try
            {
                Container(container, false).GetBlobReference(blob).FetchAttributes();
                return true;
            }
            catch (Microsoft.WindowsAzure.Storage.StorageException e) when (e.RequestInformation.HttpStatusCode == 404)
            {
                return false;
            }
        }

        /// <summary>Runs the work in a BackgroundWorker as the programs do; the worker's error, if any.</summary>
        public static Exception Run(Action<BackgroundWorker, DoWorkEventArgs> work)
        {
            Exception error = null;
            var done = new ManualResetEvent(false);
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += (s, e) => work(worker, e);
            worker.RunWorkerCompleted += (s, e) => { error = e.Error; done.Set(); };
            worker.RunWorkerAsync();
            Assert.True(done.WaitOne(TimeSpan.FromMinutes(5)));
            return error;
        }

        public static string Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }
    }
}
