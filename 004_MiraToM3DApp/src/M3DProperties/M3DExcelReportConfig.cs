using System.Drawing;

namespace MiraTo.M3DApp.M3DProperties
{
	/// <summary>
	/// Excelレポート設定
	/// </summary>
	public sealed class M3DExcelReportConfig : IExcelReportConfig
	{
		/// <summary>
		/// ドキュメント画像サイズ
		/// </summary>
		public Size DocumentImageSize
		{
			// Fixed size of the document image in the report, before the fine adjustments are
			// added.
			get { return new Size(792, 450); }
		}

		/// <summary>
		/// 軸目盛文字フォント最小未満スケール
		/// </summary>
		public IAutoImageFontSize AxesScaleAutoFontSize
		{
			// A new instance is returned on every call, so state set on one result is not kept.
			get { return new M3DExcelReportAutoFontSize(); }
		}

		/// <summary>
		/// プロファイル線グラフ画像サイズ比率
		/// </summary>
		/// <remarks>0以下で未使用。</remarks>
		public double ProfileChartImageSizeRatio
		{
			// Zero or less would mean the ratio is not used.
			get { return 0.7; }
		}

		/// <summary>
		/// プロファイル線グラフ画像サイズ
		/// </summary>
		/// <remarks>フォントサイズは関係なしなのでアプリケーションプロファイルの表示倍率を100%にして調整してください。</remarks>
		public Size ProfileChartImageSize
		{
			// Size.Empty here; the ratio above is what is set.
			get { return Size.Empty; }
		}

		/// <summary>
		/// 計測結果項目文字フォント最小未満スケール
		/// </summary>
		public IAutoImageFontSize MeasurementResultLabelAutoFontSize
		{
			// A new instance on every call, as with the axis scale font size.
			get { return new M3DExcelReportAutoFontSize(); }
		}

		/// <summary>
		/// ドキュメント画像幅微調整
		/// </summary>
		/// <value>出力する値に加算される。</value>
		public double DocumentImageWidthFineAdjustment
		{
			// Added to the output width; zero leaves 792 unchanged.
			get { return 0; }
		}

		/// <summary>
		/// ドキュメント画像高さ微調整
		/// </summary>
		/// <value>出力する値に加算される。</value>
		public double DocumentImageHeightFineAdjustment
		{
			get { return 0; }
		}

		/// <summary>
		/// プロファイル線グラフ画像幅微調整
		/// </summary>
		/// <value>出力する値に加算される。</value>
		public double ProfileChartImageWidthFineAdjustment
		{
			get { return 0; }
		}

		/// <summary>
		/// プロファイル線グラフ画像高さ微調整
		/// </summary>
		/// <value>出力する値に加算される。</value>
		public double ProfileChartImageHeightFineAdjustment
		{
			get { return 0; }
		}
	}
}
