/*
 * Gives the handler signature for setting property change events, which carry
 * SettingPropertyChangedEventArgs.
 */
namespace MiraTo.M3DApp
{
	public delegate void SettingPropertyChangedEventHandler(object sender, SettingPropertyChangedEventArgs e);
}
