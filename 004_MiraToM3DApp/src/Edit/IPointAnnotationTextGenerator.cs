/*
 * Produces the annotation text for an integer point.
 */
using System.Drawing;

namespace MiraTo.M3DApp.Edit
{
	internal interface IPointAnnotationTextGenerator
	{
		string GetAnnotationText(Point point);
	}
}
