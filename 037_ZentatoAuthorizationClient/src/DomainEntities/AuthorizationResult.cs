/*
 * Carries whether a request was authorized, plus the code and text of an optional Information
 * message. Without a message, both text properties stay null.
 */
using System;

namespace Zentato.AuthorizationClient.DomainEntities
{
    public class AuthorizationResult
    {
        #region Public Members

        public bool Authorized { get; set; }
        public String MessageCode { get; set; }
        public String MessageDetail { get; set; }

        #endregion Public Members

        #region Ctor

        public AuthorizationResult(bool authorized, Information message = null)
        {
            this.Authorized = authorized;

            if (message != null)
            {
                this.MessageCode = message.Code;
                this.MessageDetail = message.Message;
            }
        }
        #endregion Ctor
    }
}
