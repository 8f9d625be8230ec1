// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory URL zone.
namespace Microsoft.SharePoint.Administration
{
    public enum SPUrlZone
    {
        Default
    }
}
