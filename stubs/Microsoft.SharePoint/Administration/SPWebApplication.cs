// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory web application at an address.
using System;
using System.Collections;

namespace Microsoft.SharePoint.Administration
{
    public class SPWebApplication
    {
        private readonly Uri _address;

        public SPWebApplication(SPFarm farm, string displayName, Uri address)
        {
            Farm = farm;
            DisplayName = displayName;
            _address = address;
            Sites = new SPSiteCollection(this);
        }

        public Guid Id { get; } = Guid.NewGuid();
        public string DisplayName { get; }
        public SPFarm Farm { get; }
        public Hashtable Properties { get; } = new Hashtable();
        public SPSiteCollection Sites { get; }

        public void Update()
        {
        }

        public Uri GetResponseUri(SPUrlZone zone)
        {
            return _address;
        }
    }
}
