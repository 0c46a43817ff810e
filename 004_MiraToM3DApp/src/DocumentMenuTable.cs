/*
 * Keeps a table from document forms to their menu items and raises Added or Removed after each
 * successful change, passing the form and its item in DocumentMenuTableEventArgs. Lookups and the
 * Keys and Values views read the one private dictionary, so they follow later changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp
{
    public class DocumentMenuTable
    {
        public event EventHandler Added;
        public event EventHandler Removed;

        /// <summary>
        /// Throws KeyNotFoundException for a form not in the table, so callers check ContainsKey
        /// first.
        /// </summary>
        public ToolStripMenuItem this[IDocumentForm key] { get { return documentMenuItems[key]; } }

        public Dictionary<IDocumentForm, ToolStripMenuItem>.KeyCollection Keys { get { return documentMenuItems.Keys; } }
        public Dictionary<IDocumentForm, ToolStripMenuItem>.ValueCollection Values { get { return documentMenuItems.Values; } }

        public bool ContainsKey(IDocumentForm key) { return documentMenuItems.ContainsKey(key); }

        public void Add(IDocumentForm key, ToolStripMenuItem value)
        {
            // A duplicate form throws here, before Added is raised, so subscribers only hear of
            // new entries.
            documentMenuItems.Add(key, value);

            if (Added != null) Added(this, new DocumentMenuTableEventArgs(key, value));
        }

        public bool Remove(IDocumentForm key)
        {
            // The item is read before removal so the Removed event can still report it.
            ToolStripMenuItem value = null;
            if (this.ContainsKey(key)) value = this[key];

            bool b = documentMenuItems.Remove(key);
            if (b && Removed != null) Removed(this, new DocumentMenuTableEventArgs(key, value));

            return b;
        }

        public class DocumentMenuTableEventArgs : EventArgs
        {
            public readonly IDocumentForm Key;
            public readonly ToolStripMenuItem Value;

            public DocumentMenuTableEventArgs(IDocumentForm key, ToolStripMenuItem value)
            {
                Key = key;
                Value = value;
            }
        }

        private readonly Dictionary<IDocumentForm, ToolStripMenuItem> documentMenuItems = new Dictionary<IDocumentForm, ToolStripMenuItem>();
    }
}
