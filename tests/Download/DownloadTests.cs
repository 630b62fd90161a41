using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Tests.AddIns;
using Tests.DataAccess;
using Xunit;
using Zentato.Download;
using Zentato.Download.Components;
using Zentato.Download.Entities;
using Zentato.Entities;

namespace Tests.Download
{
    /// <summary>
    /// A publication as the stand-in server serves it from its data folder (STANDIN_DATA): its list
    /// of files, a zipped ControlList.xml, at {base}/publicationslist/{id}, and each file zipped
    /// under its MD5 at {base}/files/{MD5}. The Plataforma collection keeps zip errors silent.
    /// </summary>
    [Collection("Plataforma")]
    public class DownloadTests : IDisposable
    {
        private readonly string _base = StandIn.NewBase();
        private readonly string _work = Path.Combine(Path.GetTempPath(), "download_" + Guid.NewGuid().ToString("N"));
        private readonly string _destination;
        private readonly DownloadProgressInfo _progress = new DownloadProgressInfo();

        public DownloadTests(PlataformaFixture plataforma)
        {
            _destination = Path.Combine(_work, "media");
        }

        public void Dispose()
        {
            Directory.Delete(_work, true);
            Directory.Delete(Served(""), true);
        }

        private string Served(string path)
        {
            var data = Environment.GetEnvironmentVariable("STANDIN_DATA") ?? throw new InvalidOperationException("STANDIN_DATA: the stand-in's data folder");
            return Path.Combine(data, new Uri(_base).AbsolutePath.Trim('/'), path);
        }

        /// <summary>Publishes the files (relative path, name, text), zipping each one that is not in skip.</summary>
        private PublicationPackageItem Publish(int publicationId, (string Path, string Name, string Text)[] files, params string[] skip)
        {
            var list = new XElement("ControlList");
            foreach (var file in files)
            {
                var source = Path.Combine(_work, "source", file.Name);
                Directory.CreateDirectory(Path.GetDirectoryName(source));
                File.WriteAllText(source, file.Text);
                var md5 = SymeZa.MD5.MD5.CalcularStringMD5(source);
                Directory.CreateDirectory(Served("files"));
                if (!skip.Contains(file.Name))
                    SymeZa.Zip.Compactar(source, Served(Path.Combine("files", md5)));
                list.Add(new XElement("File", new XAttribute("MD5", md5), new XAttribute("Name", file.Name), new XAttribute("ZippedName", file.Name + ".zip"),
                    new XAttribute("RelativePath", file.Path), new XAttribute("Lenght", file.Text.Length)));
            }

            var controlList = Path.Combine(_work, "ControlList.xml");
            list.Save(controlList);
            Directory.CreateDirectory(Served("publicationslist"));
            SymeZa.Zip.Compactar(controlList, Served(Path.Combine("publicationslist", publicationId.ToString())));
            return new PublicationPackageItem { PublicationId = publicationId, BaseUrl = _base, RelativeUrl = "files" };
        }

