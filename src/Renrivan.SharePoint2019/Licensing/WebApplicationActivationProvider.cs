/*
 * Keeps license activation state at web application level, storing an expiry value and an
 * activation key per product identifier in the web application's property bag. LoadData combines
 * the web application and farm ids with the stored expiry into the data used for activation.
 * LoadKey reads the stored key. SaveActivation writes both values and persists them through one
 * Update call. Every method requires the identifier because the property names are built from it.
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
    public sealed class WebApplicationActivationProvider : ActivationProviderBase, IActivationProvider
    {
        private SPWebApplication _app;

        public WebApplicationActivationProvider(SPWebApplication app)
        {
            if (app == null) throw new ArgumentNullException("app");
            this._app = app;
        }

        public WebApplicationActivationProvider(SPContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            // Derives the web application from the current request's site collection.
            this._app = context.Site.WebApplication;
        }

        public ActivationData LoadData(string identifier)
        {
            if (this._app == null) throw new InvalidOperationException("Web application missing.");
            if (string.IsNullOrEmpty(identifier)) throw new ArgumentNullException("identifier");
            // Scope is fixed to WebApplication and no server or site collection id is set, so the
            // activation is bound to the farm and this web application.
            return new ActivationData
            {
                Name = this._app.DisplayName,
                Identifier = identifier,
                SecurityIdentifier = GetSecurityIdentifier(this._app.Farm),
                FarmId = this._app.Farm.Id,
                WebApplicationId = this._app.Id,
                Scope = ActivationScope.WebApplication,
                ValidUntil = GetValidUntilValue(this._app.Properties[GetValidUntilKey(identifier)])
            };
        }

        public ActivationKey LoadKey(string identifier)
        {
            if (this._app == null) throw new InvalidOperationException("Web application missing.");
            if (string.IsNullOrEmpty(identifier)) throw new ArgumentNullException("identifier");
            return GetActivationValue(this._app.Properties[GetActivationKey(identifier)]);
        }

        public void SaveActivation(string identifier, DateTime? validUntil, ActivationKey key)
        {
            if (this._app == null) throw new InvalidOperationException("Web application missing.");
            if (string.IsNullOrEmpty(identifier)) throw new ArgumentNullException("identifier");
            this._app.Properties[GetValidUntilKey(identifier)] = FormatValidUntilValue(validUntil);
            this._app.Properties[GetActivationKey(identifier)] = FormatActivationValue(key);
            // Update persists the web application together with both new property values; the two
            // assignments above change only the in-memory object.
            this._app.Update();
        }
    }
}
