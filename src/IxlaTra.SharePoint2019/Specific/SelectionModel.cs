/*
 * Fills the selection list with activation targets that match the license scope: the local farm,
 * each server, each web application, or each site collection. Every target that already has a
 * license activation with its id is marked as activated and pre-selected, and its Freed value is
 * copied over. Activations that match no listed target are counted as foreign. Items are added to
 * the existing list, which this code does not clear.
 */
using System.Linq;
using Renrivan.Licensing.SharePoint;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

namespace Renrivan.Licensing.Toolkit.Specific
{
    public class SelectionModel : Renrivan.Licensing.Toolkit.SelectionModel
    {
        protected override void LoadItems()
        {
            // An unknown scope adds no items. In that case every activation is counted as foreign.
            switch (License.Scope)
            {
                case ActivationScope.EntireFarm:
                    LoadFarm();
                    break;
                case ActivationScope.SingleServer:
                    LoadServer();
                    break;
                case ActivationScope.WebApplication:
                    LoadWebApp();
                    break;
                case ActivationScope.SiteCollection:
                    LoadSite();
                    break;
            }
            var activationsCount = License.Activations.Count();
            var localActivationsCount = ViewModel.Items.Where(i => i.Activated).Count();
            // The total activation count minus the matched items gives the foreign count. For
            // example, 5 activations with 2 matched gives 3. Two activations for the same farm id
            // give a count of 2 with 1 matched, so the duplicate counts as foreign.
            ViewModel.ForeignActivations = activationsCount - localActivationsCount;
            ViewModel.NotifyLoaded();
        }

        private void LoadFarm()
        {
            var farm = SPFarm.Local;
            var item = new SelectionViewItem()
            {
                Id = farm.Id,
                Name = farm.DisplayName,
                Description = "Your local farm."
            };
            // If several activations share the id, only the first one's Freed value is used.
            var activation = License.Activations.Where(a => a.FarmId == item.Id).FirstOrDefault();
            if (activation != null)
            {
                item.Activate = true;
                item.Activated = true;
                item.Freed = activation.Freed;
            }
            ViewModel.Items.Add(item);
        }

        private void LoadServer()
        {
            foreach (var server in SPFarm.Local.Servers)
            {
                // Servers with the Invalid role are left out of the list.
                if (server.Role == SPServerRole.Invalid)
                    continue;
                var item = new SelectionViewItem()
                {
                    Id = server.Id,
                    Name = server.DisplayName,
                    Description = server.Address
                };
                var activation = License.Activations.Where(a => a.ServerId == item.Id).FirstOrDefault();
                if (activation != null)
                {
                    item.Activate = true;
                    item.Activated = true;
                    item.Freed = activation.Freed;
                }
                ViewModel.Items.Add(item);
            }
        }

        private void LoadWebApp()
        {
            foreach (var webApp in SPWebService.ContentService.WebApplications)
            {
                var item = new SelectionViewItem()
                {
                    Id = webApp.Id,
                    Name = webApp.DisplayName,
                    Description = webApp.GetResponseUri(SPUrlZone.Default).AbsoluteUri
                };
                var activation = License.Activations.Where(a => a.WebApplicationId == item.Id).FirstOrDefault();
                if (activation != null)
                {
                    item.Activate = true;
                    item.Activated = true;
                    item.Freed = activation.Freed;
                }
                ViewModel.Items.Add(item);
            }
        }

        /// <summary>
        /// Lists only site collections whose root web grants the current user the full permission
        /// mask. Each site is disposed when its iteration ends, including when it is skipped.
        /// </summary>
        private void LoadSite()
        {
            foreach (var webApp in SPWebService.ContentService.WebApplications)
                foreach (SPSite site in webApp.Sites)
                using (site)
                {
                    if (!site.RootWeb.DoesUserHavePermissions(SPBasePermissions.FullMask))
                        continue;
                    var item = new SelectionViewItem()
                    {
                        Id = site.ID,
                        Name = site.RootWeb.Title,
                        Description = site.Url
                    };
                    var activation = License.Activations.Where(a => a.SiteCollectionId == item.Id).FirstOrDefault();
                    if (activation != null)
                    {
                        item.Activate = true;
                        item.Activated = true;
                        item.Freed = activation.Freed;
                    }
                    ViewModel.Items.Add(item);
                }
        }
    }
}
