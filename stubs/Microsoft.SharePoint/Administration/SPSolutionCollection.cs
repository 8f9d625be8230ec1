// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory solution store of the farm, by name.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Microsoft.SharePoint.Administration
{
    public class SPSolutionCollection : KeyedCollection<string, SPSolution>
    {
        internal SPSolutionCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public SPSolution Add(string path)
        {
            // Reads the file as plain text, unlike SharePoint, which unpacks the .wsp cabinet and
            // reads its manifest.
            var manifest = File.ReadAllText(path);
            var solution = new SPSolution(Path.GetFileName(path), manifest.Contains("DeploymentTarget=\"WebApplication\""));
            Add(solution);
            return solution;
        }

        public void Remove(Guid id)
        {
            var solution = this.First(s => s.SolutionId == id);
            if (solution.Deployed)
                throw new InvalidOperationException("The solution " + solution.Name + " is deployed.");
            Remove(solution);
        }

        protected override string GetKeyForItem(SPSolution item)
        {
            return item.Name;
        }
    }
}
