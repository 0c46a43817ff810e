/*
 * Holds the 2D view display state for linkage: the display method, auto-fit, zoom and display
 * position. The first constructor reads this state from an XmlSerializeElement; SetXmlElement
 * writes it back under the same element and attribute names, so what is written can be read again.
 * The parameterless constructor gives the default state: FitSize, auto-fit on, zoom 1 and the
 * origin as position.
 */
using System.Drawing;

using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.DocumentCondition;

namespace MiraTo.M3DStandard.WinROOFCommand
{
	/// <summary>
	/// 2次元画面表示状態
	/// </summary>
	class WinROOFCommandD2Parameter : ID2ViewCondition
	{


		/// <summary>
		/// 表示方式の要素名
		/// </summary>
		private const string DisplayMethodElement = "BrowseMode";

		/// <summary>
		/// 自動フィットの要素名
		/// </summary>
		private const string AutoFitElement = "AutoFit";

		/// <summary>
		/// Zoomの要素名
		/// </summary>
		private const string ZoomElement = "Zoom";

		/// <summary>
		/// 表示位置の要素名
		/// </summary>
		private const string DisplayPositionElement = "DispPos";

		/// <summary>
		/// X座標の属性名
		/// </summary>
		private const string DisplayPositionXAttribute = "x";

		/// <summary>
		/// Y座標の属性名
		/// </summary>
		private const string DisplayPositionYAttribute = "y";


		/// <summary>
		/// 表示方式
		/// </summary>
		private DisplayMethods displayMethod;

		/// <summary>
		/// 自動フィットが有効か
		/// </summary>
		private bool autoFit;

		/// <summary>
		/// Zoom値
		/// </summary>
		private double zoom;

		/// <summary>
		/// 表示位置
		/// </summary>
		private Point displayPosition;



		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parentElement">親要素</param>
		public WinROOFCommandD2Parameter(XmlSerializeElement parentElement)
		{
			//表示方式
			int displayMethodValue = parentElement.GetInt32(DisplayMethodElement);
			// Only the stored values 0 and 1 are accepted; any other value throws a plain
			// Exception and stops construction.
			switch (displayMethodValue)
			{
				case 0:
					displayMethod = DisplayMethods.FitSize;
					break;
				case 1:
					displayMethod = DisplayMethods.ActualSize;
					break;
				default:
					throw new System.Exception();
			}

			//自動フィット
			autoFit = parentElement.GetInt32(AutoFitElement) == 1;

			//Zoom
			zoom = parentElement.GetDouble(ZoomElement);

			//表示位置
			XmlSerializeElement displayPositionElement = parentElement.GetFirstChild(DisplayPositionElement);
			// The position is read from the x and y attributes of the first DispPos child, not
			// from element values.
			int x = displayPositionElement.GetInt32Attribute(DisplayPositionXAttribute);
			int y = displayPositionElement.GetInt32Attribute(DisplayPositionYAttribute);
			displayPosition = new Point(x, y);
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public WinROOFCommandD2Parameter()
		{
			displayMethod = DisplayMethods.FitSize;
			autoFit = true;
			zoom = 1.0;
			displayPosition = new Point(0, 0);
		}



		/// <summary>
		/// 要素を設定します。
		/// </summary>
		/// <param name="parentElement">親要素</param>
		public void SetXmlElement(XmlSerializeElement parentElement)
		{
			//表示方式
			switch (displayMethod)
			{
				// Any method other than ActualSize is written as 0, so it reads back as FitSize.
				default:
					parentElement.AddValue(DisplayMethodElement, 0);
					break;
				case DisplayMethods.ActualSize:
					parentElement.AddValue(DisplayMethodElement, 1);
					break;
			}

			//自動フィット
			parentElement.AddValue(AutoFitElement, autoFit ? 1 : 0);

			//Zoom値
			parentElement.AddValue(ZoomElement, zoom);

			//表示位置
			XmlSerializeElement displayPositionElement = parentElement.CreateChild(DisplayPositionElement);
			// The coordinates are written as attributes, matching how the reading constructor
			// takes them.
			displayPositionElement.SetAttribute(DisplayPositionXAttribute, displayPosition.X);
			displayPositionElement.SetAttribute(DisplayPositionYAttribute, displayPosition.Y);
		}



		public DisplayMethods DisplayMethod
		{
			get
			{
				return displayMethod;
			}
			set
			{
				displayMethod = value;
			}
		}


		public bool AutoFit
		{
			get
			{
				return autoFit;
			}
			set
			{
				autoFit = value;
			}
		}


		public double Zoom
		{
			get
			{
				return zoom;
			}
			set
			{
				zoom = value;
			}
		}


		public Point DisplayPosition
		{
			get
			{
				return displayPosition;
			}
			set
			{
				displayPosition = value;
			}
		}
	}
}
