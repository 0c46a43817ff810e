/*
 * Keeps one profile cursor for every colour line and chart cursor on a chart, plus cursors added
 * by callers, and turns their changes into vertical, horizontal and combined change events.
 * Initialize wraps the chart's existing lines and cursors and then follows the chart's add and
 * remove notifications; Uninitialize drops and disposes only the cursors it created itself.
 * Between BeginUpdate and disposing the returned lock, single changes are held back: adds and
 * removes only set flags for each direction. At the end, a snapshot taken at the start is compared
 * so that one set of events covers the whole batch. A disabled direction is hidden from its cursor
 * list and from the events raised for cursor changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.ProfileLineCursors
{
    public class ProfileLineCursorController : IDisposable, IProfileLineCursorCollection
    {
        private ChartControlSet chartControl;

        /// <summary>
        /// Each entry pairs a cursor with a flag saying whether a caller supplied it.
        /// Caller-supplied cursors survive Uninitialize and are never disposed by this class.
        /// </summary>
        private List<InnerProfileLineCursor> cursors = new List<InnerProfileLineCursor>();
        /// <summary>
        /// Status of every cursor, taken by BeginUpdate and compared in EndUpdate. It is cleared at
        /// the end of a batch and by Uninitialize.
        /// </summary>
        private Dictionary<IProfileLineCursor, ProfileLineCursorStatus> cursorsStatus = new Dictionary<IProfileLineCursor, ProfileLineCursorStatus>();

        private ProfileResult currentResult;

        /// <summary>
        /// Flags for each direction, set by adds, removes and the batch comparison;
        /// FireCursorChangedEvent reads and resets them.
        /// </summary>
        private bool vCursorsChanged;
        private bool hCursorsChanged;

        /// <summary>
        /// The lock handed out by the outermost BeginUpdate. A non-null value means a batch is open
        /// and single change events are held back.
        /// </summary>
        private Lock updating;
        private bool initialized;

        public ProfileLineCursorController(ChartControlSet _chartControl)
        {
            this.chartControl = _chartControl;
        }

        /// <summary>
        /// Caller-supplied cursors left behind by Uninitialize are dropped from the list here
        /// without being disposed.
        /// </summary>
        public void Dispose()
        {
            if (this.initialized)
            {
                this.Uninitialize();
            }

            this.cursors.Clear();
        }

        public event EventHandler CursorChanged;
        public event EventHandler VerticalCursorChanged;
        public event EventHandler HorizontalCursorChanged;

        /// <summary>
        /// Pushes the result to every cursor held, caller-supplied ones included, and keeps it for
        /// cursors the controller creates later from the chart.
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set
            {
                this.currentResult = value;

                this.cursors.ForEach(c =>
                {
                    c.Cursor.CurrentProfileResult = this.currentResult;
                });
            }
        }

        /// <summary>
        /// Filters the shared list by subclass. When the direction is disabled, an empty array is
        /// returned instead, so callers see no vertical cursors at all.
        /// </summary>
        public IEnumerable<ProfileLineVerticalCursor> VerticalCursors
        {
            get
            {
                if (this.VerticalEnabled)
                {
                    return this.cursors.Where(c => c.Cursor is ProfileLineVerticalCursor).Select(c => (ProfileLineVerticalCursor)c.Cursor);
                }
                else
                {
                    return new ProfileLineVerticalCursor[0];
                }
            }
        }
        public IEnumerable<ProfileLineHorizontalCursor> HorizontalCursors
        {
            get
            {
                if (this.HorizontalEnabled)
                {
                    return this.cursors.Where(c => c.Cursor is ProfileLineHorizontalCursor).Select(c => (ProfileLineHorizontalCursor)c.Cursor);
                }
                else
                {
                    return new ProfileLineHorizontalCursor[0];
                }
            }
        }

        private bool horizontalEnable = true;
        /// <summary>
        /// Switching the flag raises HorizontalCursorChanged and CursorChanged directly, even when
        /// switching it off, but only if some horizontal cursor exists. Setting the current value
        /// again raises nothing.
        /// </summary>
        public bool HorizontalEnabled
        {
            get
            {
                return this.horizontalEnable;
            }
            set
            {
                if (value != this.horizontalEnable)
                {
                    this.horizontalEnable = value;

                    if (this.cursors.Any(c => c.Cursor is ProfileLineHorizontalCursor))
                    {
                        this.HorizontalCursorChanged?.Invoke(this, EventArgs.Empty);
                        this.CursorChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        private bool verticalEnable = true;
        /// <summary>
        /// Same rule as HorizontalEnabled, applied to vertical cursors.
        /// </summary>
        public bool VerticalEnabled
        {
            get
            {
                return this.verticalEnable;
            }
            set
            {
                if (value != this.verticalEnable)
                {
                    this.verticalEnable = value;

                    if (this.cursors.Any(c => c.Cursor is ProfileLineVerticalCursor))
                    {
                        this.VerticalCursorChanged?.Invoke(this, EventArgs.Empty);
                        this.CursorChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when already initialized or when no chart control is set. Cursors kept from
        /// an earlier initialization get their handler removed and added again so it is attached
        /// once. Then every colour line and every chart cursor is wrapped, and the chart's
        /// collections are followed for later additions and removals.
        /// </summary>
        public void Initialize()
        {
            if (this.initialized)
            {
                return;
            }
            if (this.chartControl == null)
            {
                return;
            }

            this.cursors.ForEach(c =>
            {
                c.Cursor.Changed -= Cursor_Changed;
                c.Cursor.Changed += Cursor_Changed;
            });

            foreach (var cursor in this.chartControl.Chart.ColorLines)
            {
                var newCursor = CreateProfileLineCursor(cursor);
                newCursor.CurrentProfileResult = this.currentResult;
                newCursor.Changed += Cursor_Changed;

                this.cursors.Add(new InnerProfileLineCursor() { Cursor = newCursor, IsFromOutside = false });
            }
            foreach (var cursor in this.chartControl.Chart.ChartCursors)
            {
                var newCursor = CreateProfileLineCursor(cursor);
                newCursor.CurrentProfileResult = this.currentResult;
                newCursor.Changed += Cursor_Changed;

                this.cursors.Add(new InnerProfileLineCursor() { Cursor = newCursor, IsFromOutside = false });
            }

            this.chartControl.Chart.ChartCursors.Added += ChartCursors_Added;
            this.chartControl.Chart.ChartCursors.Removed += ChartCursors_Removed;
            this.chartControl.Chart.ColorLines.Added += ColorLines_Added;
            this.chartControl.Chart.ColorLines.Removed += ColorLines_Removed;

            this.initialized = true;
        }
        /// <summary>
        /// Clears any open snapshot, detaches from every cursor, disposes and removes only the
        /// cursors created from the chart, and stops following the chart's collections.
        /// Caller-supplied cursors stay in the list, detached, until the next Initialize reattaches
        /// them.
        /// </summary>
        public void Uninitialize()
        {
            if (!this.initialized)
            {
                return;
            }

            if (this.chartControl == null)
            {
                return;
            }

            this.cursorsStatus.Clear();

            this.cursors.ForEach(c =>
            {
                c.Cursor.Changed -= Cursor_Changed;

                if (!c.IsFromOutside)
                {
                    c.Cursor.Dispose();
                }
            });

            for (var i = this.cursors.Count - 1; i >= 0; i--)
            {
                if (!this.cursors[i].IsFromOutside)
                {
                    this.cursors.RemoveAt(i);
                }
            }

            this.chartControl.Chart.ChartCursors.Added -= ChartCursors_Added;
            this.chartControl.Chart.ChartCursors.Removed -= ChartCursors_Removed;
            this.chartControl.Chart.ColorLines.Added -= ColorLines_Added;
            this.chartControl.Chart.ColorLines.Removed -= ColorLines_Removed;

            this.initialized = false;
        }

        /// <summary>
        /// Only the outermost call made while initialized opens a batch: it resets both flags,
        /// snapshots every cursor's status and returns the lock stored in updating. Nested calls,
        /// and calls before Initialize, get a lock bound to no controller; disposing it does
        /// nothing, so only the outer lock ends the batch.
        /// </summary>
        public IDisposable BeginUpdate()
        {
            if (this.initialized)
            {
                if (this.updating == null)
                {
                    vCursorsChanged = false;
                    hCursorsChanged = false;

                    this.cursorsStatus.Clear();
                    this.cursors.ForEach(c => this.cursorsStatus.Add(c.Cursor, c.Cursor.GetStatus()));

                    this.updating = new Lock(this);
                    return this.updating;
                }
                else
                {
                    return new Lock(null);
                }
            }
            else
            {
                return new Lock(null);
            }
        }
        /// <summary>
        /// Ignores any lock other than the open one, so a stale or nested lock cannot close the
        /// batch early.
        /// </summary>
        public void EndUpdate(IDisposable objLock)
        {
            if (this.updating == objLock)
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// The cursor is marked as caller-supplied and is not checked for duplicates, unlike
        /// cursors taken from the chart.
        /// </summary>
        public void AddCursor(IProfileLineCursor cursor)
        {
            this.InnerAddCursor(cursor, true);
        }
        public void RemoveCursor(IProfileLineCursor cursor)
        {
            this.InnerRemoveCursor(cursor);
        }

        /// <summary>
        /// Disposing the lock ends the batch through the controller it was given; a lock holding
        /// null does nothing.
        /// </summary>
        private class Lock : IDisposable
        {
            private ProfileLineCursorController controller;

            public Lock(ProfileLineCursorController _controller)
            {
                this.controller = _controller;
            }

            public void Dispose()
            {
                this.controller?.EndUpdate(this);
            }
        }

        private class InnerProfileLineCursor
        {
            public IProfileLineCursor Cursor { get; set; }
            public bool IsFromOutside { get; set; }
        }

        /// <summary>
        /// Compares the snapshot with the current cursors and sets the flag of each direction
        /// that differs. Added and removed cursors have already set their flags in
        /// InnerAddCursor and InnerRemoveCursor.
        /// </summary>
        private void EndUpdate()
        {
            // The batch is closed in every case. An early return after Uninitialize, or an
            // exception from a handler, still leaves updating null, so later events are raised
            // again.
            try
            {
                if (!this.initialized)
                {
                    return;
                }

                foreach (var c in this.cursorsStatus)
                {
                    // A cursor that is in the snapshot but no longer in the list was removed
                    // during the batch. Any cursor that is not vertical sets the horizontal flag.
                    if (!this.cursors.Any(d => d.Cursor == c.Key))
                    {
                        if (c.Key is ProfileLineVerticalCursor)
                        {
                            this.vCursorsChanged = true;
                        }
                        else
                        {
                            this.hCursorsChanged = true;
                        }
                        continue;
                    }

                    if (!c.Key.GetStatus().Equals(c.Value))
                    {
                        if (c.Key is ProfileLineVerticalCursor)
                        {
                            this.vCursorsChanged = true;
                        }
                        else
                        {
                            this.hCursorsChanged = true;
                        }
                        continue;
                    }
                }

                this.cursorsStatus.Clear();

                // Flags set by adds and removes during the batch and by this comparison are all
                // raised together here.
                this.FireCursorChangedEvent();
            }
            finally
            {
                this.updating = null;
            }
        }

        /// <summary>
        /// Wraps a chart control announced by the chart. It ignores the control and returns null
        /// when a cursor for that control is already held.
        /// </summary>
        private IProfileLineCursor AddCursor<T>(T control) where T : class
        {
            var result = this.cursors.Where(c => c.Cursor.Control == control).FirstOrDefault();
            if (result != null)
            {
                return null;
            }

            var cursor = CreateProfileLineCursor(control);
            cursor.CurrentProfileResult = this.currentResult;

            this.InnerAddCursor(cursor, false);

            return cursor;
        }
        /// <summary>
        /// Flags are set from the cursor's subclass. Outside a batch the events fire at once;
        /// inside one they wait for EndUpdate.
        /// </summary>
        private void InnerAddCursor(IProfileLineCursor item, bool isFromOutside)
        {
            this.cursors.Add(new InnerProfileLineCursor() { Cursor = item, IsFromOutside = isFromOutside });
            item.Changed += Cursor_Changed;

            this.vCursorsChanged |= item is ProfileLineVerticalCursor;
            this.hCursorsChanged |= item is ProfileLineHorizontalCursor;

            if (this.updating == null)
            {
                this.FireCursorChangedEvent();
            }
        }

        private void RemoveCursor<T>(T control) where T : class
        {
            var result = this.cursors.Where(c => c.Cursor.Control == control).FirstOrDefault();
            if (result == null)
            {
                return;
            }

            this.InnerRemoveCursor(result.Cursor);
        }
        /// <summary>
        /// Unknown cursors are ignored. The handler is detached first so that no later event from
        /// the cursor reaches this controller, and only controller-created cursors are disposed.
        /// </summary>
        private void InnerRemoveCursor(IProfileLineCursor cursor)
        {
            var result = this.cursors.Where(c => c.Cursor == cursor).FirstOrDefault();
            if (result == null)
            {
                return;
            }

            this.cursors.Remove(result);

            cursor.Changed -= Cursor_Changed;
            if (!result.IsFromOutside)
            {
                cursor.Dispose();
            }

            this.vCursorsChanged |= cursor is ProfileLineVerticalCursor;
            this.hCursorsChanged |= cursor is ProfileLineHorizontalCursor;

            if (this.updating == null)
            {
                this.FireCursorChangedEvent();
            }
        }

        /// <summary>
        /// Outside a batch, the sender's subclass picks which event to raise. The sender is the
        /// profile cursor itself, because ProfileLineCursor re-raises its adapter's change with
        /// itself as sender. Inside a batch, the change is caught only by the snapshot comparison.
        /// </summary>
        private void Cursor_Changed(object sender, EventArgs e)
        {
            if (this.updating == null)
            {
                if (sender is ProfileLineVerticalCursor)
                {
                    this.InvokeVerticalCursorChanged();
                }
                if (sender is ProfileLineHorizontalCursor)
                {
                    this.InvokeHorizontalCursorChanged();
                }

                this.InvokeCursorChanged(sender is ProfileLineVerticalCursor, sender is ProfileLineHorizontalCursor);
            }
        }

        private void ColorLines_Removed(object sender, MiraTo.D2Model.MD3EventArgs<M3DChartColorLine> e)
        {
            this.RemoveCursor(e.Data);
        }
        private void ColorLines_Added(object sender, MiraTo.D2Model.MD3EventArgs<M3DChartColorLine> e)
        {
            this.AddCursor(e.Data);
        }
        private void ChartCursors_Removed(object sender, MiraTo.D2Model.MD3EventArgs<M3DChartCursor> e)
        {
            this.RemoveCursor(e.Data);
        }
        private void ChartCursors_Added(object sender, MiraTo.D2Model.MD3EventArgs<M3DChartCursor> e)
        {
            this.AddCursor(e.Data);
        }

        /// <summary>
        /// The style decides the subclass: Vertical gives a vertical cursor and any other style
        /// gives a horizontal one. An object that is neither a colour line nor a chart cursor
        /// throws ArgumentException.
        /// </summary>
        private static IProfileLineCursor CreateProfileLineCursor(object control)
        {
            if (control is M3DChartColorLine colorLine)
            {
                if (colorLine.Style == M3DChartColorLine.LineStyle.Vertical)
                {
                    return new ProfileLineVerticalCursor(colorLine);
                }
                else
                {
                    return new ProfileLineHorizontalCursor(colorLine);
                }
            }

            if (control is M3DChartCursor cursor)
            {
                if (cursor.Style == M3DChartCursor.CursorStyle.Vertical)
                {
                    return new ProfileLineVerticalCursor(cursor);
                }
                else
                {
                    return new ProfileLineHorizontalCursor(cursor);
                }
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Raises each flagged direction, then the combined event once, and resets both flags so
        /// the next batch starts clean.
        /// </summary>
        private void FireCursorChangedEvent()
        {
            if (vCursorsChanged)
            {
                this.InvokeVerticalCursorChanged();
            }
            if (hCursorsChanged)
            {
                this.InvokeHorizontalCursorChanged();
            }

            this.InvokeCursorChanged(vCursorsChanged, hCursorsChanged);

            vCursorsChanged = false;
            hCursorsChanged = false;
        }

        /// <summary>
        /// CursorChanged fires only when a changed direction is enabled. For example, a change to
        /// horizontal cursors alone while HorizontalEnabled is false raises nothing.
        /// </summary>
        private void InvokeCursorChanged(bool vChanged, bool hChanged)
        {
            if ((vChanged && this.VerticalEnabled) || (hChanged && this.HorizontalEnabled))
            {
                this.CursorChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        private void InvokeVerticalCursorChanged()
        {
            if (this.VerticalEnabled)
            {
                this.VerticalCursorChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        private void InvokeHorizontalCursorChanged()
        {
            if (this.HorizontalEnabled)
            {
                this.HorizontalCursorChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
