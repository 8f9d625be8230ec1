/*
 * Checks the four activation providers against the in-memory farm from TestFarm. It covers what
 * LoadData reports for each scope, and that a saved key and expiry read back and are cleared by
 * nulls. It also covers how an empty identifier and malformed key text are refused. Tests that
 * need a farm call TestFarm.Create first, so each starts from the same servers, portal and sites.
 */
using System;
using System.Linq;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Renrivan.Licensing;
using Renrivan.Licensing.SharePoint;
using Xunit;

namespace Renrivan.SharePoint.Licensing.Tests
{
    public class ProviderTests
    {
        [Fact]
        public void LoadDataDescribesEachScope()
        {
            var farm = TestFarm.Create();
            var server = farm.Servers.First();
            var portal = SPWebService.ContentService.WebApplications[0];
            var site = portal.Sites[""];

            // The farm provider here is built from a request context rather than from the farm,
            // yet it still reports the local farm's name, ID and service account.
            var data = new EntireFarmActivationProvider(new SPContext(site)).LoadData("P1");
            Assert.Equal(new object[] { "Farm", "P1", TestFarm.ServiceAccountHex, farm.Id, ActivationScope.EntireFarm }, new object[] { data.Name, data.Identifier, data.SecurityIdentifier, data.FarmId, data.Scope });

            data = new SingleServerActivationProvider(farm, server).LoadData("P1");
            Assert.Equal(new object[] { "APP", farm.Id, server.Id, ActivationScope.SingleServer }, new object[] { data.Name, data.FarmId, data.ServerId, data.Scope });

            data = new WebApplicationActivationProvider(portal).LoadData("P1");
            Assert.Equal(new object[] { "Portal", TestFarm.ServiceAccountHex, farm.Id, portal.Id, ActivationScope.WebApplication }, new object[] { data.Name, data.SecurityIdentifier, data.FarmId, data.WebApplicationId, data.Scope });

            // A site opened by ID is looked up again through the content service's web
            // applications, so it still carries the root web titled Home.
            data = new SiteCollectionActivationProvider(new SPSite(site.ID)).LoadData("P1");
            Assert.Equal(new object[] { "Home", TestFarm.ServiceAccountHex, farm.Id, portal.Id, site.ID, ActivationScope.SiteCollection }, new object[] { data.Name, data.SecurityIdentifier, data.FarmId, data.WebApplicationId, data.SiteCollectionId, data.Scope });

            // SandBox is static, so the finally block resets it; otherwise a failed load would
            // leave later providers in sandbox mode.
            SiteCollectionActivationProvider.SandBox = true;
            try
            {
                data = new SiteCollectionActivationProvider(site).LoadData("P1");
            }
            finally
            {
                SiteCollectionActivationProvider.SandBox = false;
            }
            // In sandbox mode the name becomes the site URL and the security identifier the fixed
            // text BOX. The farm and web application IDs are empty, and only the site collection
            // ID is kept.
            Assert.Equal(new object[] { "http://portal/", "BOX", Guid.Empty, Guid.Empty, site.ID }, new object[] { data.Name, data.SecurityIdentifier, data.FarmId, data.WebApplicationId, data.SiteCollectionId });
        }

        [Fact]
        public void SavedActivationIsReadBackAndClearedByNulls()
        {
            var farm = TestFarm.Create();
            var portal = SPWebService.ContentService.WebApplications[0];
            var providers = new IActivationProvider[]
            {
                new EntireFarmActivationProvider(farm),
                new SingleServerActivationProvider(farm, farm.Servers.First()),
                new WebApplicationActivationProvider(portal),
                new SiteCollectionActivationProvider(portal.Sites[""])
            };
            foreach (var provider in providers)
            {
                // Keys and expiries are kept per identifier, so P1 reads back while P2, never
                // saved, gives a null key.
                provider.SaveActivation("P1", new DateTime(2027, 3, 31), ActivationKey.Parse("a2V5"));
                Assert.Equal("a2V5", provider.LoadKey("P1").ToString());
                Assert.Equal(new DateTime(2027, 3, 31), provider.LoadData("P1").ValidUntil);
                Assert.Null(provider.LoadKey("P2"));

                // Saving nulls for both values leaves no key behind, so the same call that stores
                // an activation also clears it.
                provider.SaveActivation("P1", null, null);
                Assert.Null(provider.LoadKey("P1"));
                Assert.Null(provider.LoadData("P1").ValidUntil);
            }
        }

        [Fact]
        public void EmptyIdentifierIsRefused()
        {
            // xUnit's Assert.Throws needs the exact type, so an empty identifier must raise
            // ArgumentNullException itself, not a plain ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new EntireFarmActivationProvider(TestFarm.Create()).LoadKey(""));
        }

        [Fact]
        public void ActivationKeyKeepsItsTextAndRefusesMalformedText()
        {
            // Parse keeps the text it was given, so ToString round-trips it unchanged.
            Assert.Equal("AAECAwQ=", ActivationKey.Parse("AAECAwQ=").ToString());
            Assert.Throws<FormatException>(() => ActivationKey.Parse("not a key!"));
        }
    }
}
