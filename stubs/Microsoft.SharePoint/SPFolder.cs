// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory folder of a web.
namespace Microsoft.SharePoint
{
    public class SPFolder
    {
        internal SPFolder(string url)
        {
            Url = url;
        }

        public string Url { get; }
        public SPFileCollection Files { get; } = new SPFileCollection();
    }
}
