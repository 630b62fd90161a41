using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Linq;
using SelroLin.Components.Enums;
using Symeza.DataAccess.Infrastructure;
using Tests.AddIns;
using Xunit;
using Zentato.Publication.Entities;
using Zentato.Publication.Helpers;
using Zentato.Publication.Repositories;
using Zentato.Publication.Services.Upload;

namespace Tests.Publication
{
    /// <summary>
    /// A component published as the publisher does it, against the stand-ins: the backend worker
    /// of stubs/Servers answers each request with its delta. Each run waits the code's 20 s for the
    /// delta. The Plataforma collection keeps zip errors silent and runs these one at a time (they
    /// share ConfigFileHelper's one instance).
    /// </summary>
    [Collection("Plataforma")]
    public class PublicationTests : IDisposable
    {
        private readonly string _work = Path.Combine(Path.GetTempPath(), "publication_" + Guid.NewGuid().ToString("N"));
        private readonly string _source;
        private readonly string _name = "Componente" + Guid.NewGuid().ToString("N");
        private readonly int _componentId = new Random().Next(1000, int.MaxValue);
        private readonly int _productId = new Random().Next(1000, int.MaxValue);
        private readonly string _unique = Guid.NewGuid().ToString();

        public PublicationTests(PlataformaFixture plataforma)
        {
            Publisher.SignIn();
            _source = Path.Combine(_work, "System");
            Publisher.Write(Path.Combine(_source, "a.xml"), "<A>" + _unique + "</A>");
            Publisher.Write(Path.Combine(_source, "Kitchen", "b.xml"), "<B>" + _unique + "</B>");
            Publisher.Write(Path.Combine(_source, "Kitchen", "copy", "b.xml"), "<B>" + _unique + "</B>");
            // The component that the serial number publishes for the product, and its type.
            Publisher.Post("v1/VendorUpdate/ProductRelatedComponents", new { SerialNumber = Publisher.Serial, ProductId = _productId, Name = _name, ComponentId = _componentId, ComponentTypeId = 2 });
            Publisher.Post("PublicationsService/Components", new { ComponentId = _componentId, ComponentTypeId = 2, FriendlyName = "System", ComponentType = new { ComponentTypeId = 2, Name = "System" } });
        }

        public void Dispose()
        {
            Directory.Delete(_work, true);
        }

        private class Run
        {
            public string RequestId;
            public List<PublisherLog> Log;
            public ComponentFilesList Wildcard;
            public PublicationService Service;
        }

        /// <summary>
        /// control list, temp copy, request id (the list kept so that it can be continued), delta,
        /// upload of the missing files, zipped control list, delta status, wildcard file, clean temp.
        /// </summary>
        private Run Publish(int publicationId, bool wildcard = false)
        {
            var run = new Run();
            Assert.Null(Publisher.Run((worker, e) =>
            {
                var list = new ComponentFilesList { Name = _name, ComponentID = _componentId, ComponentType = "System", SourceFolder = _source, PublicationId = publicationId };
                var service = run.Service = new PublicationService(worker, e, new PublicationProgressInfo(), list, Publisher.Serial);
                service.CreateControlList(_source);
                service.RunTempCopy(service.ComponentFilesList, _source);
                service.InsertRequestId();
                run.RequestId = service.ComponentFilesList.RequestId;
                service.ComponentFilesList.SaveControlList(PublicationService.BASETEMPFOLDER, PublicationService.CONTROLLIST);
                service.RequestFilesToUpload();
                service.RunUpload(XmlObjectSerializer<ComponentFilesList>.Load(Path.Combine(PublicationService.BASETEMPFOLDER, _name, run.RequestId)));
                service.UploadControlList(service.ComponentFilesList, "publicationslist");
                service.UpdateDeltaStatus();
                run.Log = new PublisherLogHelper(Path.Combine(PublicationService.BASETEMPFOLDER, _name, PublicationService.LOGFILENAME)).Logs;
                if (wildcard)
                    run.Wildcard = service.SendWildCard(_source, Publisher.Serial, _productId);
                service.CleanTempFolder();
            }));
            return run;
        }

        private static string Logged(Run run, eLogDataType type) => run.Log.Last(l => l.LogType == type).Value;

        private string Status(string requestId)
        {
            // The backend takes the finish message within a second.
            for (var i = 0; i < 20 && (string)Publisher.Get("PublicationRequests/" + requestId)?["Status"] == "Delta"; i++)
                System.Threading.Thread.Sleep(250);
            return (string)Publisher.Get("PublicationRequests/" + requestId)?["Status"];
        }

