/*
 * Declares the handler signature for calibration change events.
 */
namespace MiraTo.M3DApp {
	public delegate void CalibrationChangedEventHandler( object sender, CalibrationChangedEventArgs e );
}
