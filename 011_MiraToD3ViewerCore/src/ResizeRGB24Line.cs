/*
 * Stores an array of source x positions together with a source and a destination image stream,
 * kept as given.
 */
using MiraTo.D3Viewer.Core;

internal partial class ResizeRGB24Line
{
	private int[] m_srcXList;

	private IImageStream m_srcStream;

	private IImageStream m_destStream;

	public ResizeRGB24Line(int[] srcXList, IImageStream srcStream, IImageStream destStream)
	{
		this.m_srcXList = srcXList;
		this.m_srcStream = srcStream;
		this.m_destStream = destStream;
	}
}
