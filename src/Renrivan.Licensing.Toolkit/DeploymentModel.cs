/*
 * Applies a licence in fixed phases. Deploy first activates or deactivates each item whose
 * Activate differs from Activated, then works through every package of the licence, not only the
 * selected items. All downloads of solutions and manuals come first, then every BeginRetract
 * before any EndRetract, then every BeginDeploy before any EndDeploy, and then the manuals. It
 * returns the text from CreateNoteLink. The licence is kept in License for the subclass hooks and
 * must not be null.
 */
using System;
using System.Collections.Generic;
using Renrivan.Licensing.SharePoint;

namespace Renrivan.Licensing.Toolkit
{
    public abstract class DeploymentModel : IDeploymentModel
    {
        protected LicenseData License { get; private set; }

        public string Deploy(LicenseData license, IEnumerable<SelectionViewItem> items)
        {
            License = license;
            // For example, Activate true with Activated false calls Activate(id), the reverse
            // calls Deactivate(id), and equal flags do nothing.
            foreach (var item in items)
                if (item.Activate && !item.Activated)
                    Activate(item.Id);
                else if (!item.Activate && item.Activated)
                    Deactivate(item.Id);
            foreach (var package in License.Packages)
            {
                Download(package.SolutionName);
                Download(package.ManualName);
            }
            foreach (var package in License.Packages)
                BeginRetract(package.SolutionName);
            foreach (var package in License.Packages)
                EndRetract(package.SolutionName);
            foreach (var package in License.Packages)
                BeginDeploy(package.SolutionName);
            foreach (var package in License.Packages)
                EndDeploy(package.SolutionName);
            foreach (var package in License.Packages)
                Manual(package.ManualName);
            return CreateNoteLink();
        }

        protected abstract void Activate(Guid id);
        protected abstract void Deactivate(Guid id);
        protected abstract void Download(string name);
        protected abstract void BeginRetract(string name);
        protected abstract void EndRetract(string name);
        protected abstract void BeginDeploy(string name);
        protected abstract void EndDeploy(string name);
        protected abstract void Manual(string name);
        protected abstract string CreateNoteLink();
    }
}
