/*
 * Splits an HTTP authorization header value at its first space into a scheme and a credential. It
 * keeps these together with the token id, library name, application type and requested action that
 * the caller passes in. IsValid is true only when both parts are non-empty. Every value is fixed
 * at construction except AccountId, which any caller may set later.
 */
using Zentato.AuthorizationClient.Enums;

namespace Zentato.AuthorizationClient.DomainEntities
{
    public class Authentication
    {
        #region Private Members

        /// <summary>
        /// Stays null until a caller assigns AccountId, because the constructor never sets it.
        /// </summary>
        private int? _accountId;
        private bool _isValid;
        private string _serialNumber, _authorizationValue, _authorizationType, _tokenId, _zentatoLibrary;

        private ApplicationType _applicationType;
        private eAuthorizationAction _authorizationAction;

        #endregion Private Members

        #region Public Members

        public int? AccountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }

        public bool IsValid
        {
            get { return this._isValid; }
        }

        public string SerialNumber
        {
            get { return this._serialNumber; }
        }

        public string AuthorizationValue
        {
            get { return this._authorizationValue; }
        }

        public string AuthorizationType
        {
            get { return this._authorizationType; }
        }

        public string TokenId
        {
            get { return this._tokenId; }
        }

        public string ZentatoLibrary
        {
            get { return this._zentatoLibrary; }
        }

        public ApplicationType ApplicationType
        {
            get { return this._applicationType; }
        }

        public eAuthorizationAction AuthorizationAction
        {
            get { return this._authorizationAction; }
        }
        #endregion Public Members

        #region Ctor

        public Authentication(string authorizationHeaderValue, string tokenId, string zentatoLibrary, ApplicationType applicationType, eAuthorizationAction authorizationAction)
        {
            // A null or empty header returns at once, so IsValid stays false and the token id,
            // library, application type and action also keep their defaults.
            if (string.IsNullOrEmpty(authorizationHeaderValue))
                return;

            // The header must contain a space: with none, IndexOf gives -1 and Substring(0, -1)
            // throws ArgumentOutOfRangeException.
            var spaceIndex = authorizationHeaderValue.IndexOf(' ');

            // Only the first space splits, so "Basic a b" gives type "Basic" and value "a b",
            // while " abc" gives an empty type and leaves IsValid false.
            this._authorizationType = authorizationHeaderValue.Substring(0, spaceIndex);
            this._authorizationValue = authorizationHeaderValue.Substring(spaceIndex + 1, authorizationHeaderValue.Length - spaceIndex - 1);

            if (!string.IsNullOrEmpty(this._authorizationType) && !string.IsNullOrEmpty(this._authorizationValue))
                this._isValid = true;

            this._zentatoLibrary = zentatoLibrary;
            this._applicationType = applicationType;
            this._authorizationAction = authorizationAction;
            this._tokenId = tokenId;
        }
        #endregion Ctor
    }
}
