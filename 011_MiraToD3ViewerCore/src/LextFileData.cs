/*
 * Collects what was read from one lext data file (image size, Z range, calibration values with
 * their units, and three Dib images for texture, height and light) and turns it into a
 * D3ViewerData. The loading code fills it through the internal setters, then CreateD3ViewerData
 * builds the viewer data, passes the images into it and drops its own references. Any images still
 * held when Dispose is called, for instance after a failed or never-made conversion, are disposed
 * by ReleaseResources.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core.Logging;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// lextのデータファイル情報をまとめたもの
	/// </summary>
	internal class LextFileData : ID3FileData
	{
		private string m_fileName;
		private Size m_imageSize;
		private bool m_hasEmptyPoint;
		private double m_zMin;
		private double m_zMax;
		private double m_xyCalib;
		private double m_zCalib;
		private string m_xyCalibUnit;
		private string m_zCalibUnit;

		/// <summary>
		/// These images belong to this object until CreateD3ViewerData succeeds; any of them may be
		/// null, but the height image is required for conversion.
		/// </summary>
		private Dib m_textureImage;

		private Dib m_heightImage;
		private Dib m_lightImage;

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LextFileData()
		{
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 全てのリソースを解放する。
		/// </summary>
		private void ReleaseResources()
		{
			// Each image is disposed and its field cleared, so a second call finds nulls and does
			// nothing.
			if (m_textureImage != null)
			{
				m_textureImage.Dispose();
				m_textureImage = null;
			}

			if (m_heightImage != null)
			{
				m_heightImage.Dispose();
				m_heightImage = null;
			}

			if (m_lightImage != null)
			{
				m_lightImage.Dispose();
				m_lightImage = null;
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// ファイル名を取得または設定する。
		/// </summary>
		public virtual string FileName
		{
			get
			{
				return m_fileName;
			}
			internal set
			{
				m_fileName = value;
			}
		}

		/// <summary>
		/// 画像サイズを取得または設定する。
		/// </summary>
		public virtual Size ImageSize
		{
			get
			{
				return m_imageSize;
			}
			internal set
			{
				m_imageSize = value;
			}
		}

		/// <summary>
		/// 無効データを含んでいるか否かを表す値を取得または設定する。
		/// </summary>
		public virtual bool HasEmptyPoint
		{
			get
			{
				return m_hasEmptyPoint;
			}
			internal set
			{
				m_hasEmptyPoint = value;
			}
		}

		/// <summary>
		/// 高さの最小値を取得または設定する。
		/// </summary>
		public virtual double ZMin
		{
			get
			{
				return m_zMin;
			}
			internal set
			{
				m_zMin = value;
			}
		}

		/// <summary>
		/// 高さの最大値を取得または設定する。
		/// </summary>
		public virtual double ZMax
		{
			get
			{
				return m_zMax;
			}
			internal set
			{
				m_zMax = value;
			}
		}

		/// <summary>
		/// XYの校正値を取得または設定する。
		/// </summary>
		public virtual double XYCalibration
		{
			get
			{
				return m_xyCalib;
			}
			internal set
			{
				m_xyCalib = value;
			}
		}

		/// <summary>
		/// XYの単位を取得または設定する。
		/// </summary>
		public virtual string XYUnit
		{
			get
			{
				return m_xyCalibUnit;
			}
			internal set
			{
				m_xyCalibUnit = value;
			}
		}

		/// <summary>
		/// Zの校正値を取得または設定する。
		/// </summary>
		public virtual double ZCalibration
		{
			get
			{
				return m_zCalib;
			}
			internal set
			{
				m_zCalib = value;
			}
		}

		/// <summary>
		/// Zの単位を取得または設定する。
		/// </summary>
		public virtual string ZUnit
		{
			get
			{
				return m_zCalibUnit;
			}
			internal set
			{
				m_zCalibUnit = value;
			}
		}

		/// <summary>
		/// D3ViewerData オブジェクトを作成する。
		/// </summary>
		public virtual D3ViewerData CreateD3ViewerData(ID3ViewerDataCreateParameter dataCreateParam)
		{
			// The height image is the only one required; this check also makes a second call after
			// a successful one throw, since success clears the field.
			if (m_heightImage == null)
			{
				throw new InvalidOperationException();
			}

			// D3ViewerDataを作る
			D3ViewerData data;

			try
			{
				// A parameter object of any other ID3ViewerDataCreateParameter type fails this
				// cast, and the exception is logged and rethrown by the catch below.
				D3ViewerDataCreateParameter param = (D3ViewerDataCreateParameter)dataCreateParam;

				// The texture image goes in as it is and the light image wrapped in a
				// BrightnessDib; the two size limits come from the 2D image and 3D texture image
				// settings of the parameter.
				data = new D3ViewerData(
					this.ImageSize,
					m_textureImage,
					new BrightnessDib(m_lightImage),
					param.D2ImageCreateParam.MaxImageSize,
					param.D3TextureImageCreateParam.MaxImageSize,
					true);

				data.BeginUpdate();

				data.FileName = FileName;
				data.ModelData.HeightData = new HeightData(m_heightImage);

				data.ModelData.Calibration = this.XYCalibration;
				data.ModelData.CalibrationUnitString = this.XYUnit;
				data.ModelData.GCalibration = this.ZCalibration;
				// A Z calibration of zero or below is replaced by 1, so the model always gets a
				// positive Z scale.
				if (data.ModelData.GCalibration <= 0)
					data.ModelData.GCalibration = 1;
				data.ModelData.GCalibrationUnitString = this.ZUnit;
				// The height offset is taken from the file's minimum Z.
				data.ModelData.Offset = this.ZMin;
				data.ModelData.ExistMax = 65535;

				// D3の表示モードを決める
				if (data.ApplicationData.IsValidD3DispMode(DisplayMethods.Texture))
					data.ApplicationData.D3DispMode = DisplayMethods.Texture;
				else if (data.ApplicationData.IsValidD3DispMode(DisplayMethods.Brightness))
					data.ApplicationData.D3DispMode = DisplayMethods.Brightness;
				else
					data.ApplicationData.D3DispMode = DisplayMethods.Surface;

				// D2の表示モードを決める
				if (data.ApplicationData.IsValidD2DispMode(DisplayMethods.Texture))
					data.ApplicationData.D2DispMode = DisplayMethods.Texture;
				else if (data.ApplicationData.IsValidD2DispMode(DisplayMethods.Brightness))
					data.ApplicationData.D2DispMode = DisplayMethods.Brightness;
				else
					data.ApplicationData.D2DispMode = DisplayMethods.Surface;

				// EndUpdate comes only after both display modes are chosen, each taking Texture if
				// ApplicationData reports it valid, else Brightness, else Surface.
				data.EndUpdate();

				// dibsをnullにして再度、dibの解放を防ぐ
				m_heightImage = null;
				// The fields are cleared only after EndUpdate returns; if anything above throws
				// they stay set, and Dispose still frees them.
				m_textureImage = null;
				m_lightImage = null;
			}
			catch (Exception e)
			{
				// Logs the failure and rethrows the same exception with its stack intact.
				TraceLog.WriteExceptionInfo(e);
				throw;
			}

			return data;
		}

		/// <summary>
		/// テクスチャ画像を取得または設定する。
		/// </summary>
		internal Dib TextureImage
		{
			get
			{
				return m_textureImage;
			}
			set
			{
				m_textureImage = value;
			}
		}

		/// <summary>
		/// 高さ画像を取得または設定する。
		/// </summary>
		internal Dib HeightImage
		{
			get
			{
				return m_heightImage;
			}
			set
			{
				m_heightImage = value;
			}
		}

		/// <summary>
		/// 明るさ画像を取得または設定する。
		/// </summary>
		internal Dib LightImage
		{
			get
			{
				return m_lightImage;
			}
			set
			{
				m_lightImage = value;
			}
		}

		#endregion

		///--------------------------------------------------
		///  <summary>
		///  このオブジェクトが使用しているすべてのリソースを解放する。
		///  </summary>
		///  <param name="disposing">
		///  マネージ リソースとアンマネージ リソースを解放するには true を指定する。
		///  アンマネージ リソースのみを解放するには false を指定する。
		///  </param>
		///--------------------------------------------------
		protected virtual void Dispose(
			[MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Only the disposing path releases the images; with false nothing is freed.
			if(disposing)
			{
				this.ReleaseResources();
			}
		}

		///--------------------------------------------------
		///  <summary>
		///  アプリケーションが、プログラムで使用している
		///  アンマネージドリソースを解放するために呼び出す。
		///  </summary>
		///--------------------------------------------------
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
