/*
 * Keeps a line region of interest as a boxed value beside the figure base. RoiType reports
 * LineRoi, while Roi stores whatever value it is given and starts as null.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public partial class D3Line : D3FigureBase
    {
        private ValueType m_roi;

        public override Type RoiType
        {
            get
            {
                return typeof(LineRoi);
            }
        }

        public ValueType Roi
        {
            get
            {
                return m_roi;
            }
            set
            {
                m_roi = value;
            }
        }

        public D3Line(IRenderer renderer, D3ViewerData data)
            : base(renderer, data)
        {
            m_roi = null;
        }
    }
}
