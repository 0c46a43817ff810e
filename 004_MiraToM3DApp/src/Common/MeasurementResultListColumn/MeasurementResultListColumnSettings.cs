/*
 * Tracks which result-list columns the user has hidden, in three independent scopes: one list that
 * applies in every mode, one list per D3MeasurementMode and one list per ProfileChartModeIndex. A
 * column is identified by the simple name of its runtime type, so every instance of a column class
 * shares one hidden state. The SetHiddenColumns overloads replace one scope's list and raise that
 * scope's change event only when the set of names really differs. Reload and Copy overwrite state
 * without raising any event. Save and Reload round-trip all three scopes through three strings on
 * SettingsWrapper, using ',' between names and '-' between per-mode entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class MeasurementResultListColumnSettings : ICloneable
    {
        /// <summary>
        /// Hidden column type names per measurement mode. A mode with no entry hides nothing,
        /// because empty input removes the key instead of storing an empty array.
        /// </summary>
        private Dictionary<D3MeasurementMode, string[]> hiddenMeasurementColumns
            = new Dictionary<D3MeasurementMode, string[]>();

        /// <summary>
        /// Same scheme as the measurement-mode map, keyed by profile chart mode instead.
        /// </summary>
        private Dictionary<ProfileChartModeIndex, string[]> hiddenProfileColumns
            = new Dictionary<ProfileChartModeIndex, string[]>();

        /// <summary>
        /// Names hidden regardless of mode. Null means none are hidden; SetHiddenColumns and Reload
        /// store null, never an empty array.
        /// </summary>
        private string[] hiddenAllColumns;

        /// <summary>
        /// Raised only by SetHiddenColumns when the global list actually changes, with empty
        /// arguments, so listeners must re-query IsHidden.
        /// </summary>
        public event EventHandler AllColumnChanged;
        public event EventHandler<MD3EventArgs<D3MeasurementMode>> MeasurementColumnChanged;
        public event EventHandler<MD3EventArgs<ProfileChartModeIndex>> ProfileColumnChanged;

        /// <summary>
        /// Consults only the global list. Per-mode lists are checked by the other overloads, so a
        /// caller wanting a combined answer must query both.
        /// </summary>
        public bool IsHidden(IDisplayMeasurementColumn column)
        {
            var name = GetColumnKeyName(column);
            bool result = false;

            if (this.hiddenAllColumns != null)
            {
                result = this.hiddenAllColumns.Contains(name);
            }
            return result;
        }

        /// <summary>
        /// True only when this mode has an entry containing the column's type name. For example, a
        /// stored "ProfileHeightColumn" hides every ProfileHeightColumn instance in that mode.
        /// </summary>
        public bool IsHidden(D3MeasurementMode measurementMode, IDisplayMeasurementColumn column)
        {
            var name = GetColumnKeyName(column);
            string[] hiddenColumnNames;

            if (this.hiddenMeasurementColumns.TryGetValue(measurementMode, out hiddenColumnNames))
            {
                if (hiddenColumnNames.Contains(name))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsHidden(ProfileChartModeIndex profileChartMode, IDisplayProfileColumn column)
        {
            var name = GetColumnKeyName(column);
            string[] hiddenColumnNames;
            if (this.hiddenProfileColumns.TryGetValue(profileChartMode, out hiddenColumnNames))
            {
                if (hiddenColumnNames.Contains(name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the global list. Null or empty input clears it, and returns without an event if
        /// it was already clear.
        /// </summary>
        public void SetHiddenColumns(IDisplayMeasurementColumn[] columns)
        {
            if (columns == null || columns.Length <= 0)
            {
                if (this.hiddenAllColumns == null)
                {
                    return;
                }
                this.hiddenAllColumns = null;
            }
            else
            {
                var names = columns.Select(c => GetColumnKeyName(c)).ToArray();
                if (this.hiddenAllColumns != null)
                {
                    // Equality ignores order. Stored {A,B} and new {B,A} have equal length 2 and
                    // an intersection of 2, so nothing is assigned and no event fires.
                    if (this.hiddenAllColumns.Length == names.Length &&
                        this.hiddenAllColumns.Intersect(names).Count() == names.Length)
                    {
                        return;
                    }

                }
                this.hiddenAllColumns = names;
            }
            AllColumnChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Same flow as the global overload, but clearing removes the mode's key. The event carries
        /// the mode, so listeners can refresh only the view for that mode.
        /// </summary>
        public void SetHiddenColumns(D3MeasurementMode measurementMode, IDisplayMeasurementColumn[] columns)
        {
            if (columns == null || columns.Length <= 0)
            {
                if (!this.hiddenMeasurementColumns.ContainsKey(measurementMode))
                {
                    return;
                }
                this.hiddenMeasurementColumns.Remove(measurementMode);
            }
            else
            {
                var names = columns.Select(c => GetColumnKeyName(c)).ToArray();
                string[] hiddenColumnNames = null;
                if (this.hiddenMeasurementColumns.TryGetValue(measurementMode, out hiddenColumnNames))
                {
                    if (hiddenColumnNames.Length == names.Length &&
                        hiddenColumnNames.Intersect(names).Count() == names.Length)
                    {
                        return;
                    }

                }
                this.hiddenMeasurementColumns[measurementMode] = names;
            }
            MeasurementColumnChanged?.Invoke(this, new MD3EventArgs<D3MeasurementMode>(measurementMode));
        }

        /// <summary>
        /// Profile-chart counterpart of the overload above. It raises ProfileColumnChanged with the
        /// chart mode.
        /// </summary>
        public void SetHiddenColumns(ProfileChartModeIndex profileChartMode, IDisplayProfileColumn[] columns)
        {
            if (columns == null || columns.Length <= 0)
            {
                if (!this.hiddenProfileColumns.ContainsKey(profileChartMode))
                {
                    return;
                }
                this.hiddenProfileColumns.Remove(profileChartMode);
            }
            else
            {
                var names = columns.Select(c => GetColumnKeyName(c)).ToArray();
                string[] hiddenColumnNames = null;
                if (this.hiddenProfileColumns.TryGetValue(profileChartMode, out hiddenColumnNames))
                {
                    if (hiddenColumnNames.Length == names.Length &&
                        hiddenColumnNames.Intersect(names).Count() == names.Length)
                    {
                        return;
                    }

                }
                this.hiddenProfileColumns[profileChartMode] = names;
            }
            ProfileColumnChanged?.Invoke(this, new MD3EventArgs<ProfileChartModeIndex>(profileChartMode));
        }

        /// <summary>
        /// The new instance starts with no event subscribers, so changes made to it notify nobody
        /// until handlers are attached.
        /// </summary>
        public object Clone()
        {
            var ret = new MeasurementResultListColumnSettings();
            ret.Copy(this);
            return ret;
        }

        /// <summary>
        /// Clones every array, so the two instances share no arrays afterwards. It raises no
        /// events, so anything bound to this instance must refresh itself after copying.
        /// </summary>
        public void Copy(MeasurementResultListColumnSettings src)
        {
            this.hiddenAllColumns = (string[])src.hiddenAllColumns?.Clone();
            this.hiddenMeasurementColumns.Clear();
            foreach (var kv in src.hiddenMeasurementColumns)
            {
                this.hiddenMeasurementColumns.Add(kv.Key, (string[])kv.Value.Clone());
            }
            this.hiddenProfileColumns.Clear();
            foreach (var kv in src.hiddenProfileColumns)
            {
                this.hiddenProfileColumns.Add(kv.Key, (string[])kv.Value.Clone());
            }
        }

        /// <summary>
        /// Discards current state in all three scopes, then rebuilds them from the stored strings.
        /// No change events are raised.
        /// </summary>
        public void Reload(SettingsWrapper _setting)
        {
            this.hiddenAllColumns = null;
            if (!string.IsNullOrEmpty(_setting.HiddenMeasurementResultAllColumn))
            {
                // A null or empty string leaves the global list null, which matches the cleared
                // state produced by SetHiddenColumns.
                var names = _setting.HiddenMeasurementResultAllColumn.Split(',');
                this.hiddenAllColumns = names;
            }

            this.hiddenMeasurementColumns.Clear();
            if (!string.IsNullOrEmpty(_setting.HiddenMeasurementResultColumn))
            {
                // Each '-'-separated entry has the form "Mode,Col1,Col2,...". For example,
                // "Profile,ProfileHeightColumn,ProfileAreaColumn" maps Profile to two names.
                foreach (var hiddenMeasurementColumn in _setting.HiddenMeasurementResultColumn.Split('-'))
                {
                    var items = hiddenMeasurementColumn.Split(',');
                    D3MeasurementMode measurementMode;
                    // An entry with no column name after the mode, or with a mode name that does
                    // not parse, is skipped silently.
                    if (items.Length >= 2 && Enum.TryParse(items[0], out measurementMode))
                    {
                        // Drops items[0], the mode, and keeps only the column names; for three
                        // items this copies two.
                        var columnNames = new string[items.Length - 1];
                        Array.Copy(items, 1, columnNames, 0, columnNames.Length);
                        this.hiddenMeasurementColumns.Add(measurementMode, columnNames);
                    }
                }
            }

            this.hiddenProfileColumns.Clear();
            if (!string.IsNullOrEmpty(_setting.HiddenMeasurementResultProfileColumn))
            {
                // Same entry format and skipping rules as the measurement-mode string, keyed by
                // ProfileChartModeIndex.
                foreach (var hiddenProfileColumn in _setting.HiddenMeasurementResultProfileColumn.Split('-'))
                {
                    var items = hiddenProfileColumn.Split(',');
                    ProfileChartModeIndex profileChartMode;
                    if (items.Length >= 2 && Enum.TryParse(items[0], out profileChartMode))
                    {
                        var columnNames = new string[items.Length - 1];
                        Array.Copy(items, 1, columnNames, 0, columnNames.Length);
                        this.hiddenProfileColumns.Add(profileChartMode, columnNames);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the inverse of Reload, and empty scopes are written as "" so Reload restores them
        /// as cleared. Type and enum member names cannot contain ',' or '-', so the separators
        /// never collide with stored names.
        /// </summary>
        public void Save(SettingsWrapper _setting)
        {
            if (this.hiddenAllColumns == null)
            {
                _setting.HiddenMeasurementResultAllColumn = "";
            }
            else
            {
                _setting.HiddenMeasurementResultAllColumn = string.Join(",", this.hiddenAllColumns);
            }

            if (this.hiddenMeasurementColumns.Count > 0)
            {
                var list = new List<string>();
                foreach (var kv in this.hiddenMeasurementColumns)
                {
                    // D3MeasurementMode, Col1, Col2, ...
                    string strConfig = kv.Key.ToString() + "," + string.Join(",", kv.Value);
                    list.Add(strConfig);
                }
                // Entries are joined with '-', giving for two modes a string such as
                // "M1,A,B-M2,C".
                _setting.HiddenMeasurementResultColumn = string.Join("-", list);
            }
            else
            {
                _setting.HiddenMeasurementResultColumn = "";
            }

            if (this.hiddenProfileColumns.Count > 0)
            {
                var list = new List<string>();
                foreach (var kv in this.hiddenProfileColumns)
                {
                    // ProfileChartModeIndex, Col1, Col2, ...
                    string strConfig = kv.Key.ToString() + "," + string.Join(",", kv.Value);
                    list.Add(strConfig);
                }
                _setting.HiddenMeasurementResultProfileColumn = string.Join("-", list);
            }
            else
            {
                _setting.HiddenMeasurementResultProfileColumn = "";
            }
        }

        /// <summary>
        /// Uses the runtime type name rather than ColumnName, so the stored key does not depend on
        /// the display text a column reports.
        /// </summary>
        static private string GetColumnKeyName(IDisplayMeasurementColumn column)
        {
            return column.GetType().Name;
        }
    }
}
