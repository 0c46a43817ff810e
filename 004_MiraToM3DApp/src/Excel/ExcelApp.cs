using System;
using System.Diagnostics;
using System.IO;
using OfficeOpenXml;

namespace MiraTo.M3DApp.Excel
{
	/// <summary>
	/// One spreadsheet workbook with one sheet, written as an .xlsx file. Show saves it to a
	/// temporary file and opens it with the program the system gives .xlsx files.
	/// </summary>
	internal class ExcelApp : IDisposable
	{
		private ExcelPackage package;

		public ExcelApp()
		{
			package = new ExcelPackage();
			ActiveSheet = new Worksheet(package.Workbook.Worksheets.Add("Sheet1"));
		}

		/// <summary>
		/// The sheet the report is written to.
		/// </summary>
		public Worksheet ActiveSheet { get; private set; }

		/// <summary>
		/// The file the workbook was last saved to, or null before the first save.
		/// </summary>
		public string FileName { get; private set; }

		public void SaveAs(string fileName)
		{
			package.SaveAs(new FileInfo(fileName));
			FileName = fileName;
		}

		/// <summary>
		/// Saves the workbook under the temporary folder and opens it. Returns the main window of
		/// the program that shows it, or IntPtr.Zero when it has none (yet).
		/// </summary>
		public IntPtr Show()
		{
			string fileName = Path.Combine(Path.GetTempPath(), "Report_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".xlsx");
			SaveAs(fileName);
			using (Process process = Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true }))
			{
				return process == null ? IntPtr.Zero : process.MainWindowHandle;
			}
		}

		public void Dispose()
		{
			if (package != null)
			{
				package.Dispose();
				package = null;
			}
		}
	}
}
