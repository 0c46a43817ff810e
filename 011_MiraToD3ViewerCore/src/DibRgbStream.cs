/*
 * Wraps a Dib as a DibStream that has no resources of its own, so disposing only forwards to the
 * base stream.
 */
namespace MiraTo.D3Viewer.Core
{
	internal partial class DibRgbStream : DibStream
	{
		public DibRgbStream(Dib image) : base(image)
		{
		}

		private void ReleaseResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
