/*
 * Load stores the licence and the view model for the subclass's LoadItems and then calls it; a
 * later Load replaces both.
 */
using Renrivan.Licensing.SharePoint;

namespace Renrivan.Licensing.Toolkit
{
    public abstract class SelectionModel : ISelectionModel
    {
        protected LicenseData License { get; private set; }
        protected SelectionViewModel ViewModel { get; private set; }

        public void Load(LicenseData license, SelectionViewModel viewModel)
        {
            License = license;
            ViewModel = viewModel;
            LoadItems();
        }

        protected abstract void LoadItems();
    }
}
