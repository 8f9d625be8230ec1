/*
 * Supplies the toolkit's models. The requirements, selection and deployment models are each a
 * single instance made when the factory is created. The license agreement, proxy, license and
 * login creators all throw, and LoginRequired is false. Before returning the requirements model,
 * the factory checks that the loaded license targets the expected platform. That check reads Main,
 * so Main must be set before CreateRequirements is called.
 */
using System;
using Renrivan.Licensing.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint;

namespace Renrivan.Licensing.Toolkit.Specific
{
    public class ModelFactory : IModelFactoy
    {
        /// <summary>
        /// Each call returns this same instance, so any state it holds carries over between calls.
        /// </summary>
        private IRequirementsModel _requirements = new RequirementsModel();
        private ISelectionModel _selection = new SelectionModel();
        private IDeploymentModel _deployment = new DeploymentModel();

        public IMainModel Main { get; set; }
        public bool LoginRequired { get { return false; } }

        public ILicenseAgreementModel CreateLicenseAgreement()
        {
            throw new NotImplementedException();
        }

        public IProxyModel CreateProxy()
        {
            throw new NotImplementedException();
        }

        public ILicenseModel CreateLicense()
        {
            throw new NotImplementedException();
        }

        public ILoginModel CreateLogin()
        {
            throw new NotImplementedException();
        }

        public IRequirementsModel CreateRequirements()
        {
            this.CheckPlatform();
            return _requirements;
        }

        public ISelectionModel CreateSelection()
        {
            return _selection;
        }

        public IDeploymentModel CreateDeployment()
        {
            return _deployment;
        }

        /// <summary>
        /// Only the first package's platform is checked. Any value other than Server15 throws,
        /// asking for a toolkit restart.
        /// </summary>
        private void CheckPlatform()
        {
            if (this.Main.LicenseModel.License.Packages[0].Platform != PackagePlatform.Server15)
                throw new ModelException("Wrong platform loaded. Toolkit restart required.");
        }
    }
}
