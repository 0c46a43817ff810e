/*
 * Sets how the profile graph's horizontal cursors move: a mode, the profile whose maximum and
 * minimum are used, and which profile and vertical cursor each cursor follows.
 * HorizontalCursorModeInfo holds these four values, and its two defaults copy Free and change only
 * Mode.
 */
namespace MiraTo.D3Measurement.Profile
{
	/// <summary>断面グラフの横カーソルの動かし方</summary>
	public enum HorizontalCursorMode
	{
		/// <summary>自由</summary>
		Free,
		/// <summary>最大・最小の高さに置く</summary>
		MaxMin,
		/// <summary>縦カーソルの位置の高さに追従する</summary>
		AutoFollow,
		/// <summary>縦カーソルに合わせる</summary>
		Vertical,
	}

	/// <summary>最大・最小を求める断面</summary>
	public enum HorizontalCursorMaxMinMode
	{
		/// <summary>自波形</summary>
		ProfileHeight,
		/// <summary>1 系 (比較プロファイル)</summary>
		Profile1Height,
		/// <summary>2 系</summary>
		Profile2Height,
		/// <summary>1 系から 2 系</summary>
		Profile1Profile2Height,
		/// <summary>2 系から 1 系</summary>
		Profile2Profile1Height,
	}

	/// <summary>横カーソルが追従する断面と縦カーソル</summary>
	public enum HorizontalCursorAutoFollowMode
	{
		/// <summary>
		/// Free and both defaults give Profile1Left to cursor 1 and Profile1Right to cursor 2.
		/// </summary>
		Profile1Left,
		Profile1Right,
		Profile2Left,
		Profile2Right,
	}

	/// <summary>
	/// 横カーソルの動かし方の設定 (値型: a copy can be changed without touching the defaults)
	/// </summary>
	public struct HorizontalCursorModeInfo
	{
		/// <summary>自由</summary>
		public static HorizontalCursorModeInfo Free => new HorizontalCursorModeInfo { Mode = HorizontalCursorMode.Free, MaxMinMode = HorizontalCursorMaxMinMode.ProfileHeight, Cursor1AutoFollowMode = HorizontalCursorAutoFollowMode.Profile1Left, Cursor2AutoFollowMode = HorizontalCursorAutoFollowMode.Profile1Right };

		/// <summary>自波形の最大・最小</summary>
		public static HorizontalCursorModeInfo DefaultMaxMin
		{
			get
			{
				// Free builds a new value on each read, so changing ret here leaves later reads of
				// Free untouched.
				var ret = Free;
				ret.Mode = HorizontalCursorMode.MaxMin;
				return ret;
			}
		}

		/// <summary>左右の縦カーソルの位置の自波形の高さ</summary>
		public static HorizontalCursorModeInfo DefaultAutoFollow
		{
			get
			{
				var ret = Free;
				ret.Mode = HorizontalCursorMode.AutoFollow;
				return ret;
			}
		}

		public HorizontalCursorMode Mode { get; set; }

		/// <summary>
		/// All three presets leave this at ProfileHeight, DefaultAutoFollow included.
		/// </summary>
		public HorizontalCursorMaxMinMode MaxMinMode { get; set; }

		/// <summary>横カーソル１が追従する断面と縦カーソル</summary>
		public HorizontalCursorAutoFollowMode Cursor1AutoFollowMode { get; set; }

		/// <summary>横カーソル２が追従する断面と縦カーソル</summary>
		public HorizontalCursorAutoFollowMode Cursor2AutoFollowMode { get; set; }
	}
}
