/*
 * Holds the result of applying one requested action to an AppAccess. Process turns the action into
 * an access status and, for a user-info request, into the claims the AppAccess returns. The
 * AppAccess given to the constructor also supplies the last online access record and the nested
 * authorization names.
 */
using Zentato.AuthorizationClient.AccessControl.Entities;
using Zentato.AuthorizationClient.Enums;
using Zentato.Entities.Identity.DTOs;
using Zentato.Identity.Security.Claims;
using System.Collections.Generic;

namespace Zentato.AuthorizationClient.DomainEntities
{
    public class Authorization
    {
        #region Private Members

        private AppAccess _appAccess;
        /// <summary>
        /// Set only when the AppAccess is an OnlineAccess, so any other kind leaves LastAccess
        /// null.
        /// </summary>
        private Access _access;
        private eAccessStatus _accessStatus;
        private List<ZentatoClaim> _claims;

        #endregion Private Members

        #region Public Members

        public Access LastAccess
        {
            get { return this._access; }
        }

        public eAccessStatus AccessStatus
        {
            get { return this._accessStatus; }
            set { this._accessStatus = value; }
        }

        public List<ZentatoClaim> Claims
        {
            get { return this._claims; }
        }

        public string[] NestedAuthorizations
        {
            get
            {
                // An instance built with the parameterless constructor has no AppAccess, so this
                // returns null rather than an empty array.
                if (this._appAccess == null)
                    return null;

                else return this._appAccess.NestedAuthorizations.ToArray();
            }
        }

        #endregion Public Members

        #region Ctor

        public Authorization() { }

        public Authorization(AppAccess appAccess)
        {
            this._appAccess = appAccess;
            this._access = (appAccess as OnlineAccess)?.Access;
            this._accessStatus = eAccessStatus.Undefined;
        }

        #endregion Ctor

        public void Process(eAuthorizationAction authorizationAction)
        {
            // Each call overwrites Claims, so any action other than GetUserInfo leaves it null. An
            // action that matches no branch keeps the previous status, and Renew records Consumed
            // just as Consume does.
            List<ZentatoClaim> claims = null;

            if (authorizationAction == eAuthorizationAction.GetUserInfo)
                this._accessStatus = this._appAccess.TryGetUserInfo(out claims);

            else if (authorizationAction == eAuthorizationAction.Release)
                this._accessStatus = eAccessStatus.Released;

            else if (authorizationAction == eAuthorizationAction.Consume)
                this._accessStatus = eAccessStatus.Consumed;

            else if (authorizationAction == eAuthorizationAction.Renew)
                this._accessStatus = eAccessStatus.Consumed;

            this._claims = claims;
        }
    }
}
