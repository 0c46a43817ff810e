/*
 * Mutable process-wide defaults, set once when the type is first used.
 */
namespace MiraTo.D3Viewer.Core
{
	class D2ViewerConstants
	{
		public D2ViewerConstants()
		{
		}

		static D2ViewerConstants()
		{
			DefaultHeight = 150;
			DefaultWidth = 200;
			ResizeWidth = 5;

		}

		public static int ResizeWidth;
		public static int DefaultWidth;
		public static int DefaultHeight;

	}
}
