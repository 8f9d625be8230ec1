// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory server role.
namespace Microsoft.SharePoint.Administration
{
    public enum SPServerRole
    {
        Invalid,
        Application
    }
}
