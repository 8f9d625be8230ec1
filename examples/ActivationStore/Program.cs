// Does the host's part for one provider: a stand-in farm with a site collection, whose activation is kept and read back.
using System;
using System.Security.Principal;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Renrivan.Licensing;
using Renrivan.SharePoint.Licensing;

namespace Renrivan.Licensing.Examples
{
    /// <summary>
    /// Builds the farm, then the web application, then the site, since each takes the one before
    /// it, and then reads, saves and rereads one activation through the provider.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var farm = new SPFarm("Example farm", new SecurityIdentifier("S-1-5-21-1004336348-1177238915-682003330-512"), new Uri("http://central.example/"));
            // Local is a static property, so this farm stays set for everything that runs after
            // this line in the process.
            SPFarm.Local = farm;
            var webApplication = new SPWebApplication(farm, "Example portal", new Uri("http://portal.example/"));
            SPWebService.ContentService.WebApplications.Add(webApplication);
            var site = webApplication.Sites.Add("", "Example site", SPBasePermissions.FullMask);

            var provider = new SiteCollectionActivationProvider(new SPContext(site));
            var data = provider.LoadData("ExamplePackage");
            Console.WriteLine("{0} {1} {2} farm {3} web application {4} site {5}", data.Scope, data.Name, data.SecurityIdentifier, data.FarmId, data.WebApplicationId, data.SiteCollectionId);

            // The key text must be Base64: Parse decodes it to bytes and throws FormatException on
            // any other text.
            provider.SaveActivation("ExamplePackage", new DateTime(2027, 12, 31), ActivationKey.Parse("RXhhbXBsZSBrZXk="));
            // LoadData is called again because the data read earlier predates the save; the key
            // prints through ToString as Base64 again, and a null ValidUntil prints as empty text.
            Console.WriteLine("Saved key {0}, valid until {1:yyyy-MM-dd}", provider.LoadKey("ExamplePackage"), provider.LoadData("ExamplePackage").ValidUntil);
        }
    }
}
