/*
 * A label model whose drawn label is a D2SimpleProfileLabel. Any Offset assignment through this
 * model switches the label to manual placement, and DefaultLoation switches it back with a zero
 * offset.
 */
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D2
{
    internal class SimpleProfileResultD2LabelModel : MeasurementResultD2LabelModel<D2SimpleProfileLabel>
    {
        public SimpleProfileResultD2LabelModel() : base(new D2SimpleProfileLabel()) { }
        #region D2Label property

        /// <summary>
        /// ラベルのオフセット
        /// </summary>
        public override System.Drawing.Point Offset
        {
            get
            {
                return base.Offset;
            }
            set
            {
                base.Offset = value;
                // Turns off automatic placement so the label's Draw uses the stored offset instead
                // of recomputing one.
                D2Model.DefaultLocation = false;
            }
        }

        #endregion D2Label property

        public void DefaultLoation()
        {
            // Writes base.Offset directly so the override above does not turn DefaultLocation back
            // off.
            base.Offset     = System.Drawing.Point.Empty;
            D2Model.DefaultLocation = true;
        }
    }
}
