/*
 * License log entry that extends ZentatoSWLicense with an activation date and a message, tagged
 * with the Activation and Message columns.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class LogSW : ZentatoSWLicense
    {
        [DataBaseColumnMap("Activation")]
        [DataMember]
        public DateTime ActivationDate { get; set; }
        [DataBaseColumnMap("Message")]
        [DataMember]
        public string Message { get; set; }
    }
}
