/*
 * One selectable item: Activated is its current state and Activate the wanted one, and
 * DeploymentModel acts only where the two differ.
 */
using System;

namespace Renrivan.Licensing.Toolkit
{
    public class SelectionViewItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Activate { get; set; }
        public bool Activated { get; set; }
        public bool Freed { get; set; }
    }
}
