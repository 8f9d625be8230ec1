/*
 * Runs the SharePoint side of license deployment. Activate and Deactivate talk to the activation
 * server for each package in the license, and they save or clear the result through a provider
 * picked by the license scope. Download fetches a solution package into the local directory. The
 * deploy and retract work is split in two: each Begin method adds the solution or schedules its
 * timer job, and the matching End method waits for that job to finish. So BeginDeploy must run
 * before EndDeploy, and BeginRetract before EndRetract. Manual uploads a local file into a
 * document library on the central administration site.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using Renrivan.Licensing.SharePoint;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

namespace Renrivan.Licensing.Toolkit.Specific
{
    public class DeploymentModel : Renrivan.Licensing.Toolkit.DeploymentModel
    {
        /// <summary>
        /// Handles one package at a time. It first deletes the activation on the server, then
        /// clears the local key and date by saving nulls. If the server call throws, that package's
        /// stored values stay as they are, and the loop stops before the packages after it.
        /// </summary>
        protected override void Deactivate(Guid id)
        {
            var provider = this.CreateProvider(id);
            foreach (var packageData in this.License.Packages)
                using (var client = new ActivationClient())
                {
                    var activationData = provider.LoadData(packageData.Identifier);
                    client.DeleteActivation(this.License.Key, activationData);
                    provider.SaveActivation(packageData.Identifier, null, null);
                }
        }

        /// <summary>
        /// Asks the server for a key for each package and stores it with the license's ValidUntil
        /// date. A null key throws. Any packages that came before it in the loop have already been
        /// saved, and none after it are attempted.
        /// </summary>
        protected override void Activate(Guid id)
        {
            var provider = this.CreateProvider(id);
            foreach (var packageData in this.License.Packages)
                using (var client = new ActivationClient())
                {
                    var activationData = provider.LoadData(packageData.Identifier);
                    var keyValue = client.CreateActivationKey(this.License.Key, activationData);
                    if (keyValue == null)
                        throw new ApplicationException("Activation denied.");
                    provider.SaveActivation(packageData.Identifier, this.License.ValidUntil, ActivationKey.Parse(keyValue));
                }
        }

        protected override void Download(string name)
        {
            // Builds the download address by combining the server's download base address with the
            // package name.
            var solutionAddress = new Uri(ActivationClient.DownloadAddress, name);
            var solutionFile = Path.Combine(MainViewModel.LocalDirectory, name);
            using (var client = new WebClient())
            {
                // Sends the license key as a request header along with the download.
                client.Headers.Add("X-LicenseKey", this.License.Key);
                client.DownloadFile(solutionAddress, solutionFile);
            }
        }

        protected override string CreateNoteLink()
        {
            return SPAdministrationWebApplication.Local.Sites[""].Url.TrimEnd('/') + "/_admin/Solutions.aspx";
        }

        /// <summary>
        /// Looks the solution up by name, ignoring case, and schedules a retraction only if the
        /// solution is currently deployed. If no solution has that name, nothing happens.
        /// </summary>
        protected override void BeginRetract(string name)
        {
            var farm = SPFarm.Local;
            SPSolution solution = null;
            foreach (var entry in farm.Solutions)
                if (name.Equals(entry.Name, StringComparison.OrdinalIgnoreCase))
                {
                    solution = entry;
                    break;
                }
            if (solution != null && solution.Deployed)
                if ((solution.DeploymentState & SPSolutionDeploymentState.WebApplicationDeployed) != 0)
                    solution.Retract(DateTime.Now - TimeSpan.FromDays(1), solution.DeployedWebApplications);
                else
                    solution.Retract(DateTime.Now - TimeSpan.FromDays(1));
        }

        /// <summary>
        /// Waits until the solution is no longer deployed and has no pending job, then removes it
        /// from the farm solution store. The polling has no timeout, so this call blocks for as
        /// long as the retraction job runs.
        /// </summary>
        protected override void EndRetract(string name)
        {
            var farm = SPFarm.Local;
            SPSolution solution = null;
            foreach (var entry in farm.Solutions)
                if (name.Equals(entry.Name, StringComparison.OrdinalIgnoreCase))
                {
                    solution = entry;
                    break;
                }
            if (solution != null)
            {
                while (solution.Deployed || solution.JobExists)
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
                farm.Solutions.Remove(solution.SolutionId);
            }
        }

        /// <summary>
        /// Adds the downloaded file from the local directory to the farm solution store, then
        /// schedules deployment. Whether it targets web applications depends on the package
        /// contents.
        /// </summary>
        protected override void BeginDeploy(string name)
        {
            var farm = SPFarm.Local;
            var solutionFile = Path.Combine(MainViewModel.LocalDirectory, name);
            var solution = farm.Solutions.Add(solutionFile);
            if (solution.ContainsWebApplicationResource)
            {
                var webApplications = new Collection<SPWebApplication>();
                // Collects every content web application so the solution is deployed to all of
                // them, not only some.
                foreach (var webApplication in SPWebService.ContentService.WebApplications)
                    webApplications.Add(webApplication);
                if (!MainViewModel.CompatibilityMode)
                    solution.Deploy(DateTime.Now - TimeSpan.FromDays(1), true, webApplications, true);
                else
                {
                    solution.GetLanguagePack(0).DeployLocal(true, webApplications, true, new SPCompatibilityRange("14,15"));
                    solution.Deploy(DateTime.Now - TimeSpan.FromDays(1), true, webApplications, true);
                }
            }
            else
            {
                if (!MainViewModel.CompatibilityMode)
                    solution.Deploy(DateTime.Now - TimeSpan.FromDays(1), true, true);
                else
                {
                    solution.GetLanguagePack(0).DeployLocal(true, true, new SPCompatibilityRange("14,15"));
                    solution.Deploy(DateTime.Now - TimeSpan.FromDays(1), true, true);
                }
            }
        }

        /// <summary>
        /// Finds the solution by name and polls once a second until it is deployed and no job
        /// remains. It relies on BeginDeploy having already added a solution with that name.
        /// </summary>
        protected override void EndDeploy(string name)
        {
            var farm = SPFarm.Local;
            SPSolution solution = null;
            foreach (var entry in farm.Solutions)
                if (name.Equals(entry.Name, StringComparison.OrdinalIgnoreCase))
                {
                    solution = entry;
                    break;
                }
            while (!solution.Deployed || solution.JobExists)
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// If the file does not exist locally, nothing is uploaded.
        /// </summary>
        protected override void Manual(string name)
        {
            byte[] buffer = null;
            var file = Path.Combine(MainViewModel.LocalDirectory, name);
            if (File.Exists(file))
            {
                buffer = File.ReadAllBytes(file);
                var web = SPAdministrationWebApplication.Local.Sites[""].OpenWeb();
                SPFolder folder = null;
                // A failed folder lookup is taken to mean the library does not exist yet. The
                // library is then created and looked up again. Any exception thrown by the first
                // lookup takes this path.
                try
                {
                    folder = web.Folders["RenrivanManuals"];
                }
                catch
                {
                    // create list if folder missing
                    web.Lists.Add("RENRIVAN User Manuals", null, "RenrivanManuals", "00BFEA71-E717-4E80-AA17-D0C71B360101", (int)SPListTemplateType.DocumentLibrary, "100");
                    folder = web.Folders["RenrivanManuals"];
                }
                // The final argument is true, so a manual already in the library under the same
                // name is overwritten.
                folder.Files.Add(folder.Url + "/" + name, buffer, true);
            }
        }

        /// <summary>
        /// Maps the license scope to a provider and reads the id according to that scope. For
        /// SingleServer it is a server id, for WebApplication a farm object id, and for
        /// SiteCollection a site id. EntireFarm ignores the id. Any other scope throws.
        /// </summary>
        private IActivationProvider CreateProvider(Guid id)
        {
            switch (this.License.Scope)
            {
                case ActivationScope.EntireFarm:
                    return new Renrivan.SharePoint.Licensing.EntireFarmActivationProvider(SPFarm.Local);
                case ActivationScope.SingleServer:
                    return new Renrivan.SharePoint.Licensing.SingleServerActivationProvider(SPFarm.Local, SPFarm.Local.Servers[id]);
                case ActivationScope.WebApplication:
                    return new Renrivan.SharePoint.Licensing.WebApplicationActivationProvider((SPWebApplication)SPFarm.Local.GetObject(id));
                case ActivationScope.SiteCollection:
                    // Sets a static flag from the first package's platform before the provider is
                    // created. This flag is shared by every site collection provider, and it
                    // requires the license to have at least one package.
                    Renrivan.SharePoint.Licensing.SiteCollectionActivationProvider.SandBox = this.License.Packages[0].Platform == PackagePlatform.Server15PS;
                    return new Renrivan.SharePoint.Licensing.SiteCollectionActivationProvider(new SPSite(id));
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
