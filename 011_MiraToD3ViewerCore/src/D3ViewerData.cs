/*
 * D3ViewerData pairs a model data object (image size, texture, brightness, height and mask images)
 * with an application data object (display modes, pseudo-colours, clipping). It subscribes to both
 * objects' Change events and keeps a cached 2D display bitmap in step with them. Constructors and
 * clones fill the data inside a BeginUpdate/EndUpdate batch. EndUpdate closes both batches without
 * their own events, then sends one Update through ModelData_Changed, which recomputes the maximum
 * height and rebuilds the 2D image before Change is raised. Both the 2D image and the 3D texture
 * are sized by GetD2ImageSize and then drawn according to the current display mode.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Diagnostics;

using MiraTo.D3Viewer.Core.Utility;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// 表示データクラスを表します。
	/// </summary>
	public partial class D3ViewerData : ICloneable, IDisposable
	{
		#region フィールド

		/// <summary>
		/// Initialize resets this to an empty string; Clone and GetClippingData copy it to the new
		/// instance.
		/// </summary>
		private string m_fileName;											// FileNameプロパティに対応する格納用フィールドです。
		private D3ViewerModelData m_modelData;								// ModelDataプロパティに対応する格納用フィールドです。
		private D3ViewerApplicationData m_applicationData;					// ApplicationDataプロパティに対応する格納用フィールドです。
		/// <summary>
		/// Owned by this instance: Dispose releases it, and Clone and GetClippingData give each
		/// copy its own clone.
		/// </summary>
		private IFormatDependentData m_fdd;									// FormatDependentDataプロパティに対応する格納用フィールドです。

		/// <summary>
		/// Byte budget that GetD2ImageSize applies to both the 2D image and the 3D texture; when
		/// left as Size.Empty (the overloads without this argument), images keep the full source
		/// size.
		/// </summary>
		private Size m_d2ImageMaxSize;										// 2D表示用画像の最大サイズを格納するフィールドです。
		/// <summary>
		/// Stored and passed on unchanged to clones and clipped copies.
		/// </summary>
		private int m_d3TextureImageMaxSize;								// D3TextureImageMaxSizeプロパティに対応する格納用フィールドです。
		/// <summary>
		/// Built lazily by Current2DImage, redrawn when a change affects the 2D view, and released
		/// by FreezeResources and Dispose.
		/// </summary>
		private Bitmap m_currentD2Image;									// (内部向け)Current2DImageプロパティに対応する格納用フィールドです。

		/// <summary>
		/// Holds 65535 while ExpandHeightRange is off, otherwise the largest GetHeight over the
		/// whole image; GetClippingParams caps its upper bound with it.
		/// </summary>
		private int m_maxHeight;											// (情報)最大高さ値を格納するフィールドです。

		#endregion


		#region コンストラクタ

		/// <summary>
		/// D3ViewerData クラスの新しいインスタンスを初期化します。
		/// </summary>
		private D3ViewerData(D3ViewerModelData pModelData, D3ViewerApplicationData pAppData)
		{
			// Opens no update batch; Clone and GetClippingData set their remaining fields and then
			// call EndUpdate on the new instance.
			this.Initialize(pModelData, pAppData);
		}

		/// <summary>
		/// D3ViewerData クラスの新しいインスタンスを初期化します。
		/// </summary>
		public D3ViewerData(Size size, Dib dibTexture, Dib dibHeight, IBrightnessData dibBrightness, Size d2ImageMaxSize, int d3TextureImageMaxSize, bool suspendUpdate)
		{
			// The size caps are set before EndUpdate runs, because EndUpdate already renders the
			// 2D image at the capped resolution.
			this.m_d2ImageMaxSize = d2ImageMaxSize;
			this.m_d3TextureImageMaxSize = d3TextureImageMaxSize;

			Initialize(new D3ViewerModelData(), new D3ViewerApplicationData());
			// Batches the assignments so that, per BeginUpdate's contract, the change handlers run
			// once at EndUpdate on complete data instead of after each property.
			BeginUpdate();
			try {
				m_modelData.ImageWidth = size.Width;
				m_modelData.ImageHeight = size.Height;
				if (dibTexture != null) m_modelData.DibTexture = dibTexture;
				if (dibBrightness != null) m_modelData.DibBrightness = dibBrightness;
				// The caller's height image is wrapped as given, and Dispose later releases it
				// through HeightData.
				m_modelData.HeightData = new HeightData(dibHeight);
				m_applicationData.D3DispMode = DisplayMethods.Surface;
			}
			finally {
				// With suspendUpdate true both batches stay open, so no 2D image is built and no
				// Change is raised until the caller calls EndUpdate; otherwise the batch closes
				// even if an assignment threw.
				if (!suspendUpdate) EndUpdate();
			}
		}

		/// <summary>
		/// D3ViewerData クラスの新しいインスタンスを初期化します。
		/// </summary>
		public D3ViewerData(Size size, Dib dibTexture, IBrightnessData dibBrightness, Size d2ImageMaxSize, int d3TextureImageMaxSize, bool suspendUpdate)
		{
			this.m_d2ImageMaxSize = d2ImageMaxSize;
			this.m_d3TextureImageMaxSize = d3TextureImageMaxSize;

			Initialize(new D3ViewerModelData(), new D3ViewerApplicationData());
			BeginUpdate();
			try {
				m_modelData.ImageWidth = size.Width;
				m_modelData.ImageHeight = size.Height;
				if (dibTexture != null) m_modelData.DibTexture = dibTexture;
				if (dibBrightness != null) m_modelData.DibBrightness = dibBrightness;
				// A blank 16-bit grey height image of the same size stands in for the missing
				// height input.
				Dib dibHeight = new Dib(size, ImageTypes.Gray16);
				m_modelData.HeightData = new HeightData(dibHeight);
				m_applicationData.D3DispMode = DisplayMethods.Surface;
			}
			finally {
				if (!suspendUpdate) EndUpdate();
			}
		}

		/// <summary>
		/// D3ViewerData クラスの新しいインスタンスを初期化します。
		/// </summary>
		public D3ViewerData(Size size, Dib dibTexture, IBrightnessData dibBrightness, Size d2ImageMaxSize)
		{
			this.m_d2ImageMaxSize = d2ImageMaxSize;
			
			Initialize(new D3ViewerModelData(), new D3ViewerApplicationData());
			// Only the model data is batched here, and the batch closes through the model's own
			// EndUpdate rather than this class's EndUpdate.
			m_modelData.BeginUpdate();
			try {
				m_modelData.ImageWidth = size.Width;
				m_modelData.ImageHeight = size.Height;
				if (dibTexture != null) m_modelData.DibTexture = dibTexture;
				if (dibBrightness != null) m_modelData.DibBrightness = dibBrightness;
				Dib dibHeight = new Dib(size, ImageTypes.Gray16);
				m_modelData.HeightData = new HeightData(dibHeight);
				m_applicationData.D3DispMode = DisplayMethods.Surface;
			}
			finally {
				m_modelData.EndUpdate();
			}
		}

		/// <summary>
		/// D3ViewerData クラスの新しいインスタンスを初期化します。
		/// </summary>
		public D3ViewerData(Size size, Dib dibTexture, IBrightnessData dibBrightness)
		{
			// m_d2ImageMaxSize keeps its default empty size, so images built from this instance
			// are not downscaled.
			Initialize(new D3ViewerModelData(), new D3ViewerApplicationData());
			m_modelData.BeginUpdate();
			try {
				m_modelData.ImageWidth = size.Width;
				m_modelData.ImageHeight = size.Height;
				if (dibTexture != null) m_modelData.DibTexture = dibTexture;
				if (dibBrightness != null) m_modelData.DibBrightness = dibBrightness;
				Dib dibHeight = new Dib(size, ImageTypes.Gray16);
				m_modelData.HeightData = new HeightData(dibHeight);
				m_applicationData.D3DispMode = DisplayMethods.Surface;
			}
			finally {
				m_modelData.EndUpdate();
			}
		}

		/// <summary>
		/// D3ViewerData クラスの新しいインスタンスを初期化します。
		/// </summary>
		public D3ViewerData(Size size)
		{
			// No texture or brightness image is set, so only the height-based display modes have
			// data to draw.
			Initialize(new D3ViewerModelData(), new D3ViewerApplicationData());
			m_modelData.BeginUpdate();
			try {
				m_modelData.ImageWidth = size.Width;
				m_modelData.ImageHeight = size.Height;
				Dib dibHeight = new Dib(size, ImageTypes.Gray16);
				m_modelData.HeightData = new HeightData(dibHeight);
				m_applicationData.D3DispMode = DisplayMethods.Surface;
			}
			finally {
				m_modelData.EndUpdate();
			}
		}

		#endregion


		#region デストラクタ

		/// <summary>
		/// 保持しているリソースを解放します。
		/// </summary>
		private void Dispose_impl()
		{
			// The images held by the model are released here. After the first call the model and
			// format data are null, so a repeated call does nothing.
			if (m_modelData != null)
			{
				if (m_modelData.DibTexture != null) m_modelData.DibTexture.Dispose();
				if (m_modelData.DibBrightness != null) m_modelData.DibBrightness.Dispose();
				if (m_modelData.HeightData != null) m_modelData.HeightData.Dispose();
				if (m_modelData.MaskData != null) m_modelData.MaskData.Dispose();
				if (m_currentD2Image != null) {
					((IDisposable)m_currentD2Image).Dispose();
					m_currentD2Image = null;
				}
			}
			if (m_fdd != null) {
				m_fdd.Dispose();
				m_fdd = null;
			}
			// Dropping both references makes members that read them fail after disposal rather
			// than use released images.
			m_modelData = null;
			m_applicationData = null;
		}

		#endregion


		#region イベント

		/// <summary>
		/// 変更時に発生します。
		/// </summary>
		public event EventHandler Change;

		#endregion


		#region プロパティ

		/// <summary>
		/// D3Viewerデータファイルへのファイル パスを取得または設定します。
		/// </summary>
		public string FileName
		{
			get { return m_fileName; }
			set { m_fileName = value; }
		}

		/// <summary>
		/// モデルデータを操作するプロパティです。
		/// </summary>
		public D3ViewerModelData ModelData
		{
			get { return m_modelData; }
		}

		/// <summary>
		/// アプリケーションデータを操作するプロパティです。
		/// </summary>
		public D3ViewerApplicationData ApplicationData
		{
			get { return m_applicationData; }
		}

		/// <summary>
		/// 各フォーマット独自のデータを操作するプロパティです。
		/// </summary>
		public IFormatDependentData FormatDependentData
		{
			get { return m_fdd; }
			set { m_fdd = value; }
		}

		/// <summary>
		/// 3D表示に用いるテクスチャ画像の最大サイズを取得または設定します。
		/// </summary>
		public int D3TextureImageMaxSize
		{
			get { return m_d3TextureImageMaxSize; }
			set { m_d3TextureImageMaxSize = value; }
		}

		/// <summary>
		/// (内部向け)2D表示用の画像を取得します。
		/// </summary>
		internal Bitmap Current2DImage
		{
			get
			{
				// First access renders the image, and so does access after FreezeResources.
				if (m_currentD2Image == null) CreateD2Image();
				return m_currentD2Image;
			}
		}
		#endregion


		#region パブリック メソッド

		/// <summary>
		/// 現在のインスタンスの複製を作成します。
		/// </summary>
		/// <returns>この D3ViewerData のコピーとなる新しいオブジェクト。</returns>
		public virtual object Clone()
		{
			D3ViewerData data = null;
			try {
				// Each part is copied through its own Clone, so the copy shares no model or
				// application data object with this instance.
				D3ViewerModelData cloneModelData = (D3ViewerModelData)m_modelData.Clone();
				D3ViewerApplicationData cloneAppData = (D3ViewerApplicationData)m_applicationData.Clone();
				data = new D3ViewerData(cloneModelData, cloneAppData);
				data.m_fileName = this.m_fileName;
				data.m_d2ImageMaxSize = this.m_d2ImageMaxSize;
				data.m_d3TextureImageMaxSize = this.m_d3TextureImageMaxSize;
				if (this.m_fdd != null) {
					IFormatDependentData clone_fdd = (IFormatDependentData)this.m_fdd.Clone();
					data.m_fdd = clone_fdd;
				}
				// Runs the Update path for the copy, which computes its maximum height and builds
				// its 2D image.
				data.EndUpdate();
				return data;
			}
			catch(Exception) {
				// A partly built copy is disposed before the exception is rethrown unchanged.
				if (data != null) data.Dispose();
				throw;
			}
		}

		/// <summary>
		/// 現在のインスタンスが保持するデータの中から、画像および形状情報を切り取って、新しいインスタンスを作成します。
		/// </summary>
		/// <param name="rect">この D3ViewerData から、切り取る領域。</param>
		/// <returns>切り取られた領域から成る、新しい D3ViewerData オブジェクト。</returns>
		public D3ViewerData GetClippingData(Rectangle rect)
		{
			// The model data returns only the pixels inside rect, while the application settings
			// are copied whole.
			D3ViewerData data = new D3ViewerData(m_modelData.GetClippingData(rect), (D3ViewerApplicationData)m_applicationData.Clone());
			data.m_fileName = this.m_fileName;
			data.m_d2ImageMaxSize = this.m_d2ImageMaxSize;
			data.m_d3TextureImageMaxSize = this.m_d3TextureImageMaxSize;
			if (this.m_fdd != null) {
				data.m_fdd = (IFormatDependentData)this.m_fdd.Clone();
			}
			// As in Clone, EndUpdate produces the copy's maximum height and 2D image.
			data.EndUpdate();
			return data;
		}
		
		/// <summary>
		/// 指定した x および y の位置の高さを、現在の切り落としを反映した高さに変換して返します。
		/// </summary>
		/// <param name="x">高さを取得したい位置 x。</param>
		/// <param name="y">高さを取得したい位置 y。</param>
		/// <returns>(x, y)の位置の高さを変換した値。</returns>
		public int GetClippedHeight(int x, int y)
		{
			// Reads the raw height at (x, y) and converts it to the clipped range with
			// RawHeightToClippedHeight.
			int height = GetHeight(x, y);
			return this.RawHeightToClippedHeight(height);
		}

		/// <summary>
		/// 指定した高さの値に対する色を取得します。
		/// </summary>
		/// <param name="height">色を得たい高さの値。0 ～ 1 の範囲で格納してください。</param>
		/// <returns>指定した高さに対する色。</returns>
		public Color GetColor(double height)
		{
			// Preset schemes are computed by PseudoColor; the User scheme indexes the palette
			// instead.
			if (m_applicationData.PseudoColor != PseudoColors.User) {
				return PseudoColor.GetColor(m_applicationData.PseudoColor, height);
			}
			else {
				// Truncates to a palette index. For example, with 256 entries a height of 0.5
				// gives index 127 and 1.0 gives 255, so heights outside 0..1 fall outside the
				// palette.
				int index = (int)((m_applicationData.PseudoPalette.Length - 1) * height);
				return m_applicationData.PseudoPalette[index];
			}
		}

		/// <summary>
		/// 指定した高さの値に対する色を取得します。
		/// </summary>
		/// <param name="height">色を得たい高さの値。0 ～ 65535 の範囲で格納してください。</param>
		/// <returns>指定した高さに対する色。</returns>
		public Color GetColor(int height)
		{
			// Scales the 16-bit height to 0..1, so 65535 maps to 1.0 and 32768 to about 0.50001.
			return this.GetColor(height / 65535.0);
		}

		/// <summary>
		/// 高さの値がない場合に対する色を取得します。
		/// </summary>
		/// <returns>高さの値がない場合に使用される色。</returns>
		public Color GetInvalidValueColor()
		{
			// The User scheme takes its invalid-value colour from the application data instead of
			// from PseudoColor.
			if (m_applicationData.PseudoColor != PseudoColors.User) {
				return PseudoColor.GetInvalidValueColor(m_applicationData.PseudoColor);
			}
			else {
				return m_applicationData.PseudoInvalidValueColor;
			}
		}

		/// <summary>
		/// 2D表示で、指定した高さの値に対する色を取得します。
		/// </summary>
		/// <param name="height">色を得たい高さの値。0 ～ 1 の範囲で格納してください。</param>
		/// <returns>指定した高さに対する色。</returns>
		public Color GetD2Color(double height)
		{
			// Same mapping as GetColor, but driven by the separate 2D scheme and palette.
			if (m_applicationData.D2PseudoColor != PseudoColors.User) {
				return PseudoColor.GetColor(m_applicationData.D2PseudoColor, height);
			}
			else {
				int index = (int)((m_applicationData.D2PseudoPalette.Length - 1) * height);
				return m_applicationData.D2PseudoPalette[index];
			}
		}

		/// <summary>
		/// 2D表示で、高さの値がない場合に使用される色を取得します。
		/// </summary>
		/// <returns>高さの値がない場合に使用される色。</returns>
		public Color GetD2InvalidValueColor()
		{
			if (m_applicationData.D2PseudoColor != PseudoColors.User) {
				return PseudoColor.GetInvalidValueColor(m_applicationData.D2PseudoColor);
			}
			else {
				return m_applicationData.D2PseudoInvalidValueColor;
			}
		}

		/// <summary>
		/// ApplicationDataに指定したChangedDataによる変更が、2D画像の作成に影響するかどうかを取得します。
		/// </summary>
		/// <returns>影響がある場合は true。それ以外の場合は false。</returns>
		public bool IsNeedsCreateD2Image(D3ViewerApplicationChangedData changedData)
		{
			// Update and a change of the 2D mode always require a redraw. Other settings require
			// one only in the modes that read them, and any change not listed, such as XY
			// clipping, never does.
			switch (changedData) {
				case D3ViewerApplicationChangedData.Update:
					return true;
				case D3ViewerApplicationChangedData.D2DispMode:
					return true;
				case D3ViewerApplicationChangedData.D2PseudoColor:
					// Palette changes matter only to the modes that colour heights or brightness
					// through the palette.
					switch (m_applicationData.D2DispMode) {
						case DisplayMethods.Surface:
						case DisplayMethods.Brightness:
						case DisplayMethods.Contour:
							return true;
						default:
							return false;
					}
				case D3ViewerApplicationChangedData.D2PseudoPalette:
					switch (m_applicationData.D2DispMode) {
						case DisplayMethods.Surface:
						case DisplayMethods.Brightness:
						case DisplayMethods.Contour:
							return true;
						default:
							return false;
					}
				case D3ViewerApplicationChangedData.ZClippingData:
					// Z clipping and range expansion change only the height-based modes.
					switch (m_applicationData.D2DispMode) {
						case DisplayMethods.Surface:
						case DisplayMethods.TextureSurfaceBlend:
							return true;
						default:
							return false;
					}
				case D3ViewerApplicationChangedData.BrightnessClippingData:
					return m_applicationData.D2DispMode == DisplayMethods.Brightness;
				case D3ViewerApplicationChangedData.ExpandHeightRange:
					switch (m_applicationData.D2DispMode) {
						case DisplayMethods.Surface:
						case DisplayMethods.TextureSurfaceBlend:
							return true;
						default:
							return false;
					}
				case D3ViewerApplicationChangedData.TextureSurfaceBlendRatio:
					return m_applicationData.D2DispMode == DisplayMethods.TextureSurfaceBlend;
				default:
					return false;
			}
		}

		/// <summary>
		/// ApplicationDataに指定したChangedDataによる変更が、3D画像の作成に影響するかどうかを取得します。
		/// </summary>
		/// <returns>影響がある場合は true。それ以外の場合は false。</returns>
		public bool IsNeedsCreateD3Image(D3ViewerApplicationChangedData changedData)
		{
			// Mirrors IsNeedsCreateD2Image for the 3D mode. Texture mode reacts only to Update and
			// D3DispMode.
			switch (changedData) {
				case D3ViewerApplicationChangedData.Update:
					return true;
				case D3ViewerApplicationChangedData.D3DispMode:
					return true;
				case D3ViewerApplicationChangedData.PseudoColor:
				case D3ViewerApplicationChangedData.PseudoPalette:
				case D3ViewerApplicationChangedData.SurfaceDrawingMethod:
					// Pseudo-colour and surface-drawing changes matter to every mode except
					// Texture.
					return (m_applicationData.D3DispMode == DisplayMethods.Surface
						|| m_applicationData.D3DispMode == DisplayMethods.Brightness
						|| m_applicationData.D3DispMode == DisplayMethods.WireFrame
						|| m_applicationData.D3DispMode == DisplayMethods.TextureSurfaceBlend);
				case D3ViewerApplicationChangedData.ZClippingData:
				case D3ViewerApplicationChangedData.ExpandHeightRange:
					return (m_applicationData.D3DispMode == DisplayMethods.Surface
						|| m_applicationData.D3DispMode == DisplayMethods.TextureSurfaceBlend
						|| m_applicationData.D3DispMode == DisplayMethods.WireFrame);
				case D3ViewerApplicationChangedData.BrightnessClippingData:
					return m_applicationData.D3DispMode == DisplayMethods.Brightness;
				case D3ViewerApplicationChangedData.TextureSurfaceBlendRatio:
					return m_applicationData.D3DispMode == DisplayMethods.TextureSurfaceBlend;
				default:
					return false;
			}
		}

		/// <summary>
		/// FormatDependentDataがOls型であり、しかし、高さデータが存在しないかどうかを取得します。
		/// </summary>
		/// <returns>存在しない場合は true。それ以外の場合は false。</returns>
		public bool IsNotHeightExists()
		{
			if (m_fdd == null) return false;
			// Compares exact types, so a subclass of OlsFormatDependentData yields false.
			if (!m_fdd.GetType().Equals(typeof(OlsFormatDependentData))) return false;
			return !((OlsFormatDependentData)this.m_fdd).HeightExists;
		}

		/// <summary>
		/// メモリ負荷を軽くするために、必要性の低いリソースを解放します。
		/// </summary>
		public void FreezeResources()
		{
			// Only the cached 2D image is released; Current2DImage or RestoreResources rebuilds
			// it.
			if (m_currentD2Image != null) {
				((IDisposable)m_currentD2Image).Dispose();
				m_currentD2Image = null;
			}
		}

		/// <summary>
		/// FreezeResources()で解放したリソースを復旧します。
		/// </summary>
		public void RestoreResources()
		{
			// Rebuilds immediately instead of waiting for the next Current2DImage access.
			if (m_currentD2Image == null) {
				CreateD2Image();
			}
		}
		#endregion


		#region 内部向けパブリック メソッド

		/// <summary>
		/// D3ViewerData (このデータ自身) とその周辺データの一括変更を開始します。
		/// BeginUpdateメソッドとEndUpdateメソッドを使用して、D3 Viewerデータセットに対して複数の変更を行います。
		/// BeginUpdateメソッドを呼び出すと、D3 Viewerデータを変更している状態になるので、変更後はEndUpdateメソッドを呼び出して変更を終了してください。
		/// </summary>
		public void BeginUpdate()
		{
			// Every BeginUpdate must be matched by EndUpdate, which also closes the application
			// data batch.
			m_modelData.BeginUpdate();
			m_applicationData.BeginUpdate();
		}

		/// <summary>
		/// D3ViewerData (このデータ自身) とその周辺データの一括変更を終了し、Changeイベントを発生させます。
		/// </summary>
		public void EndUpdate()
		{
			// The elapsed time is measured only to write it to the debug output.
			int tc = Environment.TickCount;

			// Both batches close without their own events, so one synthetic Update replaces them.
			// Because that path redraws the 2D image completely, it also covers application-data
			// changes made during the batch.
			m_modelData.EndUpdateNoEvent();
			m_applicationData.EndUpdateNoEvent();

			this.ModelData_Changed(m_modelData
				, new D3ViewerModelDataChangedEventArgs(D3ViewerModelChangedData.Update));

			EventArgs e = EventArgs.Empty;
			// Raised after the 2D image is rebuilt, so handlers see the refreshed Current2DImage.
			if (this.Change != null) this.Change(this, e);

			int wk = Environment.TickCount - tc;
			System.Diagnostics.Debug.WriteLine(string.Format("D3ViewerData.Changeイベント : {0}ms", wk.ToString()));
		}

		/// <summary>
		/// 3D表示の画像を作成します。
		/// サーフェイスの場合などはテクスチャとして貼り付ける際に適切な画像を返します。
		/// </summary>
		/// <returns>3D表示用の画像。</returns>
		public Bitmap CreateD3Image()
		{
			// Uses the same capped resolution as the 2D image, so the 3D texture also stays within
			// m_d2ImageMaxSize.
			Size resolution = GetD2ImageSize(m_modelData.ImageSize, m_d2ImageMaxSize);
			Bitmap bitmap = null;
			IImageStream image = null;
			try {
				bitmap = new Bitmap(resolution.Width, resolution.Height);
				image = new BitmapStream(bitmap);

				// Modes without a case, such as Contour, throw InvalidOperationException.
				// TextureSurfaceBlend falls back to a plain surface when there is no texture.
				switch (m_applicationData.D3DispMode) {
					case DisplayMethods.Texture:
						D3Utility.Resize(m_modelData.DibTexture, image);
						break;
					default:
						throw new InvalidOperationException();
					case DisplayMethods.Surface:
					case DisplayMethods.WireFrame:
						this.MakeSurface(image, false);
						break;
					case DisplayMethods.Brightness:
						this.CreatePseudoBrightness(image, false);
						break;
					case DisplayMethods.TextureSurfaceBlend:
						if (m_modelData.DibTexture != null) {
							this.MakeTextureSurfaceBlend(image, false);
						}
						else {
							this.MakeSurface(image, false);
						}
						break;
				}
				return bitmap;
			}
			catch(Exception) {
				// On failure the new bitmap is released; on success the caller owns it.
				if (bitmap != null) {
					bitmap.Dispose();
				}
				throw;
			}
			finally {
				// The stream is disposed on both the success and the failure path, leaving only
				// the bitmap.
				if (image != null) image.Dispose();
			}
		}

		/// <summary>
		/// 擬似輝度表示の画像をDib型で取得します。
		/// </summary>
		/// <param name="resolution">画像の解像度を格納したSize クラスのインスタンス。</param>
		/// <returns>擬似輝度表示画像。</returns>
		[HandleProcessCorruptedStateExceptions()]
		private Dib CreatePseudoBrightnessDib(Size resolution, bool is2D)
		{
			// Renders through an RGB stream over a new 24-bit Dib, which the caller then owns.
			Dib dib = new Dib(resolution, ImageTypes.RGB24);
			IImageStream image = null;
			try {
				image = new DibRgbStream(dib);
				this.CreatePseudoBrightness(image, is2D);
			}
			finally {
				if (image != null) image.Dispose();
			}
			return dib;
		}

		/// <summary>
		/// 擬似輝度表示の画像をDib型で取得します。
		/// </summary>
		/// <returns>擬似輝度表示画像。</returns>
		private Dib CreatePseudoBrightnessDib(bool is2D)
		{
			// Uses the same capped resolution as the display images.
			Size resolution = GetD2ImageSize(m_modelData.ImageSize, m_d2ImageMaxSize);
			return this.CreatePseudoBrightnessDib(resolution, is2D);
		}

		/// <summary>
		/// 擬似輝度表示の画像をDib型で取得します。
		/// </summary>
		/// <param name="resolution">画像の解像度を格納したSize クラスのインスタンス。</param>
		/// <returns>擬似輝度表示画像。</returns>
		internal Dib CreatePseudoBrightnessDib(Size resolution)
		{
			// Passes false, so the 3D pseudo-colour settings are used.
			return this.CreatePseudoBrightnessDib(resolution, false);
		}

		#endregion


		#region プライベート メソッド
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		private void Initialize(D3ViewerModelData pModelData, D3ViewerApplicationData pAppData)
		{
			// Every constructor and Clone run this, so each instance listens only to its own model
			// and application data.
			m_fileName = "";
			m_modelData = pModelData;
			m_applicationData = pAppData;
			// Links the application data to its model data.
			pAppData.ModelData = pModelData;

			m_currentD2Image = null;
			m_fdd = null;

			m_modelData.Change += new D3ViewerModelDataChangedEventHandler(this.ModelData_Changed);
			m_applicationData.Change += new D3ViewerApplicationDataChangedEventHandler(this.ApplicationData_Changed);
		}

		/// <summary>
		/// 2D表示に使用する画像を作成します。
		/// </summary>
		[HandleProcessCorruptedStateExceptions()]
		private void CreateD2Image()
		{
			// Texture mode with a non-RGB24 texture is resized into a separate Dib and takes that
			// Dib's Bitmap. In Texture mode a texture must be present, because its ImageType is
			// read without a null check.
			Size resolution = GetD2ImageSize(m_modelData.ImageSize, m_d2ImageMaxSize);
			if (m_applicationData.D2DispMode == DisplayMethods.Texture
				&& m_modelData.DibTexture.ImageType != ImageTypes.RGB24) {
				Dib dib = null;
				try {
					dib = D3Utility.Resize(m_modelData.DibTexture, resolution);
					if (m_currentD2Image != null) {
						m_currentD2Image.Dispose();
						m_currentD2Image = null;
					}
					m_currentD2Image = dib.Bitmap;
				}
				finally {
					if (dib != null) dib.Dispose();
				}
				return;
			}
			Bitmap oldBitmap = null;
			IImageStream image = null;
			Bitmap bitmap;
			// The current bitmap is reused when its size already matches. Otherwise a new one is
			// drawn and the old one is released only after drawing succeeds, so a failure leaves
			// the previous image in place.
			if (m_currentD2Image == null) {
				bitmap = new Bitmap(resolution.Width, resolution.Height);
			}
			else if (m_currentD2Image.Size != resolution) {
				oldBitmap = m_currentD2Image;
				bitmap = new Bitmap(resolution.Width, resolution.Height);
			}
			else {
				bitmap = m_currentD2Image;
			}

			try {
				image = new BitmapStream(bitmap);

				switch (m_applicationData.D2DispMode) {
					// Modes without a case throw, and TextureSurfaceBlend falls back to a plain
					// surface without a texture, exactly as in CreateD3Image.
					default:
						throw new InvalidOperationException();
					case DisplayMethods.Texture:
						D3Utility.Resize(m_modelData.DibTexture, image);
						break;
					case DisplayMethods.Surface:
					case DisplayMethods.WireFrame:
						this.MakeSurface(image, true);
						break;
					case DisplayMethods.Brightness:
						this.CreatePseudoBrightness(image, true);
						break;
					case DisplayMethods.TextureSurfaceBlend:
						if (m_modelData.DibTexture != null) {
							this.MakeTextureSurfaceBlend(image, true);
						}
						else {
							this.MakeSurface(image, true);
						}
						break;
				}
				// Nothing is swapped when the existing bitmap was redrawn in place.
				if (bitmap != m_currentD2Image) {
					m_currentD2Image = bitmap;
					if (oldBitmap != null) {
						oldBitmap.Dispose();
						oldBitmap = null;
					}
				}
			}
			finally {
				if (image != null) image.Dispose();
			}
		}

		/// <summary>
		/// 擬似輝度表示の画像を作成します。
		/// </summary>
		/// <param name="image">画像のビットマップが格納されているクラスのインスタンス。</param>
		[HandleProcessCorruptedStateExceptions()]
		private void CreatePseudoBrightness(IImageStream image, bool is2D)
		{
			// 疑似カラー情報の作成
			Color[] pal = new Color[256];
			// Samples the scheme at i/255, so entry 0 is height 0.0 and entry 255 is height 1.0.
			for (int i = 0; i < pal.Length; i++) {
				if (is2D) {
					pal[i] = this.GetD2Color((double)i / 255);
				}
				else {
					pal[i] = this.GetColor((double)i / 255);
				}
			}

			// 無効値カラー情報の作成
			Color INVALID_VALUE_COLOR;
			if (is2D) {
				INVALID_VALUE_COLOR = this.GetD2InvalidValueColor();
			}
			else {
				INVALID_VALUE_COLOR = this.GetInvalidValueColor();
			}

			// The target stream is opened before the brightness stream, and the finally block
			// closes both.
			image.Open();
			IBrightnessDataStream dib = m_modelData.DibBrightness.GetDataStream();
			try {
				dib.Open();

				// 標高値の最大値と最小値のチェック
				int minHeight = 0;
				if (m_applicationData.BrightnessClippingData.Clip) {
					// Brightness clip bounds are 16-bit. Dividing by 256 gives the 8-bit scale, so
					// a Min of 4096 becomes 16 and a Max of 65535 becomes 255.
					minHeight = m_applicationData.BrightnessClippingData.Min / 256;	// 16bit から 8bit へ変換
				}
				int maxHeight = 255;
				if (m_applicationData.BrightnessClippingData.Clip) {
					maxHeight = m_applicationData.BrightnessClippingData.Max / 256;	// 16bit から 8bit へ変換
				}

				// マスクがある場合
				if (m_modelData.MaskData != null) {
					for (int y = 0; y < image.Height; y++) {
						// Nearest-neighbour sampling by integer division: with 1000 source rows
						// and 250 output rows, output row 3 reads source row 12.
						int srcY1 = m_modelData.ImageHeight * y / image.Height;
						image.MoveY(y);
						dib.MoveY(srcY1);
						for (int x = 0; x < image.Width; x++) {
							int srcX1 = m_modelData.ImageWidth * x / image.Width;
							Color color;
							// Pixels outside the mask are black, and a negative brightness reading
							// marks a missing value.
							if (m_modelData.MaskData.GetValue(srcX1, srcY1)) {
								int intensity = dib.ReadPixelValue(srcX1);
								if (intensity >= 0) {
									// 表示する標高値の範囲の成形
									intensity = Math.Min(intensity, maxHeight);
									intensity = Math.Max(intensity, minHeight);
									// 疑似輝度の色の取得
									double blend = (double)(intensity - minHeight) / (double)Math.Max(1, maxHeight - minHeight);
									color = pal[(int)(blend * 255)];
								}
								else {
									// 無効値色の取得
									color = INVALID_VALUE_COLOR;
								}
							}
							else {
								color = Color.Black;
							}
							image.WriteValue(x, color.R, color.G, color.B);
						}
					}
				}
				else {
					// マスクが無い場合
					for (int y = 0; y < image.Height; y++) {
						// Same sampling and colouring as the masked branch, without the mask test.
						int srcY2 = m_modelData.ImageHeight * y / image.Height;
						image.MoveY(y);
						dib.MoveY(srcY2);
						for (int x = 0; x < image.Width; x++) {
							int srcX2 = m_modelData.ImageWidth * x / image.Width;
							Color color;
							int intensity = dib.ReadPixelValue(srcX2);
							if (intensity >= 0) {
								// 表示する標高値の範囲の成形
								intensity = Math.Min(intensity, maxHeight);
								intensity = Math.Max(intensity, minHeight);
								// 疑似輝度の色の取得
								double blend = (double)(intensity - minHeight) / (double)Math.Max(1, maxHeight - minHeight);
								color = pal[(int)(blend * 255)];
							}
							else {
								// 無効値色の取得
								color = INVALID_VALUE_COLOR;
							}
							image.WriteValue(x, color.R, color.G, color.B);
						}
					}
				}
			}
			finally {
				image.Close();
				if (dib != null) dib.Dispose();
			}
		}

		/// <summary>
		/// サーフェイス画像を作成します。
		/// </summary>
		/// <param name="image">画像のビットマップが格納されているクラスのインスタンス。</param>
		private void MakeSurface(IImageStream image, bool is2D)
		{
			// A new SurfaceImage is built from both data objects on each call, so it always reads
			// the current settings.
			SurfaceImage surface = new SurfaceImage(m_applicationData, m_modelData, is2D);
			surface.MakeSurface(image);
		}

		/// <summary>
		/// テクスチャ＋サーフェイス画像を作成します。
		/// </summary>
		/// <param name="image">画像のビットマップが格納されているクラスのインスタンス。</param>
		private void MakeTextureSurfaceBlend(IImageStream image, bool is2D)
		{
			// Used only when a texture exists; callers fall back to MakeSurface otherwise.
			SurfaceImage surface = new SurfaceImage(m_applicationData, m_modelData, is2D);
			surface.MakeTextureSurfaceBlend(image);
		}


		/// <summary>
		/// ModelDataのChangeイベントのハンドラです。
		/// </summary>
		private void ModelData_Changed(object sender, D3ViewerModelDataChangedEventArgs e)
		{
			// Without a positive image size nothing is recomputed or drawn.
			if (m_modelData.ImageWidth <= 0 || m_modelData.ImageHeight <= 0) return;
			if (e.ChangedData == D3ViewerModelChangedData.Update) {
				// A full Update recomputes the maximum height and redraws whatever the display
				// mode.
				this.FindMaxHeight();
				this.CreateD2Image();
				return;
			}
			if (e.ChangedData == D3ViewerModelChangedData.HeightData) {
				// The maximum height is refreshed before any redraw that depends on it.
				this.FindMaxHeight();
			}

			switch (e.ChangedData) {
				case D3ViewerModelChangedData.DibTexture:
					if (m_applicationData.D2DispMode == DisplayMethods.Texture) {
						this.CreateD2Image();
					}
					break;
				case D3ViewerModelChangedData.DibBrightness:
					if (m_applicationData.D2DispMode == DisplayMethods.Brightness) {
						this.CreateD2Image();
					}
					break;
				case D3ViewerModelChangedData.HeightData:
					if (m_applicationData.D2DispMode == DisplayMethods.Surface
						|| m_applicationData.D2DispMode == DisplayMethods.TextureSurfaceBlend) {
						this.CreateD2Image();
					}
					break;
				case D3ViewerModelChangedData.MaskData:
					// A mask change redraws in every mode.
					this.CreateD2Image();
					break;
			}
		}
		/// <summary>
		/// ApplicationDataのChangeイベントのハンドラです。
		/// </summary>
		private void ApplicationData_Changed(object sender, D3ViewerApplicationDataChangedEventArgs e)
		{
			// Every XY clipping corner must lie inside the image. With a width of 640, X1 and X2
			// must be from 0 to 639, so 640 throws ArgumentOutOfRangeException.
			if (e.ChangedData == D3ViewerApplicationChangedData.XYClippingData) {
				if (m_applicationData.ClippingData.X1 < 0)
					throw new ArgumentOutOfRangeException();
				if (m_modelData.ImageWidth <= m_applicationData.ClippingData.X1)
					throw new ArgumentOutOfRangeException();
				if (m_applicationData.ClippingData.X2 < 0)
					throw new ArgumentOutOfRangeException();
				if (m_modelData.ImageWidth <= m_applicationData.ClippingData.X2)
					throw new ArgumentOutOfRangeException();
				if (m_applicationData.ClippingData.Y1 < 0)
					throw new ArgumentOutOfRangeException();
				if (m_modelData.ImageHeight <= m_applicationData.ClippingData.Y1)
					throw new ArgumentOutOfRangeException();
				if (m_applicationData.ClippingData.Y2 < 0)
					throw new ArgumentOutOfRangeException();
				if (m_modelData.ImageHeight <= m_applicationData.ClippingData.Y2)
					throw new ArgumentOutOfRangeException();
			}

			if (e.ChangedData == D3ViewerApplicationChangedData.ExpandHeightRange) {
				// Switching the expanded range changes m_maxHeight, which must be updated before
				// any redraw uses it.
				FindMaxHeight();
			}

			// eに発行される情報によって、画像を生成しなおすかどうかを判定
			if (IsNeedsCreateD2Image(e.ChangedData)) {
				this.CreateD2Image();
			}
		}


		/// <summary>
		/// モデルデータが保持する高さの最大値を求めます。
		/// </summary>
		private void FindMaxHeight()
		{
			if (!m_applicationData.ExpandHeightRange) {
				// Without range expansion the full 16-bit height range is used.
				this.m_maxHeight = 65535;
				return;
			}
			m_maxHeight = 0;
			// Calls GetHeight once per pixel, so the cost grows with width times height and is
			// paid on every Update, height change or range switch.
			for (int x = 0; x < m_modelData.ImageWidth; x++) {
				for (int y = 0; y < m_modelData.ImageHeight; y++) {
					m_maxHeight = Math.Max(m_maxHeight, this.GetHeight(x, y));
				}
			}
		}

		/// <summary>
		/// 裏値用：逆変換用の各データを生成します。
		/// </summary>
		private unsafe void GetClippingParams(int* _min, int* _max, double* _ratio)
		{
			// Starts from the full 16-bit range and narrows it by Z clipping, by brightness
			// clipping when OLS data has no heights, and by the expanded maximum.
			int maxHeight = 65535;
			int minHeight = 0;

			if (m_applicationData.ClippingData.ClipZ) {
				maxHeight = m_applicationData.ClippingData.MaxZ;
				minHeight = m_applicationData.ClippingData.MinZ;
			}
			if (IsNotHeightExists() && m_applicationData.BrightnessClippingData.Clip) {
				// The upper bound keeps the tighter of the Z and brightness limits, while the
				// lower bound is replaced by the brightness minimum.
				maxHeight = Math.Min(maxHeight, m_applicationData.BrightnessClippingData.Max);
				minHeight = m_applicationData.BrightnessClippingData.Min;
			}
			if (m_applicationData.ExpandHeightRange) {
				maxHeight = Math.Min(maxHeight, m_maxHeight);
			}

			// Stretch factor back to 16 bits. For example, min 1000 and max 17383 give
			// 65535/16383, about 4.0002; equal bounds divide in double and give positive infinity
			// rather than an exception.
			double ratio = (double)65535.0 / (maxHeight - minHeight);
			// Null pointers skip their outputs, so callers can ask for only the values they need.
			if (_min != null) {
				*_min = minHeight;
			}
			if (_max != null) {
				*_max = maxHeight;
			}
			if (_ratio != null) {
				*_ratio = ratio;
			}
		}
		/// <summary>
		/// 指定した最大値内に収まり、元の画像サイズと同じ比率を保つように、サイズを調整します。
		/// </summary>
		/// <param name="srcSize">調整したい画像サイズ。</param>
		/// <param name="maxSize">最大画像サイズ。</param>
		/// <returns>調整後の画像サイズ。</returns>
		private static Size GetD2ImageSize(Size srcSize, Size maxSize)
		{
			// An empty source size is accepted only in release builds; debug builds assert against
			// it.
			bool bSrcSize_Is_Not_Empty = !srcSize.IsEmpty;
			Debug.Assert(bSrcSize_Is_Not_Empty);
			// An empty maximum means no cap.
			if (maxSize.IsEmpty) {
				return srcSize;
			}
			// Compares byte sizes of 24-bit DIBs whose rows are padded to 4 bytes. A width of 10
			// gives 30 bytes of pixels padded to 32.
			int iDstSizeIfMaxSize = (maxSize.Width * 24 + 31) / 32 * 4 * maxSize.Height;
			int iDstSizeIfSrcSize = (srcSize.Width * 24 + 31) / 32 * 4 * srcSize.Height;
			if (iDstSizeIfSrcSize <= iDstSizeIfMaxSize) {
				return srcSize;
			}
			// Starts from the pixel count and aspect ratio. A 4000x3000 source with a 1000x1000
			// cap gives width 1154 and height 866, or 2,999,824 bytes against a budget of
			// 3,000,000.
			int maxCount = maxSize.Width * maxSize.Height;
			double srcRatio = (double)srcSize.Width / srcSize.Height;
			int newWidth = (int)Math.Sqrt(maxCount * srcRatio);
			int newHeight = (int)Math.Round(newWidth / srcRatio);
			// Shrinks the longer side one pixel at a time, recomputing the other side from the
			// aspect ratio, until the padded size fits the budget.
			if ((newWidth * 24 + 31) / 32 * newHeight * 4 > iDstSizeIfMaxSize) {
				do {
					if (srcSize.Width >= srcSize.Height) {
						newWidth--;
						newHeight = (int)Math.Round(newWidth / srcRatio);
					}
					else {
						newHeight--;
						newWidth = (int)Math.Round(newHeight * srcRatio);
					}
				} while ((newWidth * 24 + 31) / 32 * newHeight * 4 > iDstSizeIfMaxSize);
			}
			Size dstSize = new Size(newWidth, newHeight);
			return dstSize;
		}
		#endregion

		#region IDisposable メンバ

		protected virtual void Dispose(bool disposing)
		{
			// Resources are released only when disposing is true.
			if (disposing) {
				this.Dispose_impl();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			// Dispose has already released everything, so finalization is suppressed.
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
