using System;

namespace MiraTo.M3DApp.Common.ExcelReport
{
	/// <summary>
	/// Excelレポートに出力する項目。項目が持つ画像などは Dispose で解放する。
	/// </summary>
	internal interface IExcelReportItem : IDisposable
	{
	}
}
