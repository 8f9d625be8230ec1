/*
 * Drives the licensing toolkit end to end against the in-memory farm and a local server that
 * answers every request with 403. The tests cover the console program's exit code, the requirement
 * checks, the targets listed for each scope, how refusals stop a deployment, and solution
 * redeployment with the manual upload. Several tests change static state such as the local farm,
 * console output and MainViewModel settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Renrivan.Licensing.Server;
using Renrivan.Licensing.SharePoint;
using Renrivan.SharePoint.Licensing;
using Renrivan.SharePoint.Licensing.Tests;
using Xunit;

namespace Renrivan.Licensing.Toolkit.Specific.Tests
{
    public class ToolkitTests
    {
        /// <summary>
        /// The server listens at the toolkit's activation address until disposed, so tests wrap the
        /// calls that must be refused in a using block.
        /// </summary>
        private static ActivationServer StartActivationServer()
        {
            return new ActivationServer(ActivationClient.ActivationAddress.AbsoluteUri);
        }

        /// <summary>
        /// The license is handed to a MainViewModel built with this factory, and the tests read it
        /// back through factory.Main. The view model must therefore be constructed with this same
        /// factory.
        /// </summary>
        private static ModelFactory CreateFactory(ActivationScope scope, PackagePlatform platform)
        {
            var factory = new ModelFactory();
            var license = new LicenseData { Key = "KEY", Scope = scope };
            license.Packages.Add(new PackageData { Identifier = "P1", Platform = platform, SolutionName = "web.wsp", ManualName = "web.pdf" });
            new MainViewModel(factory).LicenseModel = new LicenseModel { License = license };
            return factory;
        }

        [Fact]
        public void StartPrintsTheRefusalOfTheLicence()
        {
            var output = new StringWriter();
            var console = Console.Out;
            // Output is captured here and restored in finally, so a failing assertion doesn't
            // leave later tests writing into this buffer.
            Console.SetOut(output);
            try
            {
                using (StartActivationServer())
                    Assert.Equal(1, Program.Main(new[] { "KEY" }));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("refused", output.ToString());
        }

        [Fact]
        public void RequirementsFollowTheFarmAndTheActivationServer()
        {
            // With the Server15PS platform under the farm scope, CreateRequirements itself throws,
            // before any check runs.
            Assert.Throws<ModelException>(() => CreateFactory(ActivationScope.EntireFarm, PackagePlatform.Server15PS).CreateRequirements());

            var requirements = CreateFactory(ActivationScope.EntireFarm, PackagePlatform.Server15).CreateRequirements();
            // The same requirements object is checked again below, and each Check fills
            // CheckStates afresh. Here it shows the four states with no farm at all.
            SPFarm.Local = null;
            Assert.False(requirements.Check());
            Assert.Equal(new[] { "Fail", "Warn", "Fail", "Fail" }, requirements.CheckStates.Select(s => s.State));

            var farm = TestFarm.Create();
            using (StartActivationServer())
            {
                Assert.False(requirements.Check());
                // With a farm and the server running, the third and fourth checks pass, but the
                // first still fails, so Check stays false.
                Assert.Equal(new[] { "Fail", "Warn", "Ok", "Ok" }, requirements.CheckStates.Select(s => s.State));
                // Clearing the administrators removes the current user that TestFarm added, which
                // turns the third check back to Fail.
                farm.Administrators.Clear();
                requirements.Check();
                Assert.Equal("Fail", requirements.CheckStates[2].State);
            }
        }

        [Fact]
        public void SelectionListsTheTargetsOfEachScope()
        {
            var farm = TestFarm.Create();
            var server = farm.Servers.First();
            var portal = SPWebService.ContentService.WebApplications[0];
            var site = portal.Sites[""];
            var targets = new Dictionary<ActivationScope, object[]>
            {
                [ActivationScope.EntireFarm] = new object[] { farm.Id, "Farm", "Your local farm." },
                [ActivationScope.SingleServer] = new object[] { server.Id, "APP", "app.farm" },
                [ActivationScope.WebApplication] = new object[] { portal.Id, "Portal", "http://portal/" },
                [ActivationScope.SiteCollection] = new object[] { site.ID, "Home", "http://portal/" }
            };
            foreach (var target in targets)
            {
                var factory = CreateFactory(target.Key, PackagePlatform.Server15);
                var license = factory.Main.LicenseModel.License;
                // This freed activation matches every target's ID, so whichever scope is tested
                // finds its item activated and freed. The empty activation matches none and is
                // counted once as foreign.
                license.Activations.Add(new ActivationData { FarmId = farm.Id, ServerId = server.Id, WebApplicationId = portal.Id, SiteCollectionId = site.ID, Freed = true });
                license.Activations.Add(new ActivationData());
                var viewModel = new SelectionViewModel();
                var loaded = 0;
                viewModel.Loaded += (sender, e) => loaded++;
                factory.CreateSelection().Load(license, viewModel);

                // Each scope lists exactly one item, so the DB server and the hidden site are not
                // offered.
                var item = Assert.Single(viewModel.Items);
                Assert.Equal(target.Value.Concat(new object[] { true, true, true }), new object[] { item.Id, item.Name, item.Description, item.Activate, item.Activated, item.Freed });
                Assert.Equal(new[] { 1, 1 }, new[] { viewModel.ForeignActivations, loaded });
            }
        }

        [Fact]
        public void RefusalsOfTheActivationServerStopTheDeployment()
        {
            var farm = TestFarm.Create();
            var factory = CreateFactory(ActivationScope.EntireFarm, PackagePlatform.Server15);
            var license = factory.Main.LicenseModel.License;
            var provider = new EntireFarmActivationProvider(farm);
            using (StartActivationServer())
            {
                // Requesting a new activation under a 403 gives ApplicationException and saves no
                // key for P1.
                var denied = Assert.Throws<ApplicationException>(() => factory.CreateDeployment().Deploy(license, new[] { new SelectionViewItem { Id = farm.Id, Activate = true } }));
                Assert.Equal("Activation denied.", denied.Message);
                Assert.Null(provider.LoadKey("P1"));

                // An already activated target with a stored key meets the refusal as a bare
                // WebException, and the stored key is left as it was.
                provider.SaveActivation("P1", null, ActivationKey.Parse("a2V5"));
                Assert.Throws<WebException>(() => factory.CreateDeployment().Deploy(license, new[] { new SelectionViewItem { Id = farm.Id, Activated = true } }));
                Assert.Equal("a2V5", provider.LoadKey("P1").ToString());

                // Even an empty selection reaches the server, so the refusal still ends the
                // deployment.
                Assert.Throws<WebException>(() => factory.CreateDeployment().Deploy(license, new SelectionViewItem[0]));
            }
        }

        [Fact]
        public void DeploymentReplacesTheSolutionsAndUploadsTheManual()
        {
            var farm = TestFarm.Create();
            var portal = SPWebService.ContentService.WebApplications[0];
            // A fresh temporary folder becomes the static LocalDirectory from which the solution
            // and manual files are taken.
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            MainViewModel.LocalDirectory = directory;
            File.WriteAllText(Path.Combine(directory, "web.wsp"), "<Solution><Assembly DeploymentTarget=\"WebApplication\" /></Solution>");
            File.WriteAllText(Path.Combine(directory, "global.wsp"), "<Solution />");
            File.WriteAllBytes(Path.Combine(directory, "web.pdf"), new byte[] { 1, 2, 3 });
            // Both solutions are installed first, one to the portal and one globally, so the
            // deployment must replace them while keeping each target.
            farm.Solutions.Add(Path.Combine(directory, "web.wsp")).Deploy(DateTime.Now, true, new Collection<SPWebApplication> { portal }, true);
            farm.Solutions.Add(Path.Combine(directory, "global.wsp")).Deploy(DateTime.Now, true, true);
            var license = CreateFactory(ActivationScope.EntireFarm, PackagePlatform.Server15).Main.LicenseModel.License;
            // P2's manual global.pdf is never written, so only web.pdf reaches the manuals folder.
            license.Packages.Add(new PackageData { Identifier = "P2", SolutionName = "global.wsp", ManualName = "global.pdf" });

            // Under compatibility mode the language packs are deployed with the range 14,15, as
            // asserted below.
            MainViewModel.CompatibilityMode = true;
            var link = new DownloadedDeploymentModel().Deploy(license, new SelectionViewItem[0]);
            MainViewModel.CompatibilityMode = false;

            Assert.Equal("http://central:2019/_admin/Solutions.aspx", link);
            var web = farm.Solutions["web.wsp"];
            Assert.Equal(new object[] { SPSolutionDeploymentState.WebApplicationDeployed, portal, "14,15" }, new object[] { web.DeploymentState, web.DeployedWebApplications.Single(), web.GetLanguagePack(0).CompatibilityRange.ToString() });
            var global = farm.Solutions["global.wsp"];
            Assert.Equal(new object[] { SPSolutionDeploymentState.GlobalDeployed, "14,15" }, new object[] { global.DeploymentState, global.GetLanguagePack(0).CompatibilityRange.ToString() });
            // Manuals land in a RenrivanManuals folder of the Central Administration root web,
            // keyed by their folder-relative URL.
            var manuals = SPAdministrationWebApplication.Local.Sites[""].OpenWeb().Folders["RenrivanManuals"].Files;
            Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(manuals).Value);
            Assert.Equal("RenrivanManuals/web.pdf", manuals.Keys.Single());
        }

        /// <summary>
        /// Download does nothing here, so the deployment works from the files already written into
        /// LocalDirectory.
        /// </summary>
        private sealed class DownloadedDeploymentModel : DeploymentModel
        {
            protected override void Download(string name)
            {
            }
        }
    }
}
