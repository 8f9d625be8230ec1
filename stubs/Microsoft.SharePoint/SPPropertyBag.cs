// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory property bag of a web.
using System.Collections.Specialized;

namespace Microsoft.SharePoint
{
    public class SPPropertyBag : StringDictionary
    {
        public void Update()
        {
        }
    }
}
