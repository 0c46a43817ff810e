/*
 * Computes where a flag's tip and label fall on the 2D display without drawing, and searches for
 * the tip height that puts the label's bottom-left on a given screen line. Both methods start from
 * CalculateBasePosition, stop when it is empty, and project points through the D3ViewOpenGL
 * renderer.
 */
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
	public abstract partial class D3FlagBase
	{
		/// <summary>
		/// 描画せずに、フラグの先端とラベルの表示エリア上の位置を求めます (Render と同じ計算)。
		/// </summary>
		public void CalculateDrawingRectOnDisplay()
		{
			D3ViewOpenGL renderer = (D3ViewOpenGL)m_renderer;
			Point3D basePosition = CalculateBasePosition();
			if (basePosition.IsEmpty)
			{
				return;
			}
			Point3D tip = CalculateTipPosition(basePosition);
			m_posOnDisplay = renderer.GetD2Position(tip);
			if (m_label == null)
			{
				return;
			}
			Size size = m_label.LabelSize;
			m_labelRectOnDisplay = new Rectangle(m_posOnDisplay.X, m_posOnDisplay.Y - size.Height, size.Width, size.Height);
			m_labelDepthOnDisplay = tip.Z;
		}

		/// <summary>
		/// フラグの先端 (ラベルの左下) が表示エリア上で space の下端の高さに来るように Height を変えます。
		/// 先端を表面より下げないと届かない、または上げても届かないときは変えずに false を返します。
		/// </summary>
		public bool AdjustHeight(Rectangle space)
		{
			D3ViewOpenGL renderer = (D3ViewOpenGL)m_renderer;
			Point3D basePosition = CalculateBasePosition();
			if (basePosition.IsEmpty)
			{
				return false;
			}
			double target = space.Bottom;
			// The display Y grows downwards, so a higher tip gives a smaller Y.
			double low = 0.0;
			// If a tip at height 0 already lies above the target line, only lowering it below the
			// surface could reach the line.
			if (renderer.GetD2PositionD(CalculateTipPosition(low, basePosition)).Y < target)
			{
				return false;
			}
			// Starts from the current height, or 0.2, and doubles it up to 30 times until the tip
			// reaches the line; for example 0.2, 0.4, 0.8 and so on.
			double high = (m_tipPos.Z > 0.0) ? m_tipPos.Z : 0.2;
			for (int i = 0; renderer.GetD2PositionD(CalculateTipPosition(high, basePosition)).Y > target; i++)
			{
				if (i >= 30)
				{
					return false;
				}
				high *= 2.0;
			}
			// Forty halvings shrink the bracket to about 2^-40 of its width. The result takes
			// high, so the tip ends at or just above the target line.
			for (int i = 0; i < 40; i++)
			{
				double middle = (low + high) / 2.0;
				if (renderer.GetD2PositionD(CalculateTipPosition(middle, basePosition)).Y > target)
				{
					low = middle;
				}
				else
				{
					high = middle;
				}
			}
			m_tipPos.Z = high;
			return true;
		}
	}
}
