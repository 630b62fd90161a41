using System;
using System.IO;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Application.Exceptions;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Resources.PublisherResources;
using Serilog;

namespace Zentato.Publisher.Infraestructure.Helpers
{
    public static class ExceptionHandler
    {
        private static PublisherConfig _publisherConfig;
        private static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(PublisherResources));

        /// <summary>
        /// Must be called before HandleException so the logged license product id and name are set;
        /// until then both are logged as null.
        /// </summary>
        public static void Initialize(PublisherConfig publisherConfig)
        {
            _publisherConfig = publisherConfig;
        }

        /// <summary>
        /// Builds the user-facing message, logs the exception through logsService and returns the
        /// message. If logging throws, including when logsService is null, the formatted message is
        /// discarded and ErrorSavingLog is returned.
        /// </summary>
        public static string HandleException(Exception ex, ILogService logsService)
        {
            string message;
            try
            {
                // This method will be responsible to format the error message to user,
                // log it and persist in the database for all exceptions
                if (ex is CustomException customException)
                {
                    // The CustomException message is used as a resource key; an unknown key falls
                    // back to the raw text.
                    message = resourceManager.GetString(customException.Message) ?? customException.Message;

                    if (customException.InnerException != null && !string.IsNullOrEmpty(customException.InnerException.Message))
                    {
                        message = $"{message}{Environment.NewLine}{customException.InnerException.Message}";
                    }
                }

                else if (ex is InvalidFilesException || ex is PathTooLongException)
                {
                    // we want to pass the message from the exception, because it will
                    // advise the user about the problem with invalid files
                    message = ex.Message;
                }

                else
                {
                    // a simple error message with the inner exception message, if any
                    message = $"{PublisherResources.AnErrorHasOcurred}";
                    
                    if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                    {
                        message = $"{message}{Environment.NewLine}{ex.InnerException.Message}";
                    }

                    // Only this branch also writes to Serilog; the other two rely on logsService
                    // alone.
                    Log.Error(message);
                }

                logsService.Log(ex, null, _publisherConfig?.LicenseProduct?.Id, _publisherConfig?.LicenseProduct?.Name, message);
            }
            catch (Exception)
            {
                message = PublisherResources.ErrorSavingLog;
            }

            return message;
        }
    }
}
