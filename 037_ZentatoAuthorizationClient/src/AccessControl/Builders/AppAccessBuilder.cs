/*
 * Assembles an AppAccess step by step. CreateAppAccess asks AccessFactory for the concrete access
 * that matches this builder's runtime type, the setters fill its fields, and BuildAccess runs its
 * Build. Subclasses decide how the library, serial number, account and local cache are written.
 * Every setter except BuildAccess dereferences access, so CreateAppAccess must run first.
 */
using Zentato.AuthorizationClient.AccessControl.Entities;
using Zentato.AuthorizationClient.AccessControl.Factories;
using Zentato.AuthorizationClient.DomainEntities;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using System;

namespace Zentato.AuthorizationClient.AccessControl.Builders
{
    internal abstract class AppAccessBuilder
    {
        protected AppAccess access;

        private readonly string _claimsResource = "/Claims";

        protected AppAccessBuilder() { }

        public AppAccess GetAppAccess()
        {
            return access;
        }

        public void CreateAppAccess(string tokenId)
        {
            // Replaces any access made earlier; the factory picks the concrete type from this
            // builder's class.
            access = AccessFactory.Fabricate(this);
            access.TokenId = tokenId;
        }

        public void BuildAccess()
        {
            // Skips the build when the factory returned no access for this builder type.
            if (access != null)
                access.Build();
        }

        public void SetAppApplicationType(string applicationType)
        {
            access.ApplicationType = applicationType;
        }

        public void SetAppClaimsRepository(WebApiRequester requester, string accessesServiceAddress)
        {
            // Appends the suffix with no separator, so a service address S becomes S/Claims.
            access.ClaimsResourceEndpoint = accessesServiceAddress + _claimsResource;

            try
            {
                access.AppClaimsRepository = new ResourcesRepository<Zentato.Identity.Security.Claims.ZentatoClaim>(requester);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void SetMainLibrary(string value)
        {
            access.MainApplicationLibrary = value;
        }


        public abstract void SetZentatoLibrary(string value);
        public abstract void SetZentatoSerialNumber(string value);
        public abstract void SetAuthenticationAccount(int? value);
        public abstract void SetLocalCache(string localCacheFile);
    }
}
