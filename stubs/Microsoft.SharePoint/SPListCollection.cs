// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory web's lists, of which only the root folder is kept.
using System;

namespace Microsoft.SharePoint
{
    public class SPListCollection
    {
        private readonly SPWeb _web;

        internal SPListCollection(SPWeb web)
        {
            _web = web;
        }

        public Guid Add(string title, string description, string url, string featureId, int templateType, string docTemplateType)
        {
            _web.Folders.Add(url, new SPFolder(url));
            return Guid.NewGuid();
        }
    }
}
