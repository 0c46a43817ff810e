/*
 * Keeps a list of figure editors and raises Added and Removed so listeners can hook or unhook each
 * editor as it enters or leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    class SimpleProfileFigureEditorCollection : IEnumerable<ISimpleProfileFigureEditor>
    {
        private List<ISimpleProfileFigureEditor> collection = new List<ISimpleProfileFigureEditor>();

        public event EventHandler<MD3EventArgs<ISimpleProfileFigureEditor>> Added;
        public event EventHandler<MD3EventArgs<ISimpleProfileFigureEditor>> Removed;

        public IEnumerator<ISimpleProfileFigureEditor> GetEnumerator() => collection.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => collection.GetEnumerator();

        public void Add(ISimpleProfileFigureEditor item)
        {
            // Duplicates are not rejected; adding the same editor twice raises Added twice.
            collection.Add(item);
            Added?.Invoke(this, new MD3EventArgs<ISimpleProfileFigureEditor>(item));
        }

        public void Remove(ISimpleProfileFigureEditor item)
        {
            // Removed fires only when the item was actually in the list.
            if (collection.Remove(item))
                Removed?.Invoke(this, new MD3EventArgs<ISimpleProfileFigureEditor>(item));
        }

        public void Clear()
        {
            // The snapshot lets Removed fire for every editor after the list is emptied, so
            // handlers already see an empty collection.
            var list = this.ToList();
            collection.Clear();
            list.ForEach(e => Removed?.Invoke(this, new MD3EventArgs<ISimpleProfileFigureEditor>(e)));
        }
    }
}
