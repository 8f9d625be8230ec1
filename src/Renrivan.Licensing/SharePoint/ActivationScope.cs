/*
 * The level at which an activation or licence applies, from the whole farm down to one site
 * collection.
 */
namespace Renrivan.Licensing.SharePoint
{
    public enum ActivationScope
    {
        EntireFarm,
        SingleServer,
        WebApplication,
        SiteCollection
    }
}
