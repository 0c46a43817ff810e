using System;
using Logging;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Common.ExcelReport
{
	/// <summary>
	/// Runs one report export: makes the item from the views, hands it to the exporter and
	/// releases it. A failure is logged and reported as false; the caller shows the message.
	/// </summary>
	internal class ExportExcelReportInvoker
	{
		private readonly IDocumentForm documentForm;

		public ExportExcelReportInvoker(IDocumentForm documentForm)
		{
			this.documentForm = documentForm;
		}

		public bool Invoke(IExcelReportItemMaker maker, IExcelReportExporter exporter)
		{
			try
			{
				using (new WaitCursor())
				using (IExcelReportItem item = maker.Make())
				{
					exporter.Export(item);
				}
				return true;
			}
			catch (Exception e)
			{
				TraceLog.WriteExceptionInfo(e);
				return false;
			}
			finally
			{
				// The item maker draws the views at the report size; they are drawn again at
				// their own size.
				documentForm.Render();
			}
		}
	}
}
