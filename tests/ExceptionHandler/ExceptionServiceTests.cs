using System;
using System.Data.Services.Client;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using SelroLin.ExceptionHandler;
using SelroLin.ExceptionHandler.CustomExceptions;
using Symeza.DataAccess.Exceptions;
using Xunit;

namespace Tests.ExceptionHandler
{
    public class ExceptionServiceTests
    {
        private const string CONNECTFAILURE = "The remote server is not able to receive connections (for example, it may not be running.";
        private const string UNEXPECTED = "An error has occurred during the update. The process will be restored with the old version. Until then, do not use the program. Try again later or contact our sinsupport washing if the problem persists";

        [Fact]
        public void CustomAndWebExceptionsBecomeTheUsersMessage()
        {
            Assert.Equal(CONNECTFAILURE, ExceptionService.GetMessage(new Exception("outer", new WebException("x", WebExceptionStatus.ConnectFailure))));
            Assert.Equal("Falhou ao instalar", ExceptionService.GetMessage(new SelroLinException("Falhou ao instalar", new IOException())));
            Assert.StartsWith("We found 2 We found files with invalid characters:", ExceptionService.GetMessage(new InvalidNamesException(new[] { "a", "b" })));
            Assert.StartsWith("The zentato could not get the publications", ExceptionService.GetMessage(new WebApiResponseException(HttpStatusCode.InternalServerError)));
            Assert.Equal(UNEXPECTED, ExceptionService.GetMessage(new ArgumentException("x")));
            Assert.Equal(UNEXPECTED, ExceptionService.GetMessage(null));

            Assert.Equal("Falhou<br>Falhou<br><br>x<br><br><br>",
                ExceptionService.GetMessageToZentato(new SelroLinException("Falhou", new ArgumentException("x"))));
        }

        [Fact]
        public void SubtypesAreMatchedBeforeTheirBaseTypes()
        {
            Assert.Equal("Expired connection time. Try again sometime soon.", ExceptionService.GetMessage(new WebException("t", WebExceptionStatus.Timeout)));
            Assert.Equal("The service is unavailable due to maintenance or overload. We recommended that you retry the request.\nsvc",
                ExceptionService.GetMessage(new DataServiceRequestException("svc")));
            // Any other InvalidOperationException ends the walk with the fatal-error text.
            Assert.Equal("A fatal error occurred. The service cannot be used.",
                ExceptionService.GetMessage(new InvalidOperationException("x", new WebException("t", WebExceptionStatus.Timeout))));
            Assert.Equal("The service is currently unavailable. Try again sometime soon.\nbusy", ExceptionService.GetMessage(new ServerTooBusyException("busy")));
            Assert.StartsWith("There is a problem with the network", ExceptionService.GetMessage(new CommunicationException("c")));
            Assert.StartsWith("The settings file cannot be found", ExceptionService.GetMessage(new FileNotFoundException()));
            Assert.Equal("An I/O exception occurred.", ExceptionService.GetMessage(new IOException()));
            Assert.StartsWith("The address to connect to our Zentato Update WebService is invalid", ExceptionService.GetMessage(new UriFormatException()));
            Assert.Equal("The address is not in a valid format.", ExceptionService.GetMessage(new FormatException()));
            // Only a 500 has a message of its own.
            Assert.Equal(UNEXPECTED, ExceptionService.GetMessage(new WebApiResponseException(HttpStatusCode.NotFound)));
            Assert.StartsWith("At operational level", ExceptionService.GetMessage(new PublisherPathTooLongException(path: @"C:\a")));
            Assert.EndsWith("\nFolder: C:\\a", ExceptionService.GetMessage(new PublisherPathTooLongException(path: @"C:\a")));
        }

        [Fact]
        public void LogServiceWritesTheWholeChainToTheEventLog()
        {
            // Mono keeps its event log in files when MONO_EVENTLOG_TYPE names a folder.
            var folder = Path.Combine(Path.GetTempPath(), "eventlog_" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + folder);

            LogService.WriteErrorLog(new SelroLinException("Falhou", new FileNotFoundException("sem arquivo")), "SelroLin - Test");
            LogService.WriteMessage("Iniciado", "SelroLin - Test");

            var entries = new EventLog("Application").Entries.Cast<EventLogEntry>().ToList();
            Assert.Equal(2, entries.Count);
            Assert.Equal(EventLogEntryType.Error, entries[0].EntryType);
            Assert.Equal("SelroLin - Test", entries[0].Source);
            Assert.Contains("SelroLinException: Falhou", entries[0].Message);
            Assert.Contains("\n\nSystem.IO.FileNotFoundException: sem arquivo", entries[0].Message);
            Assert.Equal("Iniciado", entries[1].Message);
            Assert.Equal(EventLogEntryType.Information, entries[1].EntryType);
        }
    }
}
