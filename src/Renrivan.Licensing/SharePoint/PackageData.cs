/*
 * One package of a licence: DeploymentModel downloads its solution and manual, then retracts and
 * redeploys the solution.
 */
namespace Renrivan.Licensing.SharePoint
{
    public class PackageData
    {
        public string Identifier { get; set; }
        public PackagePlatform Platform { get; set; }
        public string SolutionName { get; set; }
        public string ManualName { get; set; }
    }
}
