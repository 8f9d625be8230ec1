/*
 * Reads and writes license activation state for one SharePoint server. It keeps an expiry value
 * and an activation key per product identifier in the server's property bag. LoadData builds the
 * activation description from the server and farm ids plus the stored expiry. LoadKey returns the
 * stored key. SaveActivation writes both values and persists them with one Update call. Property
 * names come from the base class helpers, so all three methods must get the same identifier to
 * reach the same entries.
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
    public sealed class SingleServerActivationProvider : ActivationProviderBase, IActivationProvider
    {
        private SPServer _server;
        private SPFarm _farm;

        /// <summary>
        /// Binds the provider to an explicit farm and server; both are required because LoadData
        /// reads ids from each.
        /// </summary>
        public SingleServerActivationProvider(SPFarm farm, SPServer server)
        {
            if (farm == null) throw new ArgumentNullException("farm");
            if (server == null) throw new ArgumentNullException("server");
            this._farm = farm;
            this._server = server;
        }

        /// <summary>
        /// Takes the farm from the current request's site collection, so only the server has to be
        /// supplied.
        /// </summary>
        public SingleServerActivationProvider(SPContext context, SPServer server)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (server == null) throw new ArgumentNullException("server");
            this._farm = context.Site.WebApplication.Farm;
            this._server = server;
        }

        public ActivationData LoadData(string identifier)
        {
            if (this._server == null) throw new InvalidOperationException("Server missing.");
            if (this._farm == null) throw new InvalidOperationException("Farm missing.");
            // A null or empty identifier is rejected before any property name is built from it.
            if (string.IsNullOrEmpty(identifier)) throw new ArgumentNullException("identifier");
            // ValidUntil is parsed from the server property that SaveActivation writes;
            // SecurityIdentifier is derived from the farm, and Scope is fixed to SingleServer with
            // no web application or site collection id set.
            return new ActivationData
            {
                Name = this._server.DisplayName,
                Identifier = identifier,
                SecurityIdentifier = GetSecurityIdentifier(this._farm),
                FarmId = this._farm.Id,
                ServerId = this._server.Id,
                Scope = ActivationScope.SingleServer,
                ValidUntil = GetValidUntilValue(this._server.Properties[GetValidUntilKey(identifier)])
            };
        }

        public ActivationKey LoadKey(string identifier)
        {
            if (this._server == null) throw new InvalidOperationException("Server missing.");
            if (string.IsNullOrEmpty(identifier)) throw new ArgumentNullException("identifier");
            // Only the server is read here, so unlike LoadData this method does not check the
            // farm.
            return GetActivationValue(this._server.Properties[GetActivationKey(identifier)]);
        }

        public void SaveActivation(string identifier, DateTime? validUntil, ActivationKey key)
        {
            if (this._server == null) throw new InvalidOperationException("Server missing.");
            if (string.IsNullOrEmpty(identifier)) throw new ArgumentNullException("identifier");
            // Both properties are first set on the in-memory server object; the Update call below
            // persists them together, and without it the new values would not be stored.
            this._server.Properties[GetValidUntilKey(identifier)] = FormatValidUntilValue(validUntil);
            this._server.Properties[GetActivationKey(identifier)] = FormatActivationValue(key);
            this._server.Update();
        }
    }
}
