/*
 * Holds six visibility flags for the profile display. Each setter raises a property-changed
 * notification only when the value actually changes. Reload and Copy assign through those setters
 * and open an update scope only when none is open, closing only a scope they opened. Save writes
 * the fields straight back to the settings wrapper. Equals compares all six flags, and Clone
 * builds a fresh instance and copies into it.
 */
using System;

using MiraTo.M3DApp.M3DProperties;


namespace MiraTo.M3DApp.Profile
{
	public class ProfileSetting : SettingBase, ICloneable
	{
		/// <summary>
		/// 結果のラベル表示
		/// </summary>
		bool measurementResultLabelVisible;

		/// <summary>
		/// 高さ表示ラベル表示
		/// </summary>
		bool pointHeightResultLabelVisible;

		/// <summary>
		/// 高さ計算とひょ時の点表示
		/// </summary>
        bool heightMeasuredPointVisible;

		/// <summary>
		/// 高さ基準とひょ時の作図表示
		/// </summary>
        bool heightMeasuredFigureVisible;

		/// <summary>
		/// カーソルの表示(横方向)
		/// </summary>
        bool profileLineHorizontalCursorVisible;

		/// <summary>
		/// カーソルの表示(縦方向)
		/// </summary>
        bool profileLineVerticalCursorVisible;



        /// <summary>
        /// コンストラクタ
        /// </summary>
		public ProfileSetting()
		{
			// The two height flags are not set here and keep the default false; only the cursors
			// start visible.
			measurementResultLabelVisible = false;
			pointHeightResultLabelVisible = false;

			profileLineHorizontalCursorVisible = true;
			profileLineVerticalCursorVisible = true;
		}


        /// <summary>
        /// 計測結果表示
        /// </summary>
		public bool MeasurementResultLabelVisible
		{
			get { return measurementResultLabelVisible; }
			set 
			{ 
				// Assigning the current value raises nothing.
				if(value != measurementResultLabelVisible)
				{
					measurementResultLabelVisible = value;

					RaisePropertyChanged("MeasurementResultLabelVisible");
				}
			}
		}

        /// <summary>
        /// 高さ表示ラベル
        /// </summary>
		public bool PointHeightResultLabelVisible
		{
			get { return pointHeightResultLabelVisible; }
			set 
			{ 
				if(value != pointHeightResultLabelVisible)
				{
					pointHeightResultLabelVisible = value;

					RaisePropertyChanged("PointHeightResultLabelVisible");
				}
			}
		}

        /// <summary>
        /// 高さ計測時の点表示
        /// </summary>
        public bool HeightMeasuredPointVisible
        {
            get { return heightMeasuredPointVisible; }
            set
            {
                if (value != heightMeasuredPointVisible)
                {
                    heightMeasuredPointVisible = value;

                    RaisePropertyChanged("HeightMeasuredPointVisible");
                }
            }
        }

        /// <summary>
        /// 高さ計測時の作図表示
        /// </summary>
        public bool HeightMeasuredFigureVisible
        {
            get { return heightMeasuredFigureVisible; }
            set
            {
                if (value != heightMeasuredFigureVisible)
                {
                    heightMeasuredFigureVisible = value;

                    RaisePropertyChanged("HeightMeasuredFigureVisible");
                }
            }
        }

        /// <summary>
        /// カーソルの表示(横方向)
        /// </summary>
		public bool ProfileLineHorizontalCursorVisible
		{
			get { return profileLineHorizontalCursorVisible; }
			set 
			{ 
				if(value != profileLineHorizontalCursorVisible)
				{
					profileLineHorizontalCursorVisible = value;

					RaisePropertyChanged("ProfileLineHorizontalCursorVisible");
				}
			}
		}


        /// <summary>
        /// カーソルの表示(縦方向)
        /// </summary>
		public bool ProfileLineVerticalCursorVisible
		{
			get { return profileLineVerticalCursorVisible; }
			set 
			{ 
				if(value != profileLineVerticalCursorVisible)
				{
					profileLineVerticalCursorVisible = value;

					RaisePropertyChanged("ProfileLineVerticalCursorVisible");
				}
			}
		}


    

