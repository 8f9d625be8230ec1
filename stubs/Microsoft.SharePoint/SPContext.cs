// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory context of a request to a site collection.
namespace Microsoft.SharePoint
{
    public class SPContext
    {
        public SPContext(SPSite site)
        {
            Site = site;
        }

        public SPSite Site { get; }
    }
}
