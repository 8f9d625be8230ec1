// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory set of permissions.
using System;

namespace Microsoft.SharePoint
{
    [Flags]
    public enum SPBasePermissions : ulong
    {
        EmptyMask = 0,
        FullMask = 0x7FFFFFFFFFFFFFFF
    }
}
