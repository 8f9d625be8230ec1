/*
 * Holds the items and the foreign-activation count for a selection; NotifyLoaded raises Loaded and
 * does nothing when no handler is attached.
 */
using System;
using System.Collections.Generic;

namespace Renrivan.Licensing.Toolkit
{
    public class SelectionViewModel
    {
        public event EventHandler Loaded;

        public List<SelectionViewItem> Items { get; } = new List<SelectionViewItem>();
        public int ForeignActivations { get; set; }

        public void NotifyLoaded()
        {
            Loaded?.Invoke(this, EventArgs.Empty);
        }
    }
}
