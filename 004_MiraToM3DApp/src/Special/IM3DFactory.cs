/*
 * Abstract factory for the application's main window, controllers, view operations, palette set,
 * state and settings objects, and every dialog. Most members take no arguments and return a fresh
 * form or controller. Some wire a product to objects the caller already holds, so those objects
 * must exist first. For example, the palette set needs the main form, and the result list
 * controller needs the document, command set, document manager, window controller and application
 * setting.
 */
using System;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Edit;
using MiraTo.M3DApp.Edit.Smoothing;
using MiraTo.M3DApp.Edit.LevelCorrection;
using MiraTo.M3DApp.Edit.HeightDistortionCorrection;
using MiraTo.M3DApp.Edit.NoiseCut;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.D3View.OperationDevice;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Profile.Extend;
using System.Windows.Forms;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Common.ControlOperation;

namespace MiraTo.M3DApp.Special
{
	/// <summary>
	/// Creates the main window, the controllers, dialogs and operations of the 3D measurement
	/// application. M3DFactoryBase is the default; an edition or option factory replaces single
	/// products and hands the rest on.
	/// </summary>
	public interface IM3DFactory
	{
		M3DUI.IMainForm CreateMainForm();
		/// <summary>
		/// Takes the document manager, so the window controller is built after it.
		/// </summary>
		WindowController CreateWindowController(DocumentManager _documentManager);
		/// <summary>
		/// Every dependency is passed in, so the document, command set, document manager, window
		/// controller and setting must all be created before this call.
		/// </summary>
		IMeasurementResultListController CreateResultListController(D3MeasurementDocument _document, M3DUI.ICommandSet _commands, DocumentManager _documentManager, WindowController _windowController, ApplicationSetting _setting);
		/// <summary>
		/// The chart control is built around a command set the caller creates beforehand.
		/// </summary>
		M3DUI.Profile.IProfileChartControl CreateProfileChartControl(M3DUI.Profile.ProfileChartCommandSet _commands);
		/// <summary>
		/// Both viewer operations wrap an existing viewer control: one takes the concrete control,
		/// the other the interface.
		/// </summary>
		ID3ViewOperation CreateD3ViewOperation(D3ViewerControl _d3Control);
		ID3ViewerControlOperation CreateD3ViewerControlOperation(ID3ViewerControl control);
		D2MagnifyOperation CreateD2MagnifyOperation(M3DUI.D2View.D2ViewerCtrl _control);
		/// <summary>
		/// Needs an existing main form, so CreateMainForm has to run first.
		/// </summary>
		M3DUI.IPaletteSet CreatePaletteSet(M3DUI.IMainForm mainForm);
		ApplicationState CreateApplicationState();
		ApplicationSetting CreateApplicationSetting();
		/// <summary>
		/// Assembles the extended-profile tools from objects that already exist, including the
		/// chart operator, mouse and result-selection operations, measurement controller, chart
		/// control and setting.
		/// </summary>
		ExtendProfileToolSet CreateExtendProfileToolSet(D3MeasurementDocument document, M3DUI.Profile.Extend.ExtendProfileCommandSet extendCommands, ProfileChartOperator chartOperator, ExtendProfileMouseOperation extendOperation, MeasurementController measurementController, M3DUI.Profile.IProfileChartControl profileChartControl, ExtendProfileSetting setting, ExtendProfileSelectResultOperation selectResultOperation);
		M3DUI.Edit.ISmoothingForm CreateSmoothingForm();
		ISmootingController CreateSmoothingController();
		M3DUI.Edit.ILevelCorrectionForm CreateLevelCorrectionForm();
		ILevelCorrectionController CreateLevelCorrectionController();
		M3DUI.Edit.IHeightDistortionCorrectionForm CreateHeightDistortionCorrectionForm();
		IHeightDistortionCorrectionController CreateHeightDistortionCorrectionController();
		M3DUI.Edit.INoiseCutForm CreateNoiseCutForm();
		INoiseCutController CreateNoiseCutController();
		/// <summary>
		/// Receives the edit dialog and the main form as plain WinForms forms, plus the dialog
		/// settings to apply.
		/// </summary>
		DataEditFormController CreateDataEditFormController(Form form, Form mainForm, DataEditDialogSettings dataEditSettings);
		M3DUI.IDocumentForm CreateDocumentForm();
		M3DUI.AboutForm CreateAboutForm();
		M3DUI.InformationForm CreateInformationForm();
		M3DUI.Profile.D3D2ProfileSettingForm CreateD3D2ProfileSettingForm();
		M3DUI.Profile.ProfileChartSettingForm CreateProfileChartSettingForm();
		M3DUI.Profile.ICorrectSlopeForm CreateCorrectSlopeForm();
		M3DUI.IProgressForm CreateProgressForm();
		M3DUI.ID3PreviewForm CreateD3PreviewForm();
		M3DUI.Geometry.GeometrySettingForm CreateGeometrySettingForm();
		M3DUI.PointHeight.PointHeightSettingForm CreatePointHeightSettingForm();
		M3DUI.AreaHeight.AreaHeightSettingForm CreateAreaHeightSettingForm();
		M3DUI.PointHeightEx.Circle.CircleSettingForm CreateCircleSettingForm();
		M3DUI.PointHeightEx.LineIntersection.LineIntersectionSettingForm CreateLineIntersectionSettingForm();
		M3DUI.PointHeightEx.RelativePoint.RelativePointSettingForm CreateRelativePointSettingForm();
		M3DUI.INumberSettingForm CreateNumberSettingForm();
		M3DUI.ZCorrectionForm CreateZCorrectionForm();
		M3DUI.Edit.BaseHeightForm CreateBaseHeightForm();
		M3DUI.Edit.XYOriginForm CreateXYOriginForm();
		M3DUI.CSVSavingSettingForm CreateCSVSavingSettingForm();
		M3DUI.TransferApplicationSettingForm CreateTransferApplicationSettingForm();
		M3DUI.Profile.ProfileLineLocationSettingForm CreateProfileLineLocationSettingForm();
		M3DUI.Profile.ProfileCsvSettingForm CreateProfileCsvSettingForm();
		M3DUI.Profile.ProfileCsvBaseHeightSettingForm CreateProfileCsvBaseHeightSettingForm();
		M3DUI.Profile.XYClippingSettingForm CreateXYClippingSettingForm();
		/// <summary>
		/// Returns another factory, for preview forms, rather than a form.
		/// </summary>
		IPreviewFormFactory CreatePreviewFormFactory();
		M3DUI.ResultListSettingForm CreateResultListSettingForm();
		M3DUI.D3View.AngleRegistrationForm CreateAngleRegistrationForm();
		M3DUI.ApplicationScaleForm CreateApplicationScaleForm();
		M3DUI.ColorSelectForm CreateColorSelectForm();
	}
}
