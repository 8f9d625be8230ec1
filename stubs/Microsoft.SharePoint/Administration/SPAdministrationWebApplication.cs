// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory Central Administration of the local farm.
using System;

namespace Microsoft.SharePoint.Administration
{
    public class SPAdministrationWebApplication : SPWebApplication
    {
        internal SPAdministrationWebApplication(SPFarm farm, Uri address)
            : base(farm, "SharePoint Central Administration", address)
        {
        }

        public static SPAdministrationWebApplication Local
        {
            get { return SPFarm.Local.AdministrationWebApplication; }
        }
    }
}
