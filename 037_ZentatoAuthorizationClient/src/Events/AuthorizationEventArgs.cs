/*
 * Event data for one authorization attempt: it stores the action as its enum name and takes the
 * code and text from an optional Information message, leaving both null when there is none.
 */
using Zentato.AuthorizationClient.DomainEntities;
using Zentato.AuthorizationClient.Enums;
using System;

namespace Zentato.AuthorizationClient.Events
{
    public class AuthorizationEventArgs : EventArgs
    {
        #region Public Members

        public String AuthorizationAction { get; set; }
        public bool Success { get; set; }
        public String MessageCode { get; set; }
        public String MessageDetail { get; set; }
        public String[] NestedAuthorizations { get; set; }

        #endregion Public Members

        #region Ctor

        public AuthorizationEventArgs(eAuthorizationAction authorizationAction, bool success, Information message, String[] nestedAuthorizations)
        {
            // ToString yields the enum member name, for example "Consume", so handlers compare
            // against names rather than enum values.
            this.AuthorizationAction = authorizationAction.ToString();
            this.Success = success;
            // The array reference is stored as passed and may be null, as it is when
            // Authorization.NestedAuthorizations has no AppAccess.
            this.NestedAuthorizations = nestedAuthorizations;

            if (message != null)
            {
                this.MessageCode = message.Code;
                this.MessageDetail = message.Message;
            }
        }

        #endregion Ctor
    }
}
