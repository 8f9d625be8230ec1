/*
 * Fills the given selection view model with items for a licence.
 */
using Renrivan.Licensing.SharePoint;

namespace Renrivan.Licensing.Toolkit
{
    public interface ISelectionModel
    {
        void Load(LicenseData license, SelectionViewModel viewModel);
    }
}
