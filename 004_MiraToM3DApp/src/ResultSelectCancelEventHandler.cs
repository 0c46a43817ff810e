/*
 * Gives the handler signature for result selection cancel events, which carry
 * ResultSelectCancelEventArgs.
 */
namespace MiraTo.M3DApp
{
	public delegate void ResultSelectCancelEventHandler(object sender, ResultSelectCancelEventArgs e);
}
