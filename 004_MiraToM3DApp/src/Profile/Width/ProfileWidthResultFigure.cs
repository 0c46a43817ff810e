/*
 * Draws one width measurement on a profile chart as a horizontal section figure between two
 * profile indices, plus a label showing a measured value that is read by reflection from the
 * result. The section's X ends come from the profile's index-to-X mapping, ordered so X1 ≤ X2, and
 * they are converted whenever the chart's axis units differ from the units last drawn in. The
 * section height starts as the average profile height between the indices and afterwards follows
 * the label. Dragging the label moves the section vertically, and the label's X is held inside the
 * section. labelDrew records that this first placement has happened.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Width;
using MiraTo.M3DApp.Common.MeasurementResult;
using System.Reflection;

namespace MiraTo.M3DApp.Profile.Width
{
    class ProfileWidthResultFigure : IMeasurementValueFigure
    {
        private readonly ChartLabel label = new ChartLabel() { TextAlign = ContentAlignment.BottomCenter, DisplayEnabled = true };
        private readonly WidthResult result;
        /// <summary>
        /// This is resolved once from the property name given to the constructor, and Draw casts
        /// its value to MeasurementValue, so the named property must return that type.
        /// </summary>
        private readonly PropertyInfo measValueProp;
        // セクションの両端のインデックス
        private int sectionIndex1;
        private int sectionIndex2;
        // セクションのX座標
        private ChartHShape sectionFigure = new ChartHShape();
        private double sectionX1;
        private double sectionX2;
        private double sectionY;
        /// <summary>
        /// These are the units the section coordinates are currently expressed in. They start as
        /// the profile's own units and then follow the chart's axis units.
        /// </summary>
        private CalibrationUnit drawingUnitX;
        private CalibrationUnit drawingUnitY;
        private bool visible = true;
        public bool Visible { get => visible; set => visible = value; }
        public ChartLabel Label => label;
        private bool isPointed = false;

        /// <summary>
        /// Once the label has been drawn, its position is kept and sectionY is no longer recomputed
        /// from the profile.
        /// </summary>
        private bool labelDrew = false;

        public bool IsPointed
        {
            get { return isPointed; }
            set { isPointed = value; }
        }

        public float Thickness { get => sectionFigure.Thickness; set => sectionFigure.Thickness = value; }
        public Color Color { get => sectionFigure.Color; set => sectionFigure.Color = value; }
        public Color MeasurementLineColor { get => sectionFigure.BridgeLineColor; set => sectionFigure.BridgeLineColor = value; }

        public ProfileWidthResultFigure(WidthResult _result, string _targetValuePropName, int _sectionIndex1, int _sectionIndex2)
        {
            // The handler is attached first, so every later label move passes through the clamp in
            // label_LocationChanging.
            label.LocationChanging += label_LocationChanging;
            result = _result;
            sectionIndex1 = _sectionIndex1;
            sectionIndex2 = _sectionIndex2;
            // 結果が持つ測定値プロパティ名を指定して測定値を取得できるようにする
            measValueProp = result.GetType().GetProperty(_targetValuePropName);
            drawingUnitX = result.SourceProfile.XYCalibration.Unit;
            drawingUnitY = result.SourceProfile.ZCalibration.Unit;

            SetSectionValues();
        }

        public void Draw(ProfileChartGraphics g)
        {
            // After the first placement, sectionY is not recomputed, so it is converted here while
            // drawingUnitY still holds the old unit. Doing this after the update below would lose
            // the source unit.
            if (labelDrew && g.YAxisUnit != drawingUnitY)
            {
                sectionY = Calibration.Convert(sectionY, drawingUnitY, g.YAxisUnit);
            }

            // SetSectionValues recomputes X in the new units, and it recomputes Y only if the
            // label has not yet been drawn.
            if (g.XAxisUnit != drawingUnitX || g.YAxisUnit != drawingUnitY)
            {
                drawingUnitX = g.XAxisUnit;
                drawingUnitY = g.YAxisUnit;
                SetSectionValues();
            }

            sectionFigure.X1 = sectionX1;
            sectionFigure.X2 = sectionX2;
            sectionFigure.Y = sectionY;
            sectionFigure.XUnit = drawingUnitX;
            sectionFigure.YUnit = drawingUnitY;
            sectionFigure.Draw(g);

            if (label.Visible)
            {
                double labelY = sectionY;
                // The label starts at the section midpoint, so X1 = 2 and X2 = 6 give (6 − 2) / 2
                // + 2 = 4.
                double labelX = (sectionX2 - sectionX1) / 2 + sectionX1;
                
                if (!labelDrew)
                {
                    label.Location = new PointD(labelX, labelY);
                    label.XUnit = drawingUnitX;
                    label.YUnit = drawingUnitY;
                }
                else
                {
                    // Y方向はSectionに追従
                    label.LocationChanging -= label_LocationChanging;
                    label.Location = new PointD(label.Location.X, sectionY);
                    label.LocationChanging += label_LocationChanging;
                    label.YUnit = drawingUnitY;
                }

                // The value is read on every draw, so the label text follows the result's current
                // value.
                MeasurementValue m = (MeasurementValue)measValueProp.GetValue(result, null);

                string value = MeasurementValueStringMaker.GetMeasurementValueString(m.Value);
                label.Text = string.Format("{0}{1}", value, m.Unit);
                label.Draw(g);

                labelDrew = true;
            }
        }

        /// <summary>
        /// セクションの値を更新する。（描画単位に補正する）
        /// </summary>
        private void SetSectionValues()
        {
            double x1_px;
            double x2_px;
            double y_px;

            double x1_unit = result.SourceProfile.IndexToX(sectionIndex1);
            double x2_unit = result.SourceProfile.IndexToX(sectionIndex2);
            // The indices may arrive in either order. Swapping keeps X1 as the left end, which the
            // midpoint and the label clamp both rely on.
            if (x1_unit <= x2_unit)
            {
                x1_px = x1_unit;
                x2_px = x2_unit;
            }
            else
            {
                // インデックスが x1>x2 の場合 x1_px = x2, x2_px = x1 に補正（後のロジックを簡潔にする為）
                x1_px = x2_unit;
                x2_px = x1_unit;
            }

            CalibrationUnit orgUnitX = result.SourceProfile.XYCalibration.Unit;
            if (orgUnitX != drawingUnitX)
            {
                x1_px = Calibration.Convert(x1_px, orgUnitX, drawingUnitX);
                x2_px = Calibration.Convert(x2_px, orgUnitX, drawingUnitX);
            }

            sectionX1 = x1_px;
            sectionX2 = x2_px;

            // Yはタイミング依存値なので初回のみ（持続値になる）
            if (!labelDrew)
            {
                // The initial height is the profile's average height between the two indices, in
                // the profile's Z units, converted to the drawing unit when they differ.
                y_px = ProfileMeasurer.GetAverageHeight(sectionIndex1, sectionIndex2, result.SourceProfile);

                CalibrationUnit orgUnitY = result.SourceProfile.ZCalibration.Unit;
                if (orgUnitY != drawingUnitY)
                {
                    y_px = Calibration.Convert(y_px, orgUnitY, drawingUnitY);
                }
                sectionY = y_px;
            }
        }

        /// <summary>
        /// Clamps a moved label's X to the range from sectionX1 to sectionX2 and lets its Y set the
        /// section height. For a section from 2 to 6, a drop at X = 8 becomes X = 6.
        /// </summary>
        private void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e)
        {
            PointD labelPos = e.NewLocation;
            // Limit label on section
            labelPos.X = Math.Max(sectionX1, labelPos.X);
            labelPos.X = Math.Min(sectionX2, labelPos.X);
            e.NewLocation = labelPos;
            sectionY = labelPos.Y;
        }
    }
}
