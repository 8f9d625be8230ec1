// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory farm solution whose timer jobs are done at once.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.SharePoint.Administration
{
    public class SPSolution
    {
        private readonly SPSolutionLanguagePack _languagePack = new SPSolutionLanguagePack();

        internal SPSolution(string name, bool containsWebApplicationResource)
        {
            Name = name;
            ContainsWebApplicationResource = containsWebApplicationResource;
        }

        public Guid SolutionId { get; } = Guid.NewGuid();
        public string Name { get; }
        public bool ContainsWebApplicationResource { get; }
        public SPSolutionDeploymentState DeploymentState { get; private set; }
        public Collection<SPWebApplication> DeployedWebApplications { get; } = new Collection<SPWebApplication>();

        public bool Deployed
        {
            get { return DeploymentState != SPSolutionDeploymentState.NotDeployed; }
        }

        public bool JobExists
        {
            // JobExists is always false in this stub; in SharePoint it is true while a deployment
            // or retraction job is pending.
            get { return false; }
        }

        public SPSolutionLanguagePack GetLanguagePack(int language)
        {
            return _languagePack;
        }

        /// <summary>
        /// The date, globalInstall and force arguments are all ignored here.
        /// </summary>
        public void Deploy(DateTime dateToDeploy, bool globalInstall, bool force)
        {
            DeploymentState = SPSolutionDeploymentState.GlobalDeployed;
        }

        public void Deploy(DateTime dateToDeploy, bool globalInstall, Collection<SPWebApplication> webApplications, bool force)
        {
            foreach (var webApplication in webApplications)
                DeployedWebApplications.Add(webApplication);
            DeploymentState = SPSolutionDeploymentState.WebApplicationDeployed;
        }

        public void Retract(DateTime dateToRetract)
        {
            DeployedWebApplications.Clear();
            DeploymentState = SPSolutionDeploymentState.NotDeployed;
        }

        public void Retract(DateTime dateToRetract, Collection<SPWebApplication> webApplications)
        {
            foreach (var webApplication in webApplications.ToList())
                DeployedWebApplications.Remove(webApplication);
            if (DeployedWebApplications.Count == 0)
                DeploymentState = SPSolutionDeploymentState.NotDeployed;
        }
    }
}
