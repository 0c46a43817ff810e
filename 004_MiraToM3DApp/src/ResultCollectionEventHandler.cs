/*
 * Gives the handler signature for result collection events, which carry ResultCollectionEventArgs.
 */
namespace MiraTo.M3DApp
{
	public delegate void ResultCollectionEventHandler(object sender, ResultCollectionEventArgs args);
}
