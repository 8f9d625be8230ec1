// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory list of the farm's servers, indexed by id.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.SharePoint.Administration
{
    public class SPServerCollection : KeyedCollection<Guid, SPServer>
    {
        protected override Guid GetKeyForItem(SPServer item)
        {
            return item.Id;
        }
    }
}
