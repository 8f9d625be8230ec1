// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory list of a web application's site collections, by their relative URL ("" for the root).
using System;
using System.Collections.ObjectModel;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint
{
    public class SPSiteCollection : KeyedCollection<string, SPSite>
    {
        private readonly SPWebApplication _webApplication;

        internal SPSiteCollection(SPWebApplication webApplication)
        {
            _webApplication = webApplication;
        }

        public SPSite Add(string url, string title, SPBasePermissions currentUserPermissions)
        {
            var site = new SPSite(_webApplication, url, new SPWeb(title, currentUserPermissions));
            Add(site);
            return site;
        }

        protected override string GetKeyForItem(SPSite item)
        {
            return _webApplication.GetResponseUri(SPUrlZone.Default).MakeRelativeUri(new Uri(item.Url)).OriginalString;
        }
    }
}
