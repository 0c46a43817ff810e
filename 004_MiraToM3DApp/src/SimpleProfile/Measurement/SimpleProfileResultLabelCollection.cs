/*
 * Stores result labels in insertion order and serves as the finder the measurement director uses
 * to get a result's labels. Find scans the whole list, comparing each label's Result with == to
 * the given result. Duplicates are allowed, and Remove drops only the first match.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    internal class SimpleProfileResultLabelCollection : IEnumerable<SimpleProfileResultLabel>, ISimpleProfileResultLabelFinder
    {
        private List<SimpleProfileResultLabel> collection = new List<SimpleProfileResultLabel>();

        public IEnumerator<SimpleProfileResultLabel> GetEnumerator()
        {
            return this.collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.collection.GetEnumerator();
        }

        /// <summary>
        /// ToArray takes a snapshot, so later Add or Remove calls do not change what a caller
        /// enumerates; a result with no labels gives an empty array.
        /// </summary>
        public IEnumerable<SimpleProfileResultLabel> Find(ISimpleProfileResult result)
        {
            return this.collection.Where((label) => label.Result == result)
                                  .ToArray();
        }

        public void Add(SimpleProfileResultLabel item)
        {
            this.collection.Add(item);
        }

        public void AddRange(IEnumerable<SimpleProfileResultLabel> items)
        {
            this.collection.AddRange(items);
        }

        public void Remove(SimpleProfileResultLabel item)
        {
            this.collection.Remove(item);
        }

        public void Clear()
        {
            this.collection.Clear();
        }
    }
}
