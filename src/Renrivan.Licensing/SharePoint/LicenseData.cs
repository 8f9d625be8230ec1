/*
 * A licence as deserialized from the activation server's XML, with its scope, optional expiry,
 * packages and existing activations; both lists start out empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace Renrivan.Licensing.SharePoint
{
    public class LicenseData
    {
        public string Key { get; set; }
        public ActivationScope Scope { get; set; }
        public DateTime? ValidUntil { get; set; }
        public List<PackageData> Packages { get; set; } = new List<PackageData>();
        public List<ActivationData> Activations { get; set; } = new List<ActivationData>();
    }
}
