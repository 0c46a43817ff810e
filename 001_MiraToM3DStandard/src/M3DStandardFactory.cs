/*
 * Supplies the objects the standard 3D measurement application builds through the M3DFactoryBase
 * hooks: the main form, the window controller, the document form, the result list, the profile
 * chart, the palettes and the settings dialogs. Three of these are built here: the main form, the
 * window controller and the document form. Every other override returns whatever the base class
 * creates. The main form gets the split-view flag and a palette position read from M3DSettingsIni.
 * M3DSettingsIni is initialized in Program's static constructor, so that setup must have run
 * before CreateMainForm is called.
 */
using MiraTo;
using MiraTo.D3Viewer.Core;

using MiraTo.M3DApp;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Special;

using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.PointHeight;
using MiraTo.M3DUI.Geometry;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// 3次元測定標準部分を作成するクラス
	/// </summary>
	internal sealed class M3DStandardFactory : M3DFactoryBase
	{
		/// <summary>
		/// 画面を2分割表示するか
		/// </summary>
		private const bool DocumentFormDoubleView = true;


		/// <summary>
		/// メインフォームを生成します。
		/// </summary>
		/// <returns>メインフォーム</returns>
		public override IMainForm CreateMainForm()
		{
			// Here DocumentFormDoubleView resolves to the bool constant of this class, because the
			// argument is an expression; in CreateDocumentForm the same name after new resolves to
			// the view type.
			return new MainForm(DocumentFormDoubleView)
			{
				PalettePosition = M3DSettingsIni.PalettePosition
			};
		}


		public override WindowController CreateWindowController(DocumentManager _documentManager)
		{
			// Builds the controller directly over the given document manager instead of taking the
			// base class's version.
			return new WindowController(_documentManager);
		}

		/// <summary>
		/// 測定結果リスト制御を生成します。
		/// </summary>
		public override IMeasurementResultListController CreateResultListController(D3MeasurementDocument _document, ICommandSet _commands, DocumentManager _documentManager, WindowController _windowController, ApplicationSetting _setting)
		{
			return base.CreateResultListController(_document, _commands, _documentManager, _windowController, _setting);
		}


		/// <summary>
		/// プロファイル表示用のチャートコントロールを生成します。
		/// </summary>
		public override IProfileChartControl CreateProfileChartControl(ProfileChartCommandSet _commands)
		{
			return base.CreateProfileChartControl(_commands);
		}


		public override ID3ViewOperation CreateD3ViewOperation(D3ViewerControl _d3Control)
		{
			return base.CreateD3ViewOperation(_d3Control);
		}

		public override ID3ViewerControlOperation CreateD3ViewerControlOperation(ID3ViewerControl control)
		{
			return base.CreateD3ViewerControlOperation(control);
		}

		/// <summary>
		/// アプリケーションの設定情報を生成します。
		/// </summary>
		public override ApplicationSetting CreateApplicationSetting()
		{
			return base.CreateApplicationSetting();
		}

		/// <summary>
		/// 3次元測定の各設定等を保持するオブジェクトを
		/// 生成します。
		/// </summary>
		public override IPaletteSet CreatePaletteSet(IMainForm mainForm)
		{
			return base.CreatePaletteSet(mainForm);
		}


		public override ApplicationState CreateApplicationState()
		{
			return base.CreateApplicationState();
		}

		public override ExtendProfileToolSet CreateExtendProfileToolSet(D3MeasurementDocument document,
			ExtendProfileCommandSet extendCommands,
			ProfileChartOperator chartOperator,
			ExtendProfileMouseOperation extendOperation,
			MeasurementController measurementController,
			IProfileChartControl profileChartControl,
			ExtendProfileSetting setting,
			ExtendProfileSelectResultOperation selectResultOperation
		)
		{
			return base.CreateExtendProfileToolSet(document, extendCommands, chartOperator, extendOperation, measurementController, profileChartControl, setting, selectResultOperation);
		}


		public override IDocumentForm CreateDocumentForm()
		{
			// Builds the two-pane document view type; new only accepts a type, so this does not
			// refer to the bool constant of the same name.
			IDocumentFormView documentFormView = new DocumentFormDoubleView();

			// Turns on clipping in the 2D viewer and shows the clip area before the view is
			// wrapped, so the document form starts with both settings active.
			documentFormView.D2ViewerControl.Clipping = true;
			documentFormView.D2ViewerControl.DisplayClipArea = true;

			return new DocumentForm(documentFormView);
		}


		public override D3D2ProfileSettingForm CreateD3D2ProfileSettingForm()
		{
			return base.CreateD3D2ProfileSettingForm();
		}


		public override ProfileChartSettingForm CreateProfileChartSettingForm()
		{
			return base.CreateProfileChartSettingForm();
		}


		public override ICorrectSlopeForm CreateCorrectSlopeForm()
		{
			return base.CreateCorrectSlopeForm();
		}


		public override ID3PreviewForm CreateD3PreviewForm()
		{
			return base.CreateD3PreviewForm();
		}


		public override GeometrySettingForm CreateGeometrySettingForm()
		{
			return base.CreateGeometrySettingForm();
		}


		public override PointHeightSettingForm CreatePointHeightSettingForm()
		{
			return base.CreatePointHeightSettingForm();
		}


		public override INumberSettingForm CreateNumberSettingForm()
		{
			return base.CreateNumberSettingForm();
		}


		public override BaseHeightForm CreateBaseHeightForm()
		{
			return base.CreateBaseHeightForm();
		}


		public override XYOriginForm CreateXYOriginForm()
		{
			return base.CreateXYOriginForm();
		}


		public override ProfileLineLocationSettingForm CreateProfileLineLocationSettingForm()
		{
			return base.CreateProfileLineLocationSettingForm();
		}


		public override ProfileCsvSettingForm CreateProfileCsvSettingForm()
		{
			return base.CreateProfileCsvSettingForm();
		}


		public override ProfileCsvBaseHeightSettingForm CreateProfileCsvBaseHeightSettingForm()
		{
			return base.CreateProfileCsvBaseHeightSettingForm();
		}


		public override XYClippingSettingForm CreateXYClippingSettingForm()
		{
			return base.CreateXYClippingSettingForm();
		}
	}
}