        /// <summary>
        /// Downloads the package in a worker as the media generation does, with the client's TimeOut
        /// set to timeOut when one is given; the worker's error, if any.
        /// </summary>
        private Exception Download(PackageDownload package, List<Server> servers = null, int timeOut = 0)
        {
            Exception error = null;
            var done = new ManualResetEvent(false);
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += (s, e) =>
            {
                _progress.TotalItems = package.TotalFilesCount;
                var items = package.ItemsToDownload.ToList();
                var downloadWorker = new DownloadWorker(worker, e, _progress);
                downloadWorker.RemoveExistingDownloaderItemsThatAreOnDestination(items, _destination);
                var service = new DownloadService(worker, e, _progress);
                if (timeOut > 0)
                    ((DownloadWebClient) typeof(DownloadService).GetField("_webClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service)).TimeOut = timeOut;
                if (servers == null)
                    service.ExtractDownloadFilesAsync(items, _destination);
                else
                    service.ExtractDownloadFilesAsync(items, _destination, servers);
                downloadWorker.ReuseFiles(package.DownloaderFilesToReuse, _destination);
            };
            worker.RunWorkerCompleted += (s, e) => { error = e.Error; done.Set(); };
            worker.RunWorkerAsync();
            Assert.True(done.WaitOne(TimeSpan.FromMinutes(2)));
            return error;
        }

        private string Downloaded(string path) => File.ReadAllText(Path.Combine(_destination, path));

        [Fact]
        public void DownloadsThePackagesFilesAndUnzipsThem()
        {
            var package = new PackageDownload(Publish(41, new[] { ("Program/bin", "app.dll", "app"), ("System/Kitchen", "a.group", "<GROUP/>"), ("Program/bin/copy", "app2.dll", "app") }));

            Assert.Equal(41, package.ComponentPublicationId);
            Assert.Equal(3, package.TotalFilesCount);
            Assert.Equal(new[] { "app.dll", "a.group" }, package.ItemsToDownload.Select(i => i.Name));

            Assert.Null(Download(package));

            Assert.Equal("app", Downloaded("Program/bin/app.dll"));
            Assert.Equal("<GROUP/>", Downloaded("System/Kitchen/a.group"));
            Assert.Equal("app", Downloaded("Program/bin/copy/app2.dll"));
            Assert.Empty(Directory.GetFiles(_destination, "*.zip", SearchOption.AllDirectories));
            Assert.Equal("3/3", _progress.ItensDescription);
        }

        [Fact]
        public void FilesAtTheDestinationStayAndTheNextServerIsTriedWhenOneFails()
        {
            var package = new PackageDownload(Publish(42, new[] { ("System", "a.group", "<GROUP/>"), ("System", "b.entity", "<ENTITY/>") }, "b.entity"));
            Directory.CreateDirectory(Path.Combine(_destination, "System"));
            File.WriteAllText(Path.Combine(_destination, "System", "b.entity"), "<ENTITY/>");
            var missing = new Server { Uri = _base, StorageFiles = "missing" };
            var good = new Server { Uri = _base, StorageFiles = "files" };

            Assert.Null(Download(package, new List<Server> { missing, good }));

            Assert.Equal("<GROUP/>", Downloaded("System/a.group"));

            File.WriteAllText(Path.Combine(_destination, "System", "b.entity"), "changed");
            var error = Assert.IsType<AggregateException>(Download(new PackageDownload(Publish(43, new[] { ("System", "b.entity", "<ENTITY/>") }, "b.entity")), new List<Server> { missing, good }));
            Assert.Equal(4, error.InnerExceptions.Count);
            Assert.Contains("/missing/", error.InnerExceptions[0].Message);
            Assert.Equal("changed", Downloaded("System/b.entity"));
        }

        [Fact]
        public void AStalledTransferFailsAfterTheClientsTimeOut()
        {
            var package = new PackageDownload(Publish(45, new[] { ("System", "a.group", "<GROUP/>") }));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            var clients = new List<TcpClient>();
            listener.Start();
            // Answers each request with the first 1000 of 100000 bytes and then sends nothing more.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = listener.AcceptTcpClient();
                        lock (clients)
                            clients.Add(client);
                        var stream = client.GetStream();
                        stream.Read(new byte[4096], 0, 4096);
                        var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 100000\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(new byte[1000], 0, 1000);
                    }
                }
                catch (Exception)
                {
                    // the listener was stopped
                }
            }) { IsBackground = true }.Start();
            var stalled = new Server { Uri = "http://127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port, StorageFiles = "files" };

            try
            {
                var error = Assert.IsType<AggregateException>(Download(package, new List<Server> { stalled }, 1000));
                Assert.All(error.InnerExceptions, e => Assert.Equal(WebExceptionStatus.Timeout, Assert.IsType<WebException>(e.InnerException).Status));
            }
            finally
            {
                listener.Stop();
                lock (clients)
                    clients.ForEach(c => c.Close());
            }
        }

        [Fact]
        public void AFileOutsideTheDestinationIsRefused()
        {
            var package = new PackageDownload(Publish(44, new[] { ("../outside", "a.group", "<GROUP/>") }));

            Assert.IsType<IOException>(Download(package));
            Assert.False(Directory.Exists(Path.Combine(_work, "outside")));
            Assert.Throws<ArgumentException>(() => new DownloadService().DownloadFilesAsync(new List<DownloadItem>(), _destination));
        }
    }
}
