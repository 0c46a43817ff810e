/*
 * Groups the command components that drive the 3D angle settings: the three axis angles, zoom, the
 * preset selector, angle lock, rotation-axis lock and registration. The angle-lock component comes
 * from the caller, and the other seven are created here. The Visible and Enabled setters pass one
 * value to all eight components, so one assignment shows, hides, enables or disables the whole
 * group. Neither property has a getter, so the current state must be read from the individual
 * components.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.D3View
{
	/// <summary>
	/// 3D表示の角度設定のコマンドセット：X/Y/Z軸回りの角度、ズーム、角度・ズームの選択、
	/// 角度固定、回転軸固定、角度登録
	/// </summary>
	public class AngleCommandSet
	{
		private readonly CheckedCommandComponent fixedCommand;
		private readonly DecimalValuedCommandComponent angleXCommand;
		private readonly DecimalValuedCommandComponent angleYCommand;
		private readonly DecimalValuedCommandComponent angleZCommand;
		private readonly DecimalValuedCommandComponent zoomCommand;
		private readonly ListSelectedCommandComponent angleZoomSelectCommand;
		private readonly CheckedCommandComponent rotationAxisFixedCommand;
		private readonly CommandComponent registrationCommand;

		/// <summary>
		/// 角度固定のコマンドは呼び出し側（メニュー）のものを使い、他はここで作ります。
		/// </summary>
		public AngleCommandSet(CheckedCommandComponent _fixedCommand)
		{
			// The caller's instance is kept, not replaced. Setting Visible or Enabled on this set
			// therefore also changes that component for every other place it is bound.
			fixedCommand = _fixedCommand;
			angleXCommand = new DecimalValuedCommandComponent();
			angleYCommand = new DecimalValuedCommandComponent();
			angleZCommand = new DecimalValuedCommandComponent();
			zoomCommand = new DecimalValuedCommandComponent();
			angleZoomSelectCommand = new ListSelectedCommandComponent();
			rotationAxisFixedCommand = new CheckedCommandComponent();
			registrationCommand = new CommandComponent();
		}

		public virtual bool Visible
		{
			set
			{
				fixedCommand.Visible = value;
				angleXCommand.Visible = value;
				angleYCommand.Visible = value;
				angleZCommand.Visible = value;
				zoomCommand.Visible = value;
				angleZoomSelectCommand.Visible = value;
				rotationAxisFixedCommand.Visible = value;
				registrationCommand.Visible = value;
			}
		}

		public virtual bool Enabled
		{
			set
			{
				fixedCommand.Enabled = value;
				angleXCommand.Enabled = value;
				angleYCommand.Enabled = value;
				angleZCommand.Enabled = value;
				zoomCommand.Enabled = value;
				angleZoomSelectCommand.Enabled = value;
				rotationAxisFixedCommand.Enabled = value;
				registrationCommand.Enabled = value;
			}
		}

		/// <summary>
		/// The fields are readonly, so each accessor returns the same instance for the whole life
		/// of the set.
		/// </summary>
		public CheckedCommandComponent FixedCommand => fixedCommand;
		public DecimalValuedCommandComponent AngleXCommand => angleXCommand;
		public DecimalValuedCommandComponent AngleYCommand => angleYCommand;
		public DecimalValuedCommandComponent AngleZCommand => angleZCommand;
		public DecimalValuedCommandComponent ZoomCommand => zoomCommand;
		public ListSelectedCommandComponent AngleZoomSelectCommand => angleZoomSelectCommand;
		public CheckedCommandComponent RotationAxisFixedCommand => rotationAxisFixedCommand;
		public CommandComponent RegistrationCommand => registrationCommand;
	}
}
