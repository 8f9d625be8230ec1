// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory content service of the local farm.
using System.Collections.Generic;

namespace Microsoft.SharePoint.Administration
{
    public class SPWebService
    {
        public static SPWebService ContentService
        {
            get { return SPFarm.Local.ContentService; }
        }

        public List<SPWebApplication> WebApplications { get; } = new List<SPWebApplication>();
    }
}
