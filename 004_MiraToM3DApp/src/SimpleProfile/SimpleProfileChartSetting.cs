/*
 * Holds the appearance settings of a profile chart (range limits, fonts, line widths, mark sizes
 * and many colors) as properties that report changes, and moves them in bulk between a
 * SettingsWrapper, another instance and a fresh clone. Every setter stores the value and calls
 * RaisePropertyChanged with the property's name only when the new value differs from the stored
 * one, so writing the same value again stays silent. Reload and Copy assign all properties inside
 * a BeginUpdate/EndUpdate bracket from the base class, and open that bracket only when none is
 * open yet. Save writes the values back member by member, Equals compares them all, and Clone
 * builds a new instance through Copy.
 */
using System.Drawing;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.SimpleProfile
{
    /// <summary>
    /// SimpleProfileチャート用のパラメータを保持するクラスです。
    /// </summary>
    public class SimpleProfileChartSetting : SettingBase, System.ICloneable
    {
        #region プロパティ

        // >lockrange
        private bool lockRange;
        /// <summary>
        /// A plain flag with the same store-and-notify pattern as every property below: writing
        /// true over true returns at once, while a change from false to true stores it and raises
        /// "LockRange".
        /// </summary>
        public bool LockRange
        {
            get
            {
                return lockRange;
            }

            set
            {
                if (value != lockRange)
                {
                    lockRange = value;
                    // The property name is passed as a string literal, so it must be kept
                    // identical to the property name by hand whenever either one is renamed.
                    // Listeners get exactly this text.
                    RaisePropertyChanged("LockRange");
                }
            }
        }

        // >rangexminnm
        private double rangeXMinNm;
        /// <summary>
        /// Any double is accepted. Nothing here keeps RangeXMinNm below RangeXMaxNm, and each bound
        /// is stored and notified on its own.
        /// </summary>
        public double RangeXMinNm
        {
            get
            {
                return rangeXMinNm;
            }

            set
            {
                // For doubles, != is true for NaN against NaN, so assigning NaN while NaN is
                // already stored still overwrites the field and raises a notification each time.
                if (value != rangeXMinNm)
                {
                    rangeXMinNm = value;
                    RaisePropertyChanged("RangeXMinNm");
                }
            }
        }

        // >rangexmaxnm
        private double rangeXMaxNm;
        /// <summary>
        /// Set independently of RangeXMinNm. Reload and Copy assign the minimum first, so between
        /// those two assignments a listener can see the new minimum paired with the old maximum.
        /// </summary>
        public double RangeXMaxNm
        {
            get
            {
                return rangeXMaxNm;
            }

            set
            {
                if (value != rangeXMaxNm)
                {
                    rangeXMaxNm = value;
                    RaisePropertyChanged("RangeXMaxNm");
                }
            }
        }

        // >rangeyminnm
        private double rangeYMinNm;
        /// <summary>
        /// The Y pair follows the X pair. Minimum and maximum are independent doubles with no
        /// ordering or finiteness check, and Reload and Copy set the minimum before the maximum.
        /// </summary>
        public double RangeYMinNm
        {
            get
            {
                return rangeYMinNm;
            }
            set
            {
                if (value != rangeYMinNm)
                {
                    rangeYMinNm = value;
                    RaisePropertyChanged("RangeYMinNm");
                }
            }
        }

        // >rangeymaxnm
        private double rangeYMaxNm;
        public double RangeYMaxNm
        {
            get
            {
                return rangeYMaxNm;
            }
            set
            {
                if (value != rangeYMaxNm)
                {
                    rangeYMaxNm = value;
                    RaisePropertyChanged("RangeYMaxNm");
                }
            }
        }

        // 表示フォント
        private Font graphFont;
        /// <summary>
        /// Font is a reference type without its own == operator, so this setter compares
        /// references. Assigning a new Font built with the same family and size still counts as a
        /// change and raises "GraphFont", while Equals further down compares the fonts by value.
        /// </summary>
        public Font GraphFont
        {
            get
            {
                return graphFont;
            }
            set
            {
                if (value != graphFont)
                {
                    graphFont = value;
                    RaisePropertyChanged("GraphFont");
                }
            }
        }

        // >line幅
        private int profileLineWidth;
        /// <summary>
        /// Widths and sizes are plain ints with no range check, so zero or negative values are
        /// stored and notified like any other.
        /// </summary>
        public int ProfileLineWidth
        {
            get
            {
                return profileLineWidth;
            }

            set
            {
                if (value != profileLineWidth)
                {
                    profileLineWidth = value;
                    RaisePropertyChanged("ProfileLineWidth");
                }
            }
        }

        // >プロファイルプロット時の表示点の大きさ
        private int profileMarkSize;
        /// <summary>
        /// The size of the marks drawn on profile points. It is independent of ProfileLineWidth, so
        /// a width of 0 with a mark size of 5 is a valid combination as far as this class goes.
        /// </summary>
        public int ProfileMarkSize
        {
            get
            {
                return profileMarkSize;
            }

            set
            {
                if (value != profileMarkSize)
                {
                    profileMarkSize = value;
                    RaisePropertyChanged("ProfileMarkSize");
                }
            }
        }

        // >プロファイルプロット時の表示点の色
        private Color profileMarkColor;
        /// <summary>
        /// Color's == compares the ARGB value together with its name and known-color state. So
        /// Color.Red and Color.FromArgb(255, 0, 0) count as different here, and the assignment
        /// raises a notification although the drawn pixels would match.
        /// </summary>
        public Color ProfileMarkColor
        {
            get
            {
                return profileMarkColor;
            }

            set
            {
                if (value != profileMarkColor)
                {
                    profileMarkColor = value;
                    RaisePropertyChanged("ProfileMarkColor");
                }
            }
        }

        // >測定値ラベルフォント
        private Font measurementLabelFont;
        /// <summary>
        /// A second Font, compared by reference in the setter like GraphFont. The two fonts are
        /// separate properties, so changing one leaves the other as it was.
        /// </summary>
        public Font MeasurementLabelFont
        {
            get
            {
                return measurementLabelFont;
            }

            set
            {
                if (value != measurementLabelFont)
                {
                    measurementLabelFont = value;
                    RaisePropertyChanged("MeasurementLabelFont");
                }
            }
        }

        // >測定値ラベル文字色
        private Color measurementLabelForeColor;
        /// <summary>
        /// The label's text color and background color are separate properties, and neither is
        /// adjusted when the other changes.
        /// </summary>
        public Color MeasurementLabelForeColor
        {
            get
            {
                return measurementLabelForeColor;
            }

            set
            {
                if (value != measurementLabelForeColor)
                {
                    measurementLabelForeColor = value;
                    RaisePropertyChanged("MeasurementLabelForeColor");
                }
            }
        }

        // >測定値ラベル背景色
        private Color measurementLabelBackColor;
        public Color MeasurementLabelBackColor
        {
            get
            {
                return measurementLabelBackColor;
            }

            set
            {
                if (value != measurementLabelBackColor)
                {
                    measurementLabelBackColor = value;
                    RaisePropertyChanged("MeasurementLabelBackColor");
                }
            }
        }

        // >マウスオーバー時の変更点のみ表示オブジェクトの色
        private Color editingMarkColor;
        /// <summary>
        /// EditingMarkColor, EditingMarkSize and EditingMarkVisible are stored separately. Turning
        /// visibility off keeps the color and size, so they come back unchanged when it is turned
        /// on again.
        /// </summary>
        public Color EditingMarkColor
        {
            get
            {
                return editingMarkColor;
            }

            set
            {
                if (value != editingMarkColor)
                {
                    editingMarkColor = value;
                    RaisePropertyChanged("EditingMarkColor");
                }
            }
        }

        // >マウスオーバー時の変更点のみ表示オブジェクトのマーク大きさ
        private int editingMarkSize;
        /// <summary>
        /// The mark size used for the editing marks is independent of ProfileMarkSize and
        /// PointSize.
        /// </summary>
        public int EditingMarkSize
        {
            get
            {
                return editingMarkSize;
            }

            set
            {
                if (value != editingMarkSize)
                {
                    editingMarkSize = value;
                    RaisePropertyChanged("EditingMarkSize");
                }
            }
        }

        // >マウスオーバー時の変更点のみ表示オブジェクトの表示フラグ
        private bool editingMarkVisible;
        /// <summary>
        /// Stored as given. Nothing in this class reads the flag to change any other property.
        /// </summary>
        public bool EditingMarkVisible
        {
            get
            {
                return editingMarkVisible;
            }

            set
            {
                if (value != editingMarkVisible)
                {
                    editingMarkVisible = value;
                    RaisePropertyChanged("EditingMarkVisible");
                }
            }
        }

        // >図形描画のラインの太さ
        private int figureLineWidth;
        /// <summary>
        /// The normal and selected figure line widths are kept apart, and no relation between them
        /// is enforced. A selected width smaller than the normal one is accepted.
        /// </summary>
        public int FigureLineWidth
        {
            get
            {
                return figureLineWidth;
            }

            set
            {
                if (value != figureLineWidth)
                {
                    figureLineWidth = value;
                    RaisePropertyChanged("FigureLineWidth");
                }
            }
        }

        // >図形が選択されているときの描画ラインの太さ
        private int selectedFigureLineWidth;
        /// <summary>
        /// Read and written alongside FigureLineWidth in Reload, Save, Copy and Equals.
        /// </summary>
        public int SelectedFigureLineWidth
        {
            get
            {
                return selectedFigureLineWidth;
            }

            set
            {
                if (value != selectedFigureLineWidth)
                {
                    selectedFigureLineWidth = value;
                    RaisePropertyChanged("SelectedFigureLineWidth");
                }
            }
        }

        // >Y軸方向ライン
        private Color horizontalLineColor;
        public Color HorizontalLineColor
        {
            get
            {
                return horizontalLineColor;
            }

            set
            {
                if (value != horizontalLineColor)
                {
                    horizontalLineColor = value;
                    RaisePropertyChanged("HorizontalLineColor");
                }
            }
        }

        // >X軸方向ライン
        private Color verticalLineColor;
        public Color VerticalLineColor
        {
            get
            {
                return verticalLineColor;
            }

            set
            {
                if (value != verticalLineColor)
                {
                    verticalLineColor = value;
                    RaisePropertyChanged("VerticalLineColor");
                }
            }
        }

        /// <summary>
        /// Backing field for StepHighBaseSectionColor. It pairs with stepHighMeasSectionColor
        /// below, and both are loaded, saved, copied and compared next to StepHighColor.
        /// </summary>
        private Color stepHighBaseSectionColor;
        public Color StepHighBaseSectionColor
        {
            get
            {
                return stepHighBaseSectionColor;
            }

            set
            {
                if (value != stepHighBaseSectionColor)
                {
                    stepHighBaseSectionColor = value;
                    RaisePropertyChanged("StepHighBaseSectionColor");
                }
            }
        }

        /// <summary>
        /// Backing field for StepHighMeasSectionColor, the second section color that goes with
        /// stepHighBaseSectionColor.
        /// </summary>
        private Color stepHighMeasSectionColor;
        public Color StepHighMeasSectionColor
        {
            get
            {
                return stepHighMeasSectionColor;
            }

            set
            {
                if (value != stepHighMeasSectionColor)
                {
                    stepHighMeasSectionColor = value;
                    RaisePropertyChanged("StepHighMeasSectionColor");
                }
            }
        }

        // >補助線表示色
        private Color additionalLineColor;
        /// <summary>
        /// The color and the width of the additional lines are separate properties, each with its
        /// own notification.
        /// </summary>
        public Color AdditionalLineColor
        {
            get
            {
                return additionalLineColor;
            }

            set
            {
                if (value != additionalLineColor)
                {
                    additionalLineColor = value;
                    RaisePropertyChanged("AdditionalLineColor");
                }
            }
        }

        // >補助線描画のラインの太さ
        private int additionalLineWidth;
        public int AdditionalLineWidth
        {
            get
            {
                return additionalLineWidth;
            }

            set
            {
                if (value != additionalLineWidth)
                {
                    additionalLineWidth = value;
                    RaisePropertyChanged("AdditionalLineWidth");
                }
            }
        }

        // >HeightToolの表示色
        private Color heightColor;
        /// <summary>
        /// HeightColor, StepHighColor, WidthColor, AngleColor, MaxMinHeightColor, CircleColor and
        /// RadiusColor each hold one tool's color. They are separate fields, so setting one never
        /// changes another.
        /// </summary>
        public Color HeightColor
        {
            get
            {
                return heightColor;
            }

            set
            {
                if (value != heightColor)
                {
                    heightColor = value;
                    RaisePropertyChanged("HeightColor");
                }
            }
        }

        // >StepHighToolの表示色
        private Color stepHighColor;
        public Color StepHighColor
        {
            get
            {
                return stepHighColor;
            }

            set
            {
                if (value != stepHighColor)
                {
                    stepHighColor = value;
                    RaisePropertyChanged("StepHighColor");
                }
            }
        }

        // >WidthToolの表示色
        private Color widthColor;
        public Color WidthColor
        {
            get
            {
                return widthColor;
            }

            set
            {
                if (value != widthColor)
                {
                    widthColor = value;
                    RaisePropertyChanged("WidthColor");
                }
            }
        }

        // >AngleToolの表示色
        private Color angleColor;
        public Color AngleColor
        {
            get
            {
                return angleColor;
            }

            set
            {
                if (value != angleColor)
                {
                    angleColor = value;
                    RaisePropertyChanged("AngleColor");
                }
            }
        }

        // >MaxMinHeightToolの表示色
        private Color maxMinHeightColor;
        public Color MaxMinHeightColor
        {
            get
            {
                return maxMinHeightColor;
            }

            set
            {
                if (value != maxMinHeightColor)
                {
                    maxMinHeightColor = value;
                    RaisePropertyChanged("MaxMinHeightColor");
                }
            }
        }

        // >点図形表示時の表示点の大きさ
        private int pointSize;
        /// <summary>
        /// PointSize and SelectedPointSize are independent ints, and no relation between the normal
        /// and the selected size is enforced.
        /// </summary>
        public int PointSize
        {
            get
            {
                return pointSize;
            }

            set
            {
                if (value != pointSize)
                {
                    pointSize = value;
                    RaisePropertyChanged("PointSize");
                }
            }
        }

        // >点図形表示時の表示点の色
        private Color pointColor;
        public Color PointColor
        {
            get
            {
                return pointColor;
            }

            set
            {
                if (value != pointColor)
                {
                    pointColor = value;
                    RaisePropertyChanged("PointColor");
                }
            }
        }

        // >点図形選択時の表示点の大きさ
        private int selectedPointSize;
        public int SelectedPointSize
        {
            get
            {
                return selectedPointSize;
            }

            set
            {
                if (value != selectedPointSize)
                {
                    selectedPointSize = value;
                    RaisePropertyChanged("SelectedPointSize");
                }
            }
        }

        // >線図形表示時の表示線の色
        private Color lineColor;
        /// <summary>
        /// The color of line figures, kept apart from FigureLineWidth and from the tool colors.
        /// </summary>
        public Color LineColor
        {
            get
            {
                return lineColor;
            }

            set
            {
                if (value != lineColor)
                {
                    lineColor = value;
                    RaisePropertyChanged("LineColor");
                }
            }
        }

        // >ACFの比較プロファイル色
        private Color comparisonColor;
        /// <summary>
        /// The comparison profile color and its upper and lower area colors are three separate
        /// Color properties, all loaded, saved, copied and compared in the same order.
        /// </summary>
        public Color ComparisonColor
        {
            get
            {
                return comparisonColor;
            }

            set
            {
                if (value != comparisonColor)
                {
                    comparisonColor = value;
                    RaisePropertyChanged("ComparisonColor");
                }
            }
        }

        // >ComparisonACFの比較プロファイル上側領域色
        private Color comparisonUpperAreaColor;
        public Color ComparisonUpperAreaColor
        {
            get
            {
                return comparisonUpperAreaColor;
            }

            set
            {
                if (value != comparisonUpperAreaColor)
                {
                    comparisonUpperAreaColor = value;
                    RaisePropertyChanged("ComparisonUpperAreaColor");
                }
            }
        }

        // >ComparisonACFの比較プロファイル下側領域色
        private Color comparisonLowerAreaColor;
        public Color ComparisonLowerAreaColor
        {
            get
            {
                return comparisonLowerAreaColor;
            }

            set
            {
                if (value != comparisonLowerAreaColor)
                {
                    comparisonLowerAreaColor = value;
                    RaisePropertyChanged("ComparisonLowerAreaColor");
                }
            }
        }

        // >CircleToolの表示色
        private Color cirlceColor;
        /// <summary>
        /// The CircleColor property is backed by the field cirlceColor. Code inside the class that
        /// bypasses the setter must use that field name, while the notification string follows the
        /// property name.
        /// </summary>
        public Color CircleColor
        {
            get
            {
                return cirlceColor;
            }

            set
            {
                if (value != cirlceColor)
                {
                    cirlceColor = value;
                    RaisePropertyChanged("CircleColor");
                }
            }
        }

        // >RadiusToolの表示色
        private Color radiusColor;
        public Color RadiusColor
        {
            get
            {
                return radiusColor;
            }

            set
            {
                if (value != radiusColor)
                {
                    radiusColor = value;
                    RaisePropertyChanged("RadiusColor");
                }
            }
        }

        #endregion

        /// <summary>
        /// 設定ファイルからデータを読み込みます。
        /// </summary>
        public void Reload(M3DProperties.SettingsWrapper _setting)
        {
            // beginflag records whether this call opened the update bracket, so that only the
            // opener closes it. When the caller already runs inside BeginUpdate, IsUpdating is
            // true, nothing is opened here, and the caller's own EndUpdate ends the bracket.
            bool beginflag = false;
            if (IsUpdating == false)
            {
                BeginUpdate();
                beginflag = true;
            }

            // The try/finally makes sure that an exception thrown while reading any setting
            // partway through the list still reaches EndUpdate when this call opened the bracket.
            // Properties assigned before the failure keep their new values.
            try
            {
                // Values go through the property setters rather than the fields, so each one
                // passes the same inequality check and RaisePropertyChanged call as a single edit.
                // Values that already match produce no notification.
                LockRange = _setting.SimpleProfileChart_LockRange;
                RangeXMinNm = _setting.SimpleProfileChart_RangeXMinNM;
                RangeXMaxNm = _setting.SimpleProfileChart_RangeXMaxNM;
                RangeYMinNm = _setting.SimpleProfileChart_RangeYMinNM;
                RangeYMaxNm = _setting.SimpleProfileChart_RangeYMaxNM;

                // The Font reference returned by the wrapper is stored as returned, and compared
                // by reference in the setter.
                GraphFont = _setting.SimpleProfileChart_GraphFont;

                ProfileMarkSize = _setting.SimpleProfileChart_ProfileMarkSize;
                ProfileMarkColor = _setting.SimpleProfileChart_ProfileMarkColor;
                ProfileLineWidth = _setting.SimpleProfileChart_ProfileLineWidth;
                MeasurementLabelFont = _setting.SimpleProfileChart_MeasurementLabelFont;
                MeasurementLabelForeColor = _setting.SimpleProfileChart_MeasurementLabelForeColor;
                MeasurementLabelBackColor = _setting.SimpleProfileChart_MeasurementLabelBackColor;
                EditingMarkColor = _setting.SimpleProfileChart_EditingMarkColor;
                EditingMarkSize = _setting.SimpleProfileChart_EditingMarkSize;
                EditingMarkVisible = _setting.SimpleProfileChart_EditingMarkVisible;
                FigureLineWidth = _setting.SimpleProfileChart_FigureLineWidth;
                SelectedFigureLineWidth = _setting.SimpleProfileChart_SelectedFigureLineWidth;

                HorizontalLineColor = _setting.SimpleProfileChart_HorizontalLineColor;
                VerticalLineColor = _setting.SimpleProfileChart_VerticalLineColor;
                StepHighBaseSectionColor = _setting.SimpleProfileChart_StepHighBaseSectionColor;
                StepHighMeasSectionColor = _setting.SimpleProfileChart_StepHighMeasSectionColor;
                AdditionalLineColor = _setting.SimpleProfileChart_AdditionalLineColor;
                AdditionalLineWidth = _setting.SimpleProfileChart_AdditionalLineWidth;
                HeightColor = _setting.SimpleProfileChart_HeightColor;
                StepHighColor = _setting.SimpleProfileChart_StepHighColor;
                WidthColor = _setting.SimpleProfileChart_WidthColor;
                AngleColor = _setting.SimpleProfileChart_AngleColor;
                MaxMinHeightColor = _setting.SimpleProfileChart_MaxMinHeightColor;
                PointSize = _setting.SimpleProfileChart_PointSize;
                PointColor = _setting.SimpleProfileChart_PointColor;
                SelectedPointSize = _setting.SimpleProfileChart_SelectedPointSize;
                LineColor = _setting.SimpleProfileChart_LineColor;

                ComparisonColor = _setting.SimpleProfileChart_ComparisonColor;
                ComparisonUpperAreaColor = _setting.SimpleProfileChart_ComparisonUpperAreaColor;
                ComparisonLowerAreaColor = _setting.SimpleProfileChart_ComparisonLowerAreaColor;

                CircleColor = _setting.SimpleProfileChart_CircleColor;
                RadiusColor = _setting.SimpleProfileChart_RadiusColor;
            }
            finally
            {
                if (beginflag)
                {
                    // Reached from finally, so the bracket opened above is closed on both normal
                    // and exceptional exit.
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// 設定ファイルにデータを出力します。
        /// </summary>
        public void Save(M3DProperties.SettingsWrapper _setting)
        {
            // Writes each property into the wrapper's matching SimpleProfileChart_ member, with no
            // update bracket and no notification of its own. It reads the current values and
            // changes nothing in this object.
            _setting.SimpleProfileChart_LockRange = LockRange;
            _setting.SimpleProfileChart_RangeXMinNM = RangeXMinNm;
            _setting.SimpleProfileChart_RangeXMaxNM = RangeXMaxNm;
            _setting.SimpleProfileChart_RangeYMinNM = RangeYMinNm;
            _setting.SimpleProfileChart_RangeYMaxNM = RangeYMaxNm;

            _setting.SimpleProfileChart_ProfileMarkColor = ProfileMarkColor;
            _setting.SimpleProfileChart_ProfileMarkSize = ProfileMarkSize;

            _setting.SimpleProfileChart_GraphFont = GraphFont;

            _setting.SimpleProfileChart_ProfileLineWidth = ProfileLineWidth;
            _setting.SimpleProfileChart_ProfileMarkSize = ProfileMarkSize;
            _setting.SimpleProfileChart_ProfileMarkColor = ProfileMarkColor;
            _setting.SimpleProfileChart_MeasurementLabelFont = MeasurementLabelFont;
            _setting.SimpleProfileChart_MeasurementLabelForeColor = MeasurementLabelForeColor;
            _setting.SimpleProfileChart_MeasurementLabelBackColor = measurementLabelBackColor;
            _setting.SimpleProfileChart_EditingMarkColor = EditingMarkColor;
            _setting.SimpleProfileChart_EditingMarkSize = EditingMarkSize;
            _setting.SimpleProfileChart_EditingMarkVisible = EditingMarkVisible;
            _setting.SimpleProfileChart_FigureLineWidth = FigureLineWidth;
            _setting.SimpleProfileChart_SelectedFigureLineWidth = SelectedFigureLineWidth;

            _setting.SimpleProfileChart_HorizontalLineColor = HorizontalLineColor;
            _setting.SimpleProfileChart_VerticalLineColor = VerticalLineColor;
            _setting.SimpleProfileChart_StepHighBaseSectionColor = StepHighBaseSectionColor;
            _setting.SimpleProfileChart_StepHighMeasSectionColor = StepHighMeasSectionColor;
            _setting.SimpleProfileChart_AdditionalLineColor = AdditionalLineColor;
            _setting.SimpleProfileChart_AdditionalLineWidth = AdditionalLineWidth;
            _setting.SimpleProfileChart_HeightColor = HeightColor;
            _setting.SimpleProfileChart_StepHighColor = StepHighColor;
            _setting.SimpleProfileChart_WidthColor = WidthColor;
            _setting.SimpleProfileChart_AngleColor = AngleColor;
            _setting.SimpleProfileChart_MaxMinHeightColor = MaxMinHeightColor;
            _setting.SimpleProfileChart_PointSize = PointSize;
            _setting.SimpleProfileChart_PointColor = PointColor;
            _setting.SimpleProfileChart_SelectedPointSize = SelectedPointSize;
            _setting.SimpleProfileChart_LineColor = LineColor;

            _setting.SimpleProfileChart_ComparisonColor = ComparisonColor;
            _setting.SimpleProfileChart_ComparisonUpperAreaColor = ComparisonUpperAreaColor;
            _setting.SimpleProfileChart_ComparisonLowerAreaColor = ComparisonLowerAreaColor;

            _setting.SimpleProfileChart_CircleColor = CircleColor;
            _setting.SimpleProfileChart_RadiusColor = RadiusColor;
        }

        public override bool Equals(object obj)
        {
            // Comparing GetType() requires the exact same runtime type. An instance of a class
            // derived from this one never equals a plain instance, even with identical settings,
            // and null returns false before any cast.
            if (obj == null || (obj.GetType().Equals(GetType()) == false))
            {
                return false;
            }

            SimpleProfileChartSetting dest;
            // The cast cannot fail here, because the type check above has already confirmed the
            // exact type.
            dest = (SimpleProfileChartSetting)obj;

            // Every property takes part. Doubles, ints and the flags are compared by value, the
            // two fonts through Font.Equals, which compares font attributes rather than
            // references, and the colors through Color's ==, which also compares name and
            // known-color state. The && chain stops at the first mismatch, so a differing
            // LockRange returns false without looking at anything else.
            return LockRange == dest.LockRange &&
                RangeXMinNm == dest.RangeXMinNm &&
                RangeXMaxNm == dest.RangeXMaxNm &&
                RangeYMinNm == dest.RangeYMinNm &&
                RangeYMaxNm == dest.RangeYMaxNm &&
                GraphFont.Equals(dest.GraphFont) &&
                ProfileLineWidth == dest.ProfileLineWidth &&
                ProfileMarkColor == dest.ProfileMarkColor &&
                ProfileMarkSize == dest.ProfileMarkSize &&
                MeasurementLabelFont.Equals(dest.MeasurementLabelFont) &&
                MeasurementLabelForeColor == dest.MeasurementLabelForeColor &&
                MeasurementLabelBackColor == dest.MeasurementLabelBackColor &&
                EditingMarkColor == dest.EditingMarkColor &&
                EditingMarkSize == dest.EditingMarkSize &&
                EditingMarkVisible == dest.EditingMarkVisible &&
                FigureLineWidth == dest.FigureLineWidth &&
                SelectedFigureLineWidth == dest.SelectedFigureLineWidth &&
                HorizontalLineColor == dest.HorizontalLineColor &&
                VerticalLineColor == dest.VerticalLineColor &&
                StepHighBaseSectionColor == dest.StepHighBaseSectionColor &&
                StepHighMeasSectionColor == dest.StepHighMeasSectionColor &&
                AdditionalLineColor == dest.AdditionalLineColor &&
                AdditionalLineWidth == dest.AdditionalLineWidth &&
                HeightColor == dest.HeightColor &&
                StepHighColor == dest.StepHighColor &&
                WidthColor == dest.WidthColor &&
                AngleColor == dest.AngleColor &&
                MaxMinHeightColor == dest.MaxMinHeightColor &&
                PointSize == dest.PointSize &&
                PointColor == dest.PointColor &&
                SelectedPointSize == dest.SelectedPointSize &&
                LineColor == dest.LineColor &&
                ComparisonColor == dest.ComparisonColor &&
                ComparisonUpperAreaColor == dest.ComparisonUpperAreaColor &&
                ComparisonLowerAreaColor == dest.ComparisonLowerAreaColor &&
                CircleColor == dest.CircleColor &&
                RadiusColor == dest.RadiusColor;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public object Clone()
        {
            // The new instance starts with default fields: false, 0, null fonts and an empty
            // Color. Copy then fills it inside its own update bracket, so a notification is raised
            // only for the properties whose source value differs from those defaults.
            var copy = new SimpleProfileChartSetting();
            // Copy assigns the fonts by reference, so the clone and this object share the same
            // Font instances, while the Color and numeric values are independent copies.
            copy.Copy(this);
            return copy;
        }

        /// <summary>
        /// 指定するSimpleProfileChartSettingクラスをコピーします。
        /// </summary>
        public void Copy(SimpleProfileChartSetting src)
        {
            // Same nesting rule as Reload: open the bracket only if none is active, and remember
            // that in beginflag.
            bool beginflag = false;
            if (IsUpdating == false)
            {
                BeginUpdate();
                beginflag = true;
            }

            try
            {
                // src is read through its public getters. A null src throws on this first access,
                // inside the try, so finally still closes the bracket. Passing this object as src
                // assigns every property its own value, which the inequality checks turn into no
                // notifications, except for NaN ranges.
                LockRange = src.LockRange;
                RangeXMinNm = src.RangeXMinNm;
                RangeXMaxNm = src.RangeXMaxNm;
                RangeYMinNm = src.RangeYMinNm;
                RangeYMaxNm = src.RangeYMaxNm;

                // Font is a class, so after this line this object and src hold the same Font
                // instance. Later changes made through src's setter replace only src's reference.
                GraphFont = src.GraphFont;

                ProfileLineWidth = src.ProfileLineWidth;
                ProfileMarkSize = src.ProfileMarkSize;
                ProfileMarkColor = src.ProfileMarkColor;
                MeasurementLabelFont = src.MeasurementLabelFont;
                MeasurementLabelForeColor = src.MeasurementLabelForeColor;
                MeasurementLabelBackColor = src.MeasurementLabelBackColor;
                EditingMarkColor = src.EditingMarkColor;
                EditingMarkSize = src.EditingMarkSize;
                EditingMarkVisible = src.EditingMarkVisible;
                FigureLineWidth = src.FigureLineWidth;
                SelectedFigureLineWidth = src.SelectedFigureLineWidth;

                HorizontalLineColor = src.HorizontalLineColor;
                VerticalLineColor = src.VerticalLineColor;
                StepHighBaseSectionColor = src.StepHighBaseSectionColor;
                StepHighMeasSectionColor = src.StepHighMeasSectionColor;
                AdditionalLineColor = src.AdditionalLineColor;
                AdditionalLineWidth = src.AdditionalLineWidth;
                HeightColor = src.HeightColor;
                StepHighColor = src.StepHighColor;
                WidthColor = src.WidthColor;
                AngleColor = src.AngleColor;
                MaxMinHeightColor = src.MaxMinHeightColor;
                PointSize = src.PointSize;
                PointColor = src.PointColor;
                SelectedPointSize = src.SelectedPointSize;
                LineColor = src.LineColor;

                ComparisonColor = src.ComparisonColor;
                ComparisonUpperAreaColor = src.ComparisonUpperAreaColor;
                ComparisonLowerAreaColor = src.ComparisonLowerAreaColor;

                CircleColor = src.CircleColor;
                RadiusColor = src.RadiusColor;
            }
            finally
            {
                if (beginflag)
                {
                    // Closes the bracket only when this call opened it, on both normal and
                    // exceptional exit.
                    EndUpdate();
                }
            }
        }
    }
}
