/*
 * Builds a fresh in-memory farm and installs it as the shared local farm, which the content
 * service and Central Administration lookups read. Each call replaces that static state, so the
 * assembly turns off parallel tests to keep one test's farm from being swapped out under another.
 */
using System;
using System.Security.Principal;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Renrivan.SharePoint.Licensing.Tests
{
    internal static class TestFarm
    {
        /// <summary>
        /// Expected security-identifier text that ProviderTests compares with what the providers
        /// report.
        /// </summary>
        public const string ServiceAccountHex = "010500000000000515000000010000000200000003000000F4010000";

        public static SPFarm Create()
        {
            var farm = new SPFarm("Farm", new SecurityIdentifier("S-1-5-21-1-2-3-500"), new Uri("http://central:2019/"));
            // This must come before the content service and Central Administration calls below,
            // since they reach their objects through SPFarm.Local.
            SPFarm.Local = farm;
            // ToolkitTests clears this list to make the administrator check fail.
            farm.Administrators.Add(Environment.UserName);
            farm.Servers.Add(new SPServer("APP", "app.farm", SPServerRole.Application));
            farm.Servers.Add(new SPServer("DB", "db.farm", SPServerRole.Invalid));
            var portal = new SPWebApplication(farm, "Portal", new Uri("http://portal/"));
            SPWebService.ContentService.WebApplications.Add(portal);
            portal.Sites.Add("", "Home", SPBasePermissions.FullMask);
            // With an empty mask the current user holds no permission here, so any non-empty
            // permission check on this site fails.
            portal.Sites.Add("sites/hidden", "Hidden", SPBasePermissions.EmptyMask);
            SPAdministrationWebApplication.Local.Sites.Add("", "Central Administration", SPBasePermissions.FullMask);
            return farm;
        }
    }
}
