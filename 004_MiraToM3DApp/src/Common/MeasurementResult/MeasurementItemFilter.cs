/*
 * Keeps an on/off flag for each measurement item type, with a fallback default for types that are
 * not in its table. It raises Changed only when a stored flag really changes. The first
 * constructor fills the table with every value of MeasurementItemType; the second fills it only
 * with the given types. Reading an absent type yields the default, and writing one is ignored, so
 * the table never grows after construction.
 */
using System;
using System.Collections.Generic;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    public class MeasurementItemFilter
    {
        public event EventHandler Changed;

        /// <summary>
        /// The initializer is overwritten by both constructors.
        /// </summary>
        protected bool DefaultSetting { get; } = true;

        private Dictionary<MeasurementItemType, bool> filter = new Dictionary<MeasurementItemType, bool>();

        public MeasurementItemFilter(bool defaultSetting = true)
        {
            DefaultSetting = defaultSetting;

            foreach (MeasurementItemType itemType in Enum.GetValues(typeof(MeasurementItemType)))
            {
                this.filter.Add(itemType, DefaultSetting);
            }
        }

        public MeasurementItemFilter(MeasurementItemType[] itemTypes, bool defaultSetting)
        {
            DefaultSetting = defaultSetting;

            foreach (var itemType in itemTypes)
            {
                // Dictionary.Add throws ArgumentException if the array repeats a type.
                this.filter.Add(itemType, DefaultSetting);
            }
        }

        public bool this[MeasurementItemType itemType]
        {
            set
            {
                // Types absent from the table are ignored silently, and no event is raised.
                if (this.filter.ContainsKey(itemType) == false)
                {
                    return;
                }

                bool current = this.filter[itemType];
                // Setting the same value twice raises Changed only once.
                if (value == current)
                {
                    return;
                }

                this.filter[itemType] = value;
                this.Changed?.Invoke(this, EventArgs.Empty);
            }
            get
            {
                if (this.filter.ContainsKey(itemType))
                {
                    return this.filter[itemType];
                }
                else
                {
                    return this.DefaultSetting;
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as the indexer's getter, keyed by the item's Type: the stored flag,
        /// or DefaultSetting when the type is absent.
        /// </summary>
        public bool IsPathFilter(MeasurementItem measurementItem)
        {
            MeasurementItemType type = measurementItem.Type;

            if (this.filter.ContainsKey(type))
            {
                return this.filter[type];
            }
            else
            {
                return this.DefaultSetting;
            }
        }
    }

}
