/*
 * Builds lists of LogData records, each an integer type id paired with a string value, for
 * logging. GetMainLogData reads the machine, user, OS, clock and runtime from the environment,
 * then adds fields from AppInfo's update configuration and stored product when present.
 * GetExceptionLogData turns one exception into three records. The Register extension writes a log
 * entry against a URI and then mirrors it into the local update log.
 */
namespace SelroLin.Infrastructure.Helpers
{
    using App;
    using Zentato.Entities;
    using SelroLin.Components.Enums;
    using SelroLin.Components;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Zentato.Resources.LogLayer;

    public static class LogDataHelper
    {
        #region public methods

        /// <summary>
        /// Returns between 8 and 15 records: 7 environment records always, 6 more only with an
        /// update configuration, the assembly version always, and the product id only when a
        /// product is stored.
        /// </summary>
        public static List<LogData> GetMainLogData()
        {
            var appInfo = AppInfo.GetInstance();
            var logData = new List<LogData>();

            logData.Add(CreateLogData(eLogDataType.Machine, Environment.MachineName));
            logData.Add(CreateLogData(eLogDataType.Domain, Environment.UserDomainName));
            logData.Add(CreateLogData(eLogDataType.Login, Environment.UserName));
            logData.Add(CreateLogData(eLogDataType.OperationalSystem, Environment.OSVersion.ToString()));
            // The Date and Time records each hold a separate read of DateTime.Now, formatted by
            // the current culture as a full date and time.
            logData.Add(CreateLogData(eLogDataType.Date, DateTime.Now.ToString()));
            logData.Add(CreateLogData(eLogDataType.Time, DateTime.Now.ToString()));
            logData.Add(CreateLogData(eLogDataType.DotNetVersion, RuntimeEnvironment.GetSystemVersion()));
            var updateConfig = appInfo.UpdateConfig;
            // Without an update configuration, the serial number, install path, last run, version,
            // product key and interval records are all left out.
            if (updateConfig != null)
            {
                var sn = updateConfig.SerialNumber;
                logData.Add(CreateLogData(eLogDataType.SerialNumber, sn));

                var path = updateConfig.InstalledProductPath.FullName;
                logData.Add(CreateLogData(eLogDataType.ProdutoInstalationPath, path));

                var lastRun = updateConfig.LastRun.ToString();
                logData.Add(CreateLogData(eLogDataType.LastExecution, lastRun));

                var versao = updateConfig.ZentatoVersion;
                logData.Add(CreateLogData(eLogDataType.ProdutoVersion, versao));

                var productKey = updateConfig.ProductKey;
                logData.Add(CreateLogData(eLogDataType.ProdutoKey, productKey));

                var interval = updateConfig.Interval.ToString();
                logData.Add(CreateLogData(eLogDataType.UpdateInterval, interval));
            }

            // GetExecutingAssembly gives the assembly that contains this helper, so this records
            // that assembly's version.
            var ver = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            logData.Add(CreateLogData(eLogDataType.UpdateVersion,ver));

            // The product is looked up under the key "Product", and its Id is recorded only when
            // the lookup returns an object.
            var product = appInfo.GetData<LicenseProduct>("Product");

            if (product != null)
            {
                logData.Add(CreateLogData(eLogDataType.ERPProductId, product.Id.ToString()));
            }

            return logData;
        }

        public static List<LogData> GetExceptionLogData(Exception ex)
        {
            // StackTrace is null for an exception that was never thrown, so an empty string is
            // stored in that case.
            return new List<LogData>
                       {
                           CreateLogData(eLogDataType.ExceptionMessage, ex.Message),
                           CreateLogData(eLogDataType.ExceptionStackTrace, (ex.StackTrace != null ? ex.StackTrace.ToString():string.Empty)),
                           CreateLogData(eLogDataType.ExceptionZentatoMessage, SelroLin.ExceptionHandler.ExceptionService.GetMessageToZentato(ex))
                       };
        }

        /// <summary>
        /// The log's own Register runs first, so the local record reads log.Message after that
        /// call; its last argument is always an empty string.
        /// </summary>
        public static void Register(this Log log, string uri, SelroLin.Components.Enums.eUpdateActions code, bool success)
        {
            log.Register(uri);

            UpdateLogLocal.GetInstance().Register(code, log.Message, success, string.Empty);
        }

        #endregion

        #region private methods

        private static LogData CreateLogData(eLogDataType logDataType, string value)
        {
            // The enum is stored as its integer value, so renumbering eLogDataType changes the ids
            // that get recorded.
            return new LogData { LogDataTypeId = (int)logDataType, Value = value };
        }

        #endregion
    }
}
