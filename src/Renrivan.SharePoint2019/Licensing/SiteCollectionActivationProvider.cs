/*
 * Stores license activation state for a site collection in the property bag of its root web, one
 * entry set per product identifier. LoadData describes the site collection for activation in one
 * of two forms, chosen by the thread-static SandBox flag. LoadKey reads back the stored key.
 * SaveActivation writes the expiry and the key and then persists the bag. The flag is per thread,
 * so a caller must set it on the same thread before calling LoadData for it to take effect.
 */
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Security;
using Renrivan.Licensing;
using Renrivan.Licensing.SharePoint;
using System;

namespace Renrivan.SharePoint.Licensing
{
    [SharePointPermission(System.Security.Permissions.SecurityAction.LinkDemand, ObjectModel = true)]
    [SharePointPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, ObjectModel = true)]
    public sealed class SiteCollectionActivationProvider : ActivationProviderBase, IActivationProvider
    {
        /// <summary>
        /// ThreadStatic gives each thread its own copy, starting at false, so setting it on one
        /// thread leaves every other thread in non-sandbox mode.
        /// </summary>
        [ThreadStatic]
        private static bool _sandBox;

        public static bool SandBox
        {
            get { return _sandBox; }
            set { _sandBox = value; }
        }

        private SPSite _site;

        public SiteCollectionActivationProvider(SPSite site)
        {
            if (site == null) throw new ArgumentNullException("site");
            this._site = site;
        }

        /// <summary>
        /// Uses the site collection of the current request context.
        /// </summary>
        public SiteCollectionActivationProvider(SPContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            this._site = context.Site;
        }

        public ActivationData LoadData(string identifier)
        {
            if (this._site == null) throw new InvalidOperationException("Site collection missing.");
            if (string.IsNullOrEmpty(identifier)) throw new ArgumentNullException("identifier");
            ActivationData activationData = new ActivationData();

            // In sandbox mode no farm or web application is read: SecurityIdentifier is a fixed
            // literal, FarmId and WebApplicationId keep their defaults, and the name is the site
            // URL rather than the root web title.
            if (_sandBox)
            {
                activationData.Name = this._site.Url;
                activationData.Identifier = identifier;
                activationData.SecurityIdentifier = "BOX";
                activationData.SiteCollectionId = this._site.ID;
                activationData.Scope = ActivationScope.SiteCollection;
                // The expiry comes from the same root web property in both branches, so a value
                // saved in either mode is read back here.
                activationData.ValidUntil = GetValidUntilValue(this._site.RootWeb.Properties[GetValidUntilKey(identifier)]);
            }
            else
            {
                // Outside sandbox mode the data ties the activation to the farm, web application
                // and site collection ids, and the security identifier is derived from the farm.
                activationData.Name = this._site.RootWeb.Title;
                activationData.Identifier = identifier;
                activationData.SecurityIdentifier = GetSecurityIdentifier(this._site.WebApplication.Farm);
                activationData.FarmId = this._site.WebApplication.Farm.Id;
                activationData.WebApplicationId = this._site.WebApplication.Id;
                activationData.SiteCollectionId = this._site.ID;
                activationData.Scope = ActivationScope.SiteCollection;
                activationData.ValidUntil = GetValidUntilValue(this._site.RootWeb.Properties[GetValidUntilKey(identifier)]);
            }

            return activationData;
        }

        public ActivationKey LoadKey(string identifier)
        {
            if (this._site == null) throw new InvalidOperationException("Site collection missing.");
            if (string.IsNullOrEmpty(identifier)) throw new ArgumentNullException("identifier");
            // The key is read from the root web property bag under the name derived from the
            // identifier, the same entry SaveActivation writes.
            return GetActivationValue(this._site.RootWeb.Properties[GetActivationKey(identifier)]);
        }

        public void SaveActivation(string identifier, DateTime? validUntil, ActivationKey key)
        {
            if (this._site == null) throw new InvalidOperationException("Site collection missing.");
            if (string.IsNullOrEmpty(identifier)) throw new ArgumentNullException("identifier");
            this._site.RootWeb.Properties[GetValidUntilKey(identifier)] = ActivationProviderBase.FormatValidUntilValue(validUntil);
            this._site.RootWeb.Properties[GetActivationKey(identifier)] = ActivationProviderBase.FormatActivationValue(key);
            // Update on the property bag persists both values written above; without it they
            // remain in memory only.
            this._site.RootWeb.Properties.Update();
        }
    }
}
