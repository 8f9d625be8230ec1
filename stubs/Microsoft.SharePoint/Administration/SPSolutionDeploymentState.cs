// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory solution's deployment state.
using System;

namespace Microsoft.SharePoint.Administration
{
    [Flags]
    public enum SPSolutionDeploymentState
    {
        NotDeployed = 0,
        GlobalDeployed = 1,
        WebApplicationDeployed = 2
    }
}
