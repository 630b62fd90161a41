/*
 * One entry of the publisher log: a log type and its text value.
 */
using SelroLin.Components.Enums;

namespace Zentato.Publication.Entities
{
    public class PublisherLog
    {
        public eLogDataType LogType { get; set; }
        public string Value { get; set; }
    }
}
