/*
 * Stores each package's activation in the local farm's property bag, under keys built from the
 * package identifier. LoadData returns the farm's name, id and service account security
 * identifier, the identifier passed in, and the stored validity date. LoadKey reads the stored
 * key. SaveActivation writes both values and persists them. Passing nulls stores empty strings,
 * which read back as null, and this is how a deactivation clears a package.
 */
using System;
using Renrivan.Licensing;
using Renrivan.Licensing.SharePoint;
using Microsoft.SharePoint.Security;
using Microsoft.SharePoint.Administration;

namespace Renrivan.SharePoint.Licensing
{
    [SharePointPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, ObjectModel = true)]
    [SharePointPermission(System.Security.Permissions.SecurityAction.LinkDemand, ObjectModel = true)]
    public sealed class EntireFarmActivationProvider : ActivationProviderBase, IActivationProvider
    {
        /// <summary>
        /// Both constructors set this, and each rejects a null argument. The "Farm missing." checks
        /// below guard against a null value anyway.
        /// </summary>
        private SPFarm _farm = null;

        public EntireFarmActivationProvider(SPFarm farm)
        {
            if (farm == null)
                throw new ArgumentNullException("farm");
            _farm = farm;
        }

        /// <summary>
        /// Gets the farm from the current site's web application.
        /// </summary>
        public EntireFarmActivationProvider(Microsoft.SharePoint.SPContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            _farm = context.Site.WebApplication.Farm;
        }

        public ActivationData LoadData(string identifier)
        {
            if (_farm == null)
                throw new InvalidOperationException("Farm missing.");
            if (string.IsNullOrEmpty(identifier))
                throw new ArgumentNullException("identifier");
            return new ActivationData()
            {
                Name = _farm.DisplayName,
                Identifier = identifier,
                SecurityIdentifier = GetSecurityIdentifier(_farm),
                FarmId = _farm.Id,
                Scope = ActivationScope.EntireFarm,
                ValidUntil = GetValidUntilValue(_farm.Properties[GetValidUntilKey(identifier)])
            };
        }

        public ActivationKey LoadKey(string identifier)
        {
            if (_farm == null)
                throw new InvalidOperationException("Farm missing.");
            if (string.IsNullOrEmpty(identifier))
                throw new ArgumentNullException("identifier");
            return GetActivationValue(_farm.Properties[GetActivationKey(identifier)]);
        }

        /// <summary>
        /// Changes both properties first, then commits them with a single Update. Without the
        /// Update, the new values exist only in memory.
        /// </summary>
        public void SaveActivation(string identifier, DateTime? validUntil, ActivationKey key)
        {
            if (_farm == null)
                throw new InvalidOperationException("Farm missing.");
            if (string.IsNullOrEmpty(identifier))
                throw new ArgumentNullException("identifier");
            _farm.Properties[GetValidUntilKey(identifier)] = FormatValidUntilValue(validUntil);
            _farm.Properties[GetActivationKey(identifier)] = FormatActivationValue(key);
            _farm.Update();
        }
    }
}
