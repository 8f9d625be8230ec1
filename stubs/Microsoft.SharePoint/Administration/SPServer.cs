// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory server of the farm.
using System;
using System.Collections;

namespace Microsoft.SharePoint.Administration
{
    public class SPServer
    {
        public SPServer(string displayName, string address, SPServerRole role)
        {
            DisplayName = displayName;
            Address = address;
            Role = role;
        }

        public Guid Id { get; } = Guid.NewGuid();
        public string DisplayName { get; }
        public string Address { get; }
        public SPServerRole Role { get; }
        public Hashtable Properties { get; } = new Hashtable();

        public void Update()
        {
        }
    }
}