        [Fact]
        public void PublishesTheComponentAndThenOnlyTheFileThatChanged()
        {
            var first = Publish(41, wildcard: true);

            var files = first.Service.ComponentFilesList.ComponentFiles;
            Assert.Equal(new[] { "System/a.xml", "System/Kitchen/b.xml", "System/Kitchen/copy/b.xml", "Program/Config/Integration/Publisher.xml" },
                files.Select(f => f.RelativePath + "/" + f.Name));
            Assert.All(files, f => Assert.True(Publisher.Exists("files", f.MD5), f.Name));
            Assert.True(Publisher.Exists("publicationslist", "41"));
            Assert.Equal("3", Logged(first, eLogDataType.FilesIncluded));
            Assert.Equal("2", Logged(first, eLogDataType.FilesSent));       // b.xml twice: one blob
            Assert.Equal(2, (int)Publisher.Get("PublicationRequests/" + first.RequestId)["Delta"]);
            Assert.Equal("Applied", Status(first.RequestId));
            Assert.Equal(_name, first.Wildcard.Name);
            Assert.Equal("Applied", Status(first.Wildcard.RequestId));
            Assert.False(Directory.Exists(Path.Combine(PublicationService.BASETEMPFOLDER, _name)));

            File.WriteAllText(Path.Combine(_source, "a.xml"), "<A>changed " + _unique + "</A>");
            var second = Publish(42);

            Assert.Equal(1, (int)Publisher.Get("PublicationRequests/" + second.RequestId)["Delta"]);
            Assert.Equal("1", Logged(second, eLogDataType.FilesSent));
            Assert.True(Publisher.Exists("files", second.Service.ComponentFilesList.ComponentFiles.First(f => f.Name == "a.xml").MD5));
            Assert.True(Publisher.Exists("publicationslist", "42"));
        }

        [Fact]
        public void TheCopyStepLogsASizeOverTwoGigabytes()
        {
            string size = null;
            Assert.Null(Publisher.Run((worker, e) =>
            {
                var list = new ComponentFilesList { Name = _name, ComponentID = _componentId, ComponentType = "System", SourceFolder = _source, PublicationId = 45 };
                var service = new PublicationService(worker, e, new PublicationProgressInfo(), list, Publisher.Serial);
                service.CreateControlList(_source);
                service.ComponentFilesList.ComponentFiles.ForEach(f => f.Lenght = "1500000000");
                service.RunTempCopy(service.ComponentFilesList, _source);
                size = new PublisherLogHelper(Path.Combine(PublicationService.BASETEMPFOLDER, _name, PublicationService.LOGFILENAME)).Logs.Last(l => l.LogType == eLogDataType.SizeFile).Value;
                service.CleanTempFolder();
            }));
            Assert.Equal("4500000000", size);
        }

        [Fact]
        public void ADeltaWithNothingToUploadStillEndsThePublication()
        {
            Publish(43);
            var again = Publish(44);

            Assert.Equal(0, (int)Publisher.Get("PublicationRequests/" + again.RequestId)["Delta"]);
            Assert.Equal("0", Logged(again, eLogDataType.FilesSent));
            Assert.Equal("0", Logged(again, eLogDataType.SizeFileSent));
            Assert.True(Publisher.Exists("publicationslist", "44"));
            Assert.Equal("Applied", Status(again.RequestId));
        }

        [Fact]
        public void ACancelledRequestIsClosedAndItsBlobsGo()
        {
            var requestId = Guid.NewGuid().ToString();
            var list = new ComponentFilesList { Name = _name, ComponentID = _componentId };
            list.AddComponentFiles(new List<ComponentFile> { new ComponentFile { Name = "x", RelativePath = "System", MD5 = "NOTUPLOADED" + _unique, Lenght = "1" } });

            RequestDeltaRepository.InsertRequest(requestId, list.ComponentFiles, Publisher.Serial, _componentId);
            var delta = RequestDeltaRepository.GetDelta(requestId, null, null, Publisher.Serial, _componentId);
            RequestDeltaRepository.CancelDelta(requestId, Publisher.Serial, _componentId);

            Assert.Equal(new[] { "NOTUPLOADED" + _unique }, delta.Select(f => f.MD5));
            Assert.Equal("Cancelled", Status(requestId));
            Assert.False(Publisher.Exists("publicationrequests", requestId));
            Assert.False(Publisher.Exists("publicationdeltas", requestId));
            Assert.Throws<SelroLin.ExceptionHandler.CustomExceptions.QueuesServiceException>(() =>
                RequestDeltaRepository.InsertRequest(requestId, new List<ComponentFile>(), Publisher.Serial, _componentId));
        }
    }
}
