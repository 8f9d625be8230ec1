// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory service account.
using System.Security.Principal;

namespace Microsoft.SharePoint.Administration
{
    public class SPProcessAccount
    {
        internal SPProcessAccount(SecurityIdentifier securityIdentifier)
        {
            SecurityIdentifier = securityIdentifier;
        }

        public SecurityIdentifier SecurityIdentifier { get; }
    }
}
