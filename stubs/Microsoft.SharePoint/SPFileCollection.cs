// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory folder's files, their contents by URL.
using System;
using System.Collections.Generic;

namespace Microsoft.SharePoint
{
    public class SPFileCollection : Dictionary<string, byte[]>
    {
        public void Add(string url, byte[] file, bool overwrite)
        {
            if (!overwrite && ContainsKey(url))
                throw new InvalidOperationException("The file " + url + " exists.");
            this[url] = file;
        }
    }
}
