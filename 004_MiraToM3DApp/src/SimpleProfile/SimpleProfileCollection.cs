/*
 * Tracks the distinct profile lines among the simple profile results of a ResultCollection and
 * numbers them from 1 in collection order. The list is rebuilt whenever an added or removed batch
 * contains a simple profile result. The companion list type filters results by their line.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Measurement;

namespace MiraTo.M3DApp.SimpleProfile {
    class SimpleProfileLineCollection {

        private ResultCollection results;
        private List<SimpleProfileLine> lines;

        public SimpleProfileLineCollection(ResultCollection results) {
            this.results = results;
            this.lines = new List<SimpleProfileLine>();

            // The list is built before subscribing so that line numbers exist immediately; later
            // changes arrive through the two handlers.
            this.UpdateCollection();
            this.results.Added += this.Results_Added;
            this.results.Removed += this.Results_Removed;
        }

        public SimpleProfileLine SelectedLine {
            get {
                // Returns null when nothing is selected or when the selected result is not an
                // ISimpleProfileResult.
                return (this.results.SelectedResult as ISimpleProfileResult)?.ProfileLine;
            }
        }

        public IEnumerable<SimpleProfileLine> Lines {
            get { return this.lines; }
        }

        private void Results_Added(object sender, ResultCollectionEventArgs args) {
            if (args.Results.Any(r => r is ISimpleProfileResult))
                this.UpdateCollection();
        }

        private void Results_Removed(object sender, ResultCollectionEventArgs args) {
            if (args.Results.Any(r => r is ISimpleProfileResult))
                this.UpdateCollection();
        }

        /// <summary>
        /// Full rebuild: a line shared by several results is added once, and its LineNumber is set
        /// to its 1-based position. Removing results therefore renumbers later lines. Example: A
        /// and B on line X and C on line Y give X=1 and Y=2; after A and B are removed, Y becomes
        /// 1.
        /// </summary>
        private void UpdateCollection() {
            this.lines.Clear();

            foreach (Object r in this.results) {
                if (r is ISimpleProfileResult) {
                    ISimpleProfileResult m = r as ISimpleProfileResult;
                    SimpleProfileLine line = m.ProfileLine;
                    // Contains uses the line's Equals, so duplicate detection follows however
                    // SimpleProfileLine defines equality.
                    if (!this.lines.Contains(line)) {
                        this.lines.Add(line);
                        line.LineNumber = this.lines.Count;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A plain list of results with helpers that match results to a line using ==.
    /// </summary>
    internal class SimpleProfileResultCollection : List<ISimpleProfileResult> {
        public bool HasResult(SimpleProfileLine line) {
            return this.Any(m => m.ProfileLine == line);
        }

        public ISimpleProfileResult[] GetByProfileLine(SimpleProfileLine line) {
            return this.Where(m => m.ProfileLine == line).ToArray();
        }

        public T[] GetByProfileLine<T>(SimpleProfileLine line) where T : ISimpleProfileResult {
            // Results of other types on the same line are skipped, and the matches are cast to T.
            return this.Where(m => m is T && m.ProfileLine == line).Select(m => (T)m).ToArray();
        }
    }

}
