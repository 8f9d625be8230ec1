/*
 * One activation record, locating it by farm, server, web application and site collection IDs
 * together with its scope; ActivationClient sends it as an XML body, and LicenseData lists records
 * of this type.
 */
using System;

namespace Renrivan.Licensing.SharePoint
{
    public class ActivationData
    {
        public string Name { get; set; }
        public string Identifier { get; set; }
        public string SecurityIdentifier { get; set; }
        public Guid FarmId { get; set; }
        public Guid ServerId { get; set; }
        public Guid WebApplicationId { get; set; }
        public Guid SiteCollectionId { get; set; }
        public ActivationScope Scope { get; set; }
        public DateTime? ValidUntil { get; set; }
        public bool Freed { get; set; }
    }
}
