/*
 * The platform value that PackageData carries for each package.
 */
namespace Renrivan.Licensing.SharePoint
{
    public enum PackagePlatform
    {
        Server15,
        Server15PS
    }
}
