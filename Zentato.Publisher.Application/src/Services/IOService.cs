using System;
using Symeza.DataAccess.Infrastructure;
using Zentato.Publication.Helpers;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.Application.Services
{
    internal sealed class IOService : IIOService
    {
        private Action<ePublicationSteps> _reportStep;
        private Action<PublicationProgressInfo, ePublicationSteps> _reportProgress;

        public T Load<T>(string path) => XmlObjectSerializer<T>.Load(path);

        public void SetReportProgressAction(Action<ePublicationSteps> reportProgressAction) => _reportStep = reportProgressAction;

        public void SetReportProgressAction(Action<PublicationProgressInfo, ePublicationSteps> reportProgressAction) => _reportProgress = reportProgressAction;

        /// <summary>004's log of the files the validator left out (written while the files are prepared).</summary>
        public int CountInvalidFiles(string componentName) => InvalidFilesLogHelper.GetInstance(componentName).Count();

        public string GetInvalidFilesPath(string componentName) => InvalidFilesLogHelper.GetInstance(componentName).InvalidFilesPath;
    }
}
