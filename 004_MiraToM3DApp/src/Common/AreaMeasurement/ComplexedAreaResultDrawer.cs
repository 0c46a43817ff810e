using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Common.AreaMeasurement
{
	/// <summary>
	/// Passes the area results and drawing settings to the 3D and the 2D drawer together. Only the
	/// views the document form mode shows are given them.
	/// </summary>
	class ComplexedAreaResultDrawer : IAreaResultDrawer
	{
		private IAreaResult selected;
		private IAreaResult[] results;

		public ComplexedAreaResultDrawer(D3AreaResultDrawer d3Drawer, D2AreaResultDrawer d2Drawer)
		{
			D3Drawer = d3Drawer;
			D2Drawer = d2Drawer;
		}

		public D3AreaResultDrawer D3Drawer { get; private set; }
		public D2AreaResultDrawer D2Drawer { get; private set; }

		/// <summary>
		/// Mode of the document form; it tells which of the two drawers are in use.
		/// </summary>
		public D3DocumentFormMode DocumentFormMode { get; set; }

		public bool ResultsDrawingEnable
		{
			set
			{
				if (IsD3Used) D3Drawer.ResultsDrawingEnable = value;
				if (IsD2Used) D2Drawer.ResultsDrawingEnable = value;
			}
		}

		public AreaDrawingSetting SelectedDrawing
		{
			set
			{
				D3Drawer.SelectedDrawing = value;
				D2Drawer.SelectedDrawing = value;
			}
		}

		public AreaDrawingSetting ResultDrawing
		{
			set
			{
				D3Drawer.ResultDrawing = value;
				D2Drawer.ResultDrawing = value;
			}
		}

		public IAreaResult Selected
		{
			get { return selected; }
			set
			{
				selected = value;
				if (IsD3Used) D3Drawer.Selected = value;
				if (IsD2Used) D2Drawer.Selected = value;
			}
		}

		public IAreaResult[] Results
		{
			get { return results; }
			set
			{
				results = value;
				if (IsD3Used) D3Drawer.Results = value;
				if (IsD2Used) D2Drawer.Results = value;
			}
		}

		private bool IsD3Used
		{
			get { return D3DocumentFormModeExtend.IsShowD3(DocumentFormMode); }
		}

		private bool IsD2Used
		{
			get { return D3DocumentFormModeExtend.IsShowD2(DocumentFormMode); }
		}
	}
}
