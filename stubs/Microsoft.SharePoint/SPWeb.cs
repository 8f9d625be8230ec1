// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory web with the permissions that the current user holds on it.
using System.Collections.Generic;

namespace Microsoft.SharePoint
{
    public class SPWeb
    {
        private readonly SPBasePermissions _currentUserPermissions;

        internal SPWeb(string title, SPBasePermissions currentUserPermissions)
        {
            Title = title;
            _currentUserPermissions = currentUserPermissions;
            Lists = new SPListCollection(this);
        }

        public string Title { get; }
        public SPPropertyBag Properties { get; } = new SPPropertyBag();
        public Dictionary<string, SPFolder> Folders { get; } = new Dictionary<string, SPFolder>();
        public SPListCollection Lists { get; }

        public bool DoesUserHavePermissions(SPBasePermissions permissions)
        {
            return (_currentUserPermissions & permissions) == permissions;
        }
    }
}
