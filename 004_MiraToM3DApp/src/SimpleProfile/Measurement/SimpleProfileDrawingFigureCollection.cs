/*
 * Keeps three lists of profile figures (main, guide and additional) and raises one change event
 * per list plus a combined Changed event. Each mutator sets the dirty flag of the list it touched.
 * Outside an update, the mutator then calls RaiseChanged at once. Between BeginUpdate and the end
 * of the outermost update, the flags accumulate and the events fire together when it ends. Main
 * figures also carry a per-figure editing flag that IsEditing reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    internal class SimpleProfileDrawingFigureCollection : IReadOnlySimpleProfileDrawingFigureCollection
    {
        #region .. Fields ..

        private List<ISimpleProfileFigure> figures = new List<ISimpleProfileFigure>();

        private List<ISimpleProfileFigure> guideFigures = new List<ISimpleProfileFigure>();

        private List<ISimpleProfileFigure> additionalFigures = new List<ISimpleProfileFigure>();

        /// <summary>
        /// Editing flag per main figure, written only by AddFigure and emptied only by Clear; guide
        /// and additional figures never get an entry.
        /// </summary>
        private Dictionary<ISimpleProfileFigure, bool> figuresEditing = new Dictionary<ISimpleProfileFigure, bool>();

        private bool figuresChanged = false;

        private bool guideFiguresChanged = false;

        private bool additionalFiguresChanged = false;

        /// <summary>
        /// Token of the outermost update; EndUpdate(IDisposable) compares against it so that only
        /// this token can end the update.
        /// </summary>
        private UpdatingLock updatingLock = null;

        #endregion .. Fields ..

        #region .. Properties ..

        public IEnumerable<ISimpleProfileFigure> Figures
            => figures;

        public IEnumerable<ISimpleProfileFigure> GuideFigures
            => guideFigures;

        public IEnumerable<ISimpleProfileFigure> AdditionalFigures
            => additionalFigures;

        public bool Updating { get; private set; }


        public event EventHandler Changed;

        public event EventHandler FiguresChanged;

        public event EventHandler GuideFiguresChanged;

        public event EventHandler AdditionalFiguresChanged;

        #endregion .. Properties ..

        #region .. Methods ..

        public IDisposable BeginUpdate()
        {
            // Nested call: the returned lock holds no collection, so disposing it does nothing and
            // the update stays open until the outer lock is disposed.
            if (Updating)
                return new UpdatingLock();

            Updating = true;
            updatingLock = new UpdatingLock(this);

            return updatingLock;
        }


        /// <summary>
        /// Ends the update without checking any token, so it also closes an update whose lock is
        /// still held; pending events then fire once.
        /// </summary>
        public void EndUpdate()
        {
            if (Updating == false)
                return;

            updatingLock = null;
            Updating = false;

            RaiseChanged();
        }


        public void EndUpdate(IDisposable _updatingLock)
        {
            // A nested or already-used lock does not match and is ignored, so disposing the outer
            // lock twice has no second effect.
            if (updatingLock != _updatingLock)
                return;

            if (Updating == false)
                return;

            updatingLock = null;
            Updating = false;

            RaiseChanged();
        }

        /// <summary>
        /// 도형 도형 수정여부 확인
        /// </summary>
        /// <param name="figure">도형정보</param>
        /// <returns>수정 유무, true : 수정 가능, false : 수정 불가</returns>
        public bool IsEditing(ISimpleProfileFigure figure)
        {
            // A figure never added through AddFigure, such as a guide figure, has no entry here,
            // and the indexer then throws KeyNotFoundException.
            return figuresEditing[figure];
        }

        public void AddFigure(bool editing, params ISimpleProfileFigure[] figures)
        {
            this.figures.AddRange(figures);
            figuresChanged = true;

            // Adding the same figure again overwrites its flag with the latest editing value.
            foreach (var figure in figures)
                figuresEditing[figure] = editing;

            if (Updating == false)
                RaiseChanged();
        }

        public void AddGuideFigure(params ISimpleProfileFigure[] figures)
        {
            guideFigures.AddRange(figures);
            GuideFiguresChanged?.Invoke(this, EventArgs.Empty);
            guideFiguresChanged = true;

            if (Updating == false)
                RaiseChanged();
        }

        public void AddAdditionalFigure(params ISimpleProfileFigure[] figures)
        {
            additionalFigures.AddRange(figures);
            additionalFiguresChanged = true;

            if (Updating == false)
                RaiseChanged();
        }


        public void RemoveFigure(params ISimpleProfileFigure[] figures)
        {
            foreach (var figure in figures)
            {
                // Each figure leaves only the first list holding it, checked in the order main,
                // guide, additional, and only its first occurrence there. For example, a figure in
                // both main and guide keeps its guide copy. A figure found nowhere changes nothing
                // and sets no flag.
                if (this.figures.Remove(figure))
                    figuresChanged = true;
                else if (guideFigures.Remove(figure))
                    guideFiguresChanged = true;
                else if (additionalFigures.Remove(figure))
                    additionalFiguresChanged = true;
            }

            if (Updating == false)
                RaiseChanged();
        }


        public void Clear()
        {
            // Flags are set only for lists that held something, so clearing an already empty
            // collection raises no events.
            if (figures.Any())
            {
                figures.Clear();
                figuresChanged = true;
            }

            if (guideFigures.Any())
            {
                guideFigures.Clear();
                guideFiguresChanged = true;
            }

            if (additionalFigures.Any())
            {
                additionalFigures.Clear();
                additionalFiguresChanged = true;
            }

            figuresEditing.Clear();

            if (Updating == false)
                RaiseChanged();
        }


        private void RaiseChanged()
        {
            // Per-list events fire first, in the order main, guide, additional; Changed follows
            // once if any list changed.
            if (figuresChanged)
                FiguresChanged?.Invoke(this, EventArgs.Empty);

            if (guideFiguresChanged)
                GuideFiguresChanged?.Invoke(this, EventArgs.Empty);

            if (additionalFiguresChanged)
                AdditionalFiguresChanged?.Invoke(this, EventArgs.Empty);

            if (figuresChanged || guideFiguresChanged || additionalFiguresChanged)
                Changed?.Invoke(this, EventArgs.Empty);

            // Flags reset only after all handlers have run, so the next raise reports only changes
            // made after this point.
            figuresChanged = false;
            guideFiguresChanged = false;
            additionalFiguresChanged = false;
        }

        #endregion .. Methods ..


        private class UpdatingLock : IDisposable
        {
            private SimpleProfileDrawingFigureCollection collection;

            public UpdatingLock() { }

            public UpdatingLock(SimpleProfileDrawingFigureCollection _collection)
            {
                collection = _collection;
            }

            /// <summary>
            /// The collection is null for nested locks, so Dispose only ends an update that this
            /// lock itself began.
            /// </summary>
            public void Dispose() => collection?.EndUpdate(this);
        }
    }
}