        /// <summary>
        /// 設定のリロード
        /// </summary>
        /// <param name="_setting"></param>
		public void Reload(SettingsWrapper _setting)
		{
            // Records whether this call opened the update scope, so the finally block closes only
            // its own scope, even when a setter throws midway.
            bool isSuspendEvents = false;

            try
            {
                if (!IsUpdating)
                {
                    BeginUpdate();
                    isSuspendEvents = true;
                }

                // Assigning through the properties means only flags that actually change raise
                // notifications.
                MeasurementResultLabelVisible = _setting.ProfileResultLabelVisible;

                PointHeightResultLabelVisible = _setting.ProfilePointHeightLabelVisible;

                HeightMeasuredPointVisible = _setting.ProfileHeightMeasuredPointVisible;
                HeightMeasuredFigureVisible = _setting.ProfileHeightMeasuredFigureVisible;

                ProfileLineHorizontalCursorVisible = _setting.ProfileLineHorizontalCursorVisible;

                ProfileLineVerticalCursorVisible = _setting.ProfileLineVerticalCursorVisible;
            }
            finally
            {
                if (isSuspendEvents)
                {
                    EndUpdate();
                }
            }
        }


        /// <summary>
        /// 設定の保存
        /// </summary>
        /// <param name="_setting"></param>
		public void Save(SettingsWrapper _setting)
		{
			// Writes the fields directly and raises no notifications.
			_setting.ProfileResultLabelVisible = measurementResultLabelVisible;


			_setting.ProfilePointHeightLabelVisible = pointHeightResultLabelVisible;

			_setting.ProfileHeightMeasuredPointVisible = heightMeasuredPointVisible;
			_setting.ProfileHeightMeasuredFigureVisible = heightMeasuredFigureVisible;


			_setting.ProfileLineHorizontalCursorVisible = profileLineHorizontalCursorVisible;

			_setting.ProfileLineVerticalCursorVisible = profileLineVerticalCursorVisible;
		}


        /// <summary>
        /// 比較処理
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(Object obj)
        {
            // Requires the exact same runtime type, so a subclass instance never equals a
            // ProfileSetting.
            if (obj == null || !obj.GetType().Equals(GetType()))
            {
                return false;
            }

            ProfileSetting _profileSetting = (ProfileSetting)obj;
            return (measurementResultLabelVisible == _profileSetting.measurementResultLabelVisible &&
                    pointHeightResultLabelVisible == _profileSetting.pointHeightResultLabelVisible &&
                    heightMeasuredPointVisible == _profileSetting.heightMeasuredPointVisible &&
                    heightMeasuredFigureVisible == _profileSetting.heightMeasuredFigureVisible &&
                    profileLineHorizontalCursorVisible == _profileSetting.profileLineHorizontalCursorVisible &&
                    profileLineVerticalCursorVisible == _profileSetting.profileLineVerticalCursorVisible);
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// クローン作成
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Starts from a fresh instance with the constructor's defaults, then Copy overwrites
            // all six flags.
            ProfileSetting setting = new ProfileSetting();
            setting.Copy(this);
            return setting;
        }


        /// <summary>
        /// IsUpdating = true の状態で設定を行うこと。
        /// </summary>
        /// <param name="src"></param>
        public void Copy(ProfileSetting src)
        {
            // Uses the same open-only-if-needed update scope as Reload. The source's private
            // fields are read directly rather than through its properties.
            bool isSuspendEvents = false;

            try
            {
                if (!IsUpdating)
                {
                    BeginUpdate();
                    isSuspendEvents = true;
                }

                MeasurementResultLabelVisible = src.measurementResultLabelVisible;
                PointHeightResultLabelVisible = src.pointHeightResultLabelVisible;
                HeightMeasuredPointVisible = src.heightMeasuredPointVisible;
                HeightMeasuredFigureVisible = src.heightMeasuredFigureVisible;

                ProfileLineHorizontalCursorVisible = src.profileLineHorizontalCursorVisible;
                ProfileLineVerticalCursorVisible = src.profileLineVerticalCursorVisible;
            }
            finally
            {
                if (isSuspendEvents)
                {
                    EndUpdate();
                }
            }
        }
    }
}
