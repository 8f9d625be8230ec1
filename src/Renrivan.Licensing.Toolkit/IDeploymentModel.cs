/*
 * Contract for applying a licence's selected activations and packages; the console tool prints the
 * returned text.
 */
using System.Collections.Generic;
using Renrivan.Licensing.SharePoint;

namespace Renrivan.Licensing.Toolkit
{
    public interface IDeploymentModel
    {
        string Deploy(LicenseData license, IEnumerable<SelectionViewItem> items);
    }
}
