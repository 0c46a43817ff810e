using System;
using System.ComponentModel;
using System.Drawing;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Geometry
{
    /// <summary>
    /// Class observing the settings of the Geometry (three-dimensional).
    /// </summary>
    public class GeometrySetting : SettingBase, ICloneable
    {
        /// <summary>
        /// Fields start at default(Color), 0 and false; the DefaultValue attributes do not set
        /// them, so real values come from Reload or Copy.
        /// </summary>
        private Color areaColor;
        private Color selctedAreaColor;
        private int iRegionTransparency;
        private int iSelectedRegionTransparency;
        private Color d3CutterColor;
        private bool measurementResultLabelVisible;

        #region Constructor
        /// <summary>
        /// Holding area (three-dimensional) GeometrySetting class construct.
        /// </summary>
		public GeometrySetting()
		{
		}
        #endregion

        #region Properties
        /// <summary>
        /// Area color.
        /// </summary>
        [DefaultValue(typeof(Color), "Tomato")]
        public Color AreaColor
        {
            get { return areaColor; }
            set
            {
                // Raises a change only on a real change; Color equality compares the name as well
                // as ARGB, so a named color and its same ARGB value still count as different.
                if (value != areaColor)
                {
                    areaColor = value;
                    RaisePropertyChanged("AreaColor");
                }
            }
        }
        /// <summary>
        /// Selected area color.
        /// </summary>
        [DefaultValue(typeof(Color), "Lime")]
        public Color SelectedAreaColor
        {
            get { return selctedAreaColor; }
            set
            {
                if (value != selctedAreaColor)
                {
                    selctedAreaColor = value;
                    RaisePropertyChanged("SelectedAreaColor");
                }
            }
        }
        /// <summary>
        /// The transparency of the area.
        /// </summary>
        [DefaultValue(40)]
        public int RegionTransparency
        {
            get { return iRegionTransparency; }
            set
            {
                // No range check; any int is stored and raised as given.
                if (value != iRegionTransparency)
                {
                    iRegionTransparency = value;
                    RaisePropertyChanged("RegionTransparency");
                }
            }
        }
        /// <summary>
        /// The transparency of the selected area.
        /// </summary>
        [DefaultValue(100)]
        public int SelectedRegionTransparency
        {
            get { return iSelectedRegionTransparency; }
            set
            {
                if (value != iSelectedRegionTransparency)
                {
                    iSelectedRegionTransparency = value;
                    RaisePropertyChanged("SelectedRegionTransparency");
                }
            }
        }
        /// <summary>
        /// 3D cutter color.
        /// </summary>
        [DefaultValue(typeof(Color), "Lime")]
        public Color D3CutterColor
        {
            get { return d3CutterColor; }
            set
            {
                if (value != d3CutterColor)
                {
                    d3CutterColor = value;
                    RaisePropertyChanged("D3CutterColor");
                }
            }
        }
        /// <summary>
        /// Measurement result is displayed at a label in the drawing plane.
        /// </summary>
        [DefaultValue(false)]
        public bool MeasurementResultLabelVisible
        {
            get { return measurementResultLabelVisible; }
            set
            {
                if (value != measurementResultLabelVisible)
                {
                    measurementResultLabelVisible = value;
                    RaisePropertyChanged("MeasurementResultLabelVisible");
                }
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Reads the setting values.
        /// </summary>
        /// <param name="_setting">Holding setting values.</param>
        public void Reload(SettingsWrapper _setting)
        {
            bool beginFlag = false;
            // Begins an update only if none is active and ends only what it began, so an outer
            // BeginUpdate is not closed early.
            if (!this.IsUpdating)
            {
                //If it has not been set to a state capable of receiving change process.
                BeginUpdate(); //Set to the state capable of receiving the change process.
                beginFlag = true;
            }
            try
            {
                // Assigned through the properties so every changed value raises its change notice
                // inside the update.
                this.AreaColor = _setting.Geometry_AreaColor;
                this.SelectedAreaColor = _setting.Geometry_SelectedAreaColor;
                this.RegionTransparency = _setting.Geometry_RegionTransparency;
                this.SelectedRegionTransparency = _setting.Geometry_SelectedRegionTransparency;
                this.D3CutterColor = _setting.Geometry_D3CutterColor;
                this.MeasurementResultLabelVisible = _setting.Geometry_ResultLabelVisible;
            }
            finally
            {
                if (beginFlag)
                {
                    EndUpdate(); //Exit the state that can receive the change process.
                }
            }
        }
        /// <summary>
        /// Stores setting values.
        /// </summary>
        /// <param name="_setting">Holding setting values.</param>
        public void Save(SettingsWrapper _setting)
        {
            // Writes all six values, unchanged ones included.
            _setting.Geometry_AreaColor = this.AreaColor;
            _setting.Geometry_SelectedAreaColor = this.SelectedAreaColor;
            _setting.Geometry_RegionTransparency = this.RegionTransparency;
            _setting.Geometry_SelectedRegionTransparency = this.SelectedRegionTransparency;
            _setting.Geometry_D3CutterColor = this.D3CutterColor;
            _setting.Geometry_ResultLabelVisible = this.MeasurementResultLabelVisible;
        }

        #endregion
        #region ICloneable member functions
        /// <summary>
        /// Clones GeometrySetting class on memory.
        /// </summary>
        /// <returns>GeometrySetting class object cloned.</returns>
        public object Clone()
        {
            // Copy runs on a fresh object, so its property setters raise change notices on the
            // clone.
            GeometrySetting newObj = new GeometrySetting();
            newObj.Copy(this);
            return newObj;
        }
        /// <summary>
        /// Copies GeometrySetting class to oneself.
        /// </summary>
        /// <param name="src">Source for the Clone.</param>
        public void Copy(GeometrySetting src)
        {
            bool beginFlag = false;
            if (!this.IsUpdating)
            {
                //If it has not been set to a state capable of receiving change process.
                BeginUpdate(); //Set to the state capable of receiving the change process.
                beginFlag = true;
            }
            try
            {
                // Reads the source's fields but assigns through this object's properties, so only
                // real changes raise notices here.
                this.AreaColor = src.areaColor;
                this.SelectedAreaColor = src.selctedAreaColor;
                this.RegionTransparency = src.iRegionTransparency;
                this.SelectedRegionTransparency = src.iSelectedRegionTransparency;
                this.D3CutterColor = src.d3CutterColor;
                this.MeasurementResultLabelVisible = src.MeasurementResultLabelVisible;
            }
            finally
            {
                if (beginFlag)
                {
                    EndUpdate(); //Exit the state that can receive the change process.
                }
            }
        }
        #endregion
    }
}
