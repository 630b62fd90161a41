using System;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.Application.Abstractions.Services
{
    public interface IIOService
    {
        /// <summary>An object saved as XML (a control list).</summary>
        T Load<T>(string path);

        void SetReportProgressAction(Action<ePublicationSteps> reportProgressAction);

        void SetReportProgressAction(Action<PublicationProgressInfo, ePublicationSteps> reportProgressAction);

        /// <summary>How many files the last publication of the component left out as invalid.</summary>
        int CountInvalidFiles(string componentName);

        /// <summary>The log that lists them.</summary>
        string GetInvalidFilesPath(string componentName);
    }
}
