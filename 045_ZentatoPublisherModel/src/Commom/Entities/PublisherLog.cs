/*
 * Pairs a log category from eLogDataType with its text value. The parameterless constructor leaves
 * LogType at 0, which matches no eLogDataType member because that enum's numbering starts at 1.
 */
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class PublisherLog
    {
        #region Properties

        public eLogDataType LogType { get; set; }

        public string Value { get; set; }

        #endregion

        #region Constructors

        public PublisherLog(eLogDataType logType, string value)
        {
            LogType = logType;
            Value = value;
        }

        public PublisherLog()
        {
            
        }

        #endregion

        #region Setter

        public void SetValue(string value)
        {
            Value = value;
        }

        #endregion
    }
}
