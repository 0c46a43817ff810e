/*
 * Arranges the document, chart and result list forms within a client size; each method has an
 * overload without the chart form for layouts that lack one.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MiraTo.M3DApp.Common.WindowLayout
{
	public interface IWindowLayout
	{
		void FullDocument(
			Size clientSize,
			Form documentForm,
			Form chartForm,
			Form resultListForm
			);

		void FullDocument(
			Size clientSize,
			Form documentForm,
			Form resultListForm
			);

		void LineupSubWindows(
			Size clientSize,
			Form chartForm,
			Form resultListForm
			);

		void LineupSubWindows(
			Size clientSize,
			Form resultListForm
			);
	}
}
