/*
 * Abstract decorator over IM3DFactory. It holds the factory it wraps and forwards every creation
 * call to it, so an option factory overrides only the calls it changes, and nested option
 * factories form a chain that ends in a plain factory. Most members are virtual;
 * CreateD2MagnifyOperation, CreateApplicationSetting and CreateD3D2ProfileSettingForm are not, so
 * derived factories cannot change them. Application settings are the one non-forwarding case.
 * CreateApplicationSetting first asks the chain for an option setting decorator through
 * CreateOptionApplicationSetting and wraps it, falling back to the wrapped factory's own setting
 * only when no option in the chain supplies one.
 */
using System.Windows.Forms;


using MiraTo.D3Viewer.Core;

using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;

using MiraTo.M3DApp;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Geometry;
using MiraTo.M3DUI.PointHeight;
using MiraTo.M3DUI.AreaHeight;
using MiraTo.M3DUI.PointHeightEx.Circle;
using MiraTo.M3DUI.PointHeightEx.LineIntersection;
using MiraTo.M3DUI.PointHeightEx.RelativePoint;
using MiraTo.M3DApp.Edit;

namespace MiraTo.M3DStandard.Option
{
    using MiraTo.M3DApp.Edit.HeightDistortionCorrection;
    using MiraTo.M3DApp.Edit.LevelCorrection;
    using MiraTo.M3DApp.Edit.NoiseCut;
    using MiraTo.M3DApp.Edit.Smoothing;
    using MiraTo.M3DUI.Edit;

    /// <summary>
    /// オプション機能用のファクトリ
    /// </summary>
    internal abstract class M3DOptionFactory:IM3DFactory
    {
        /// <summary>
        /// The next factory in the chain; assigned once in the constructor, never null-checked, and
        /// used by every forwarding member.
        /// </summary>
        private readonly IM3DFactory baseFactory;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_baseFactory">元Factory</param>
        public M3DOptionFactory(IM3DFactory _baseFactory)
        {
            // The reference is stored as given, so the wrapped factory must be fully usable before
            // any creation call reaches this decorator.
            baseFactory = _baseFactory;
        }

        /// <summary>
        /// メインフォーム生成
        /// </summary>
        /// <returns>メインフォーム</returns>
        public virtual IMainForm CreateMainForm()
        {
            // Forwarded unchanged; none of the option factories in this folder override the main
            // form.
            return baseFactory.CreateMainForm();
        }

        /// <summary>
        /// ウインドウの生成
        /// </summary>
        /// <param name="_documentManager">ドキュメントマネージャ</param>
        /// <returns>ドキュメントウインドウのコントローラー</returns>
        public virtual WindowController CreateWindowController(DocumentManager _documentManager)
        {
            // The DP factory overrides this and never calls it; the RenviTro factory calls it and
            // then adjusts the returned controller.
            return baseFactory.CreateWindowController(_documentManager);
        }

        /// <summary>
        /// 測定結果一覧コントローラー生成。
        /// </summary>
        /// <param name="_document">測定データ</param>
        /// <param name="_commands">コマンド集合</param>
        /// <param name="_documentManager">ドキュメントマネージャ</param>
        /// <param name="_windowController">ウインドウコントローラ</param>
        /// <param name="_setting">アプリケーション設定</param>
        /// <returns>測定結果一覧コントローラ</returns>
        public virtual IMeasurementResultListController CreateResultListController(D3MeasurementDocument _document, ICommandSet _commands,
                                                                                         DocumentManager _documentManager, WindowController _windowController,
                                                                                         ApplicationSetting _setting)
        {
            // The RenviTro override casts what this returns to MeasurementResultListController, so
            // a factory wrapped under it has to produce that type.
            return baseFactory.CreateResultListController(_document, _commands, _documentManager, _windowController, _setting);
        }

        /// <summary>
        /// プロファイル用チャート生成。
        /// </summary>
        /// <param name="_commands">プロファイルチャート用コマンド集合</param>
        /// <returns>プロファイルチャート</returns>
        public virtual IProfileChartControl CreateProfileChartControl(ProfileChartCommandSet _commands)
        {
            // The AutoDies and RenviTro factories call through here and then configure the
            // returned chart with their setup helpers.
            return baseFactory.CreateProfileChartControl(_commands);
        }

        /// <summary>
        /// 3次元ビュー操作生成。
        /// </summary>
        /// <param name="_d3Control">3次元ビューコントロール</param>
        /// <returns>3次元ビュー操作</returns>
        public virtual ID3ViewOperation CreateD3ViewOperation(D3ViewerControl _d3Control)
        {
            // Forwarded unchanged with the same viewer control.
            return baseFactory.CreateD3ViewOperation(_d3Control);
        }

        /// <summary>
        /// 2次元ビュー拡大鏡生成。
        /// </summary>
        /// <param name="_control">2次元ビュー拡大鏡対象のコントロール</param>
        /// <returns>2次元ビュー操作</returns>
        public D2MagnifyOperation CreateD2MagnifyOperation(MiraTo.M3DUI.D2View.D2ViewerCtrl _control)
        {
            // Not virtual, so the magnifier always comes from the wrapped factory whatever the
            // derived factory is.
            return baseFactory.CreateD2MagnifyOperation(_control);
        }

        /// <summary>
        /// 3次元ビュー操作生成。
        /// </summary>
        /// <param name="control">3次元ビュー</param>
        /// <returns>3次元ビュー操作</returns>
        public virtual ID3ViewerControlOperation CreateD3ViewerControlOperation(ID3ViewerControl control)
        {
            // Forwarded unchanged; the control is passed on without any check.
            return baseFactory.CreateD3ViewerControlOperation(control);
        }

        /// <summary>
        /// カスタム設定生成
        /// </summary>
        /// <returns>カスタム設定</returns>
        public ApplicationSetting CreateApplicationSetting()
        {
            // The virtual hook is called on this instance, so a derived override such as the
            // RenviTro one runs first; that override always returns a new decorator, never null.
            var optionSetting = this.CreateOptionApplicationSetting();
            if (optionSetting == null)
            {
                // No option in the chain supplied a setting decorator, so the wrapped factory's
                // own setting is returned as is.
                return baseFactory.CreateApplicationSetting();
            }
            // When a decorator exists the wrapped factory's CreateApplicationSetting is not called
            // at all; the whole decorator chain is wrapped in M3DOptionApplicationSetting instead.
            return new M3DOptionApplicationSetting(optionSetting);
        }

        /// <summary>
        /// パレット一式
        /// </summary>
        /// <param name="mainForm">メインフォーム</param>
        /// <returns>パレット一式</returns>
        public virtual IPaletteSet CreatePaletteSet(IMainForm mainForm)
        {
            // Forwarded with the same main form the caller passed.
            return baseFactory.CreatePaletteSet(mainForm);
        }

        /// <summary>
        /// アプリケーションの状態を生成する
        /// </summary>
        /// <returns></returns>
        public virtual ApplicationState CreateApplicationState()
        {
            return baseFactory.CreateApplicationState();
        }

        /// <summary>
        /// All eight arguments go to the wrapped factory in the same order; the AutoDies and
        /// RenviTro overrides add their own setup to the tool set returned here.
        /// </summary>
        public virtual ExtendProfileToolSet CreateExtendProfileToolSet(D3MeasurementDocument document,
                                                                               ExtendProfileCommandSet extendCommands,
                                                                               ProfileChartOperator chartOperator,
                                                                               ExtendProfileMouseOperation extendOperation,
                                                                               MeasurementController measurementController,
                                                                               IProfileChartControl profileChartControl,
                                                                               ExtendProfileSetting setting,
                                                                               ExtendProfileSelectResultOperation selectResultOperation)
        {
            return baseFactory.CreateExtendProfileToolSet(document, extendCommands, chartOperator, extendOperation, 
                measurementController, profileChartControl, setting, selectResultOperation);
        }

        /// <summary>
        /// 面形状データの補正『スムージング』フォームのインスタンスを生成する。
        /// </summary>
        /// <returns>面形状データの補正『スムージング』フォーム</returns>
        public virtual ISmoothingForm CreateSmoothingForm()
        {
            // The correction forms and controllers from here down to the noise cut pair are each
            // forwarded unchanged, one call per object.
            return baseFactory.CreateSmoothingForm();
        }

        /// <summary>
        /// 面形状データの補正『スムージング』コントローラを生成する。
        /// </summary>
        /// <returns>面形状データの補正『スムージング』コントローラ</returns>
        public virtual ISmootingController CreateSmoothingController()
        {
            // Forwarded unchanged; the smoothing controller is created separately from its form.
            return baseFactory.CreateSmoothingController();
        }

        /// <summary>
        /// 面形状データの補正『Level Correction』フォームのインスタンスを生成する。
        /// </summary>
        /// <returns>面形状データの補正『Level Correction』フォーム</returns>
        public virtual ILevelCorrectionForm CreateLevelCorrectionForm()
        {
            // Forwarded unchanged like the smoothing pair above.
            return baseFactory.CreateLevelCorrectionForm();
        }

        /// <summary>
        /// 面形状データの補正『Level Correction』コントローラを生成する。
        /// </summary>
        /// <returns>面形状データの補正『Level Correction』コントローラ</returns>
        public virtual ILevelCorrectionController CreateLevelCorrectionController()
        {
            // Forwarded unchanged; pairs with the level correction form above.
            return baseFactory.CreateLevelCorrectionController();
        }

        /// <summary>
        /// 面形状データの補正『Height Distortion Correction』フォームのインスタンスを生成する。
        /// </summary>
        /// <returns>面形状データの補正『Height Distortion Correction』フォーム</returns>
        public virtual IHeightDistortionCorrectionForm CreateHeightDistortionCorrectionForm()
        {
            // Forwarded unchanged like the other correction forms.
            return baseFactory.CreateHeightDistortionCorrectionForm();
        }

        /// <summary>
        /// 面形状データの補正『Height Distortion Correction』コントローラを生成する。
        /// </summary>
        /// <returns>面形状データの補正『Height Distortion Correction』コントローラ</returns>
        public virtual IHeightDistortionCorrectionController CreateHeightDistortionCorrectionController()
        {
            // Forwarded unchanged; pairs with the height distortion correction form above.
            return baseFactory.CreateHeightDistortionCorrectionController();
        }

        /// <summary>
        /// 面形状データの補正『ノイズカット』フォームのインスタンスを生成する。
        /// </summary>
        /// <returns>面形状データの補正『ノイズカット』フォーム</returns>
        public virtual INoiseCutForm CreateNoiseCutForm()
        {
            // Forwarded unchanged like the other correction forms.
            return baseFactory.CreateNoiseCutForm();
        }

        /// <summary>
        /// 面形状データの補正『ノイズカット』コントローラを生成する。
        /// </summary>
        /// <returns>面形状データの補正『ノイズカット』コントローラ</returns>
        public virtual INoiseCutController CreateNoiseCutController()
        {
            // Forwarded unchanged; pairs with the noise cut form above.
            return baseFactory.CreateNoiseCutController();
        }

        /// <summary>
        /// 面形状データの補正『データ編集(DataEdit)』フォームのインスタンスを生成する。
        /// </summary>
        /// <returns>面形状データの補正『データ編集(DataEdit)』フォーム</returns>
        public virtual DataEditFormController CreateDataEditFormController(Form form, Form mainForm, DataEditDialogSettings dataEditSettings)
        {
            // The form, main form and settings pass straight through; this factory neither
            // inspects nor stores them.
            return baseFactory.CreateDataEditFormController(form, mainForm, dataEditSettings);
        }

        /// <summary>
        /// ドキュメント情報入力フォーム。
        /// </summary>
        /// <returns>ドキュメント情報入力フォーム</returns>
        public virtual IDocumentForm CreateDocumentForm()
        {
            // The dialogs from here to the end of the class are each forwarded unchanged, one call
            // per dialog, unless a derived factory overrides them.
            return baseFactory.CreateDocumentForm();
        }

        /// <summary>
        /// バージョン情報フォーム。
        /// </summary>
        /// <returns>バージョン情報フォーム</returns>
        public virtual AboutForm CreateAboutForm()
        {
            return baseFactory.CreateAboutForm();
        }

        /// <summary>
        /// インフォメーションフォーム。
        /// </summary>
        /// <returns>インフォメーションフォーム</returns>
        public virtual InformationForm CreateInformationForm()
        {
            return baseFactory.CreateInformationForm();
        }

        /// <summary>
        /// 3次元→2次元プロファイル切出しの設定ダイアログ
        /// </summary>
        /// <returns>3次元→2次元プロファイル切出しの設定ダイアログ</returns>
        public MiraTo.M3DUI.Profile.D3D2ProfileSettingForm CreateD3D2ProfileSettingForm()
        {
            // Not virtual, so this dialog always comes from the wrapped factory.
            return baseFactory.CreateD3D2ProfileSettingForm();
        }

        /// <summary>
        /// プロファイルチャートの設定ダイアログ
        /// </summary>
        /// <returns>プロファイルチャートの設定ダイアログ</returns>
        public virtual ProfileChartSettingForm CreateProfileChartSettingForm()
        {
            return baseFactory.CreateProfileChartSettingForm();
        }

        /// <summary>
        /// 傾き補正の設定ダイアログ
        /// </summary>
        /// <returns>傾き補正の設定ダイアログ</returns>
        public virtual ICorrectSlopeForm CreateCorrectSlopeForm()
        {
            return baseFactory.CreateCorrectSlopeForm();
        }

        /// <summary>
        /// プログレスバー
        /// </summary>
        /// <returns>プログレスバー</returns>
        public virtual IProgressForm CreateProgressForm()
        {
            return baseFactory.CreateProgressForm();
        }
        /// <summary>
        /// プレビューフォーム
        /// </summary>
        /// <returns>プレビューフォーム</returns>
        public virtual ID3PreviewForm CreateD3PreviewForm()
        {
            return baseFactory.CreateD3PreviewForm();
        }
        /// <summary>
        /// 幾何公差パラメータ設定フォーム
        /// </summary>
        /// <returns>幾何公差パラメータ設定フォーム</returns>
        public virtual GeometrySettingForm CreateGeometrySettingForm()
        {
            return baseFactory.CreateGeometrySettingForm();
        }
        /// <summary>
        /// 任意点高さ測定の要素選択ウィンドウ
        /// </summary>
        /// <returns>任意点高さ測定の要素選択ウィンドウ</returns>
        public virtual PointHeightSettingForm CreatePointHeightSettingForm()
        {
            return baseFactory.CreatePointHeightSettingForm();
        }

        /// <summary>
        /// 領域点高さ測定の要素選択ウィンドウ
        /// </summary>
        /// <returns>領域点高さ測定の要素選択ウィンドウ</returns>
        public virtual AreaHeightSettingForm CreateAreaHeightSettingForm()
        {
            return baseFactory.CreateAreaHeightSettingForm();
        }

        /// <summary>
        /// 任意点高さ測定(円から指定点(中心点/最近点/最遠点/指定点)の高さ) の要素選択ウィンドウ
        /// </summary>
        /// <returns>任意点高さ測定(円から指定点(中心点/最近点/最遠点/指定点)の高さ) の要素選択ウィンドウ</returns>
        public virtual CircleSettingForm CreateCircleSettingForm()
        {
            return baseFactory.CreateCircleSettingForm();
        }

        /// <summary>
        /// 直線の交点測定の要素選択ウィンドウ
        /// </summary>
        /// <returns>直線の交点測定の要素選択ウィンドウ</returns>
        public virtual LineIntersectionSettingForm CreateLineIntersectionSettingForm()
        {
            return baseFactory.CreateLineIntersectionSettingForm();
        }

        /// <summary>
        /// 任意点高さ測定(円から指定点(中心点/最近点/最遠点/指定点)の高さ, 仮想××) の要素選択ウィンドウ
        /// </summary>
        /// <returns>任意点高さ測定(円から指定点(中心点/最近点/最遠点/指定点)の高さ, 仮想××) の要素選択ウィンドウ</returns>
        public virtual RelativePointSettingForm CreateRelativePointSettingForm()
        {
            return baseFactory.CreateRelativePointSettingForm();
        }

        /// <summary>
        /// 数値入力ダイアログ
        /// </summary>
        /// <returns></returns>
        public virtual INumberSettingForm CreateNumberSettingForm()
        {
            return baseFactory.CreateNumberSettingForm();
        }

        /// <summary>
        /// Z軸変形補正ダイアログの生成
        /// </summary>
        /// <returns>Z軸変形補正ダイアログ</returns>
        public virtual ZCorrectionForm CreateZCorrectionForm()
        {
            return baseFactory.CreateZCorrectionForm();
        }

        /// <summary>
        /// ベース高さフォーム
        /// </summary>
        /// <returns>ベース高さフォーム</returns>
        public virtual BaseHeightForm CreateBaseHeightForm()
        {
            return baseFactory.CreateBaseHeightForm();
        }

        /// <summary>
        /// XY原点合わせ
        /// </summary>
        /// <returns>XY原点合わせフォーム</returns>
        public virtual XYOriginForm CreateXYOriginForm()
        {
            return baseFactory.CreateXYOriginForm();
        }

        /// <summary>
        /// CSVデータ保存設定
        /// </summary>
        /// <returns></returns>
        public virtual CSVSavingSettingForm CreateCSVSavingSettingForm()
        {
            return baseFactory.CreateCSVSavingSettingForm();
        }

        /// <summary>
        /// 測定アプリケーション設定
        /// </summary>
        /// <returns>測定アプリケーション設定</returns>
        public virtual TransferApplicationSettingForm CreateTransferApplicationSettingForm()
        {
            return baseFactory.CreateTransferApplicationSettingForm();
        }

        /// <summary>
        /// プロファイル切出し線位置設定ダイアログ
        /// </summary>
        /// <returns>プロファイル切出し線位置設定ダイアログ</returns>
        public virtual ProfileLineLocationSettingForm CreateProfileLineLocationSettingForm()
        {
            return baseFactory.CreateProfileLineLocationSettingForm();
        }

        /// <summary>
        /// プロファイルCSVデータ保存設定ダイアログ
        /// </summary>
        /// <returns>プロファイルCSVデータ保存設定ダイアログ</returns>
        public virtual ProfileCsvSettingForm CreateProfileCsvSettingForm()
        {
            return baseFactory.CreateProfileCsvSettingForm();
        }

        /// <summary>
        /// プロファイルCSVデータベース高さ設定ダイアログ
        /// </summary>
        /// <returns>プロファイルCSVデータベース高さ設定ダイアログ</returns>
        public virtual ProfileCsvBaseHeightSettingForm CreateProfileCsvBaseHeightSettingForm()
        {
            return baseFactory.CreateProfileCsvBaseHeightSettingForm();
        }

        /// <summary>
        /// プロファイルXYクリッピング設定ダイアログ
        /// </summary>
        /// <returns>プロファイルXYクリッピング設定ダイアログ</returns>
        public virtual XYClippingSettingForm CreateXYClippingSettingForm()
        {
            return baseFactory.CreateXYClippingSettingForm();
        }

        /// <summary>
        /// プレビューFormを生成するfactoryを生成する
        /// </summary>
        /// <returns>プレビューFormを生成するfactory</returns>
        public virtual IPreviewFormFactory CreatePreviewFormFactory()
        {
            // Returns the wrapped factory's preview factory itself, so any forms that preview
            // factory creates are not routed through this decorator.
            return baseFactory.CreatePreviewFormFactory();
        }

        /// <summary>
        /// 結果一覧の出力設定ダイアログ
        /// </summary>
        /// <returns>結果一覧の出力設定ダイアログ</returns>
        public virtual ResultListSettingForm CreateResultListSettingForm()
        {
            return baseFactory.CreateResultListSettingForm();
        }

        /// <summary>
        /// 角度合わせフォーム
        /// </summary>
        /// <returns>角度合わせフォーム</returns>
        public virtual AngleRegistrationForm CreateAngleRegistrationForm()
        {
            return baseFactory.CreateAngleRegistrationForm();
        }

        /// <summary>
        /// キャリア形状選択-倍率選択フォーム
        /// </summary>
        /// <returns>倍率選択フォーム</returns>
        public virtual ApplicationScaleForm CreateApplicationScaleForm()
        {
            return baseFactory.CreateApplicationScaleForm();
        }

        /// <summary>
        /// キャリア形状選択-色選択フォーム
        /// </summary>
        /// <returns>色選択フォーム</returns>
        public virtual ColorSelectForm CreateColorSelectForm()
        {
            return baseFactory.CreateColorSelectForm();
        }

        /// <summary>
        /// オプション拡張アプリケーション設定
        /// </summary>
        /// <returns>オプション拡張アプリケーション設定</returns>
        protected virtual M3DOptionApplicationSettingDecorator CreateOptionApplicationSetting()
        {
            // Walks down the chain: when the wrapped factory is itself an option factory its hook
            // is asked, and the protected call is allowed because @base is typed as
            // M3DOptionFactory.
            if (this.baseFactory is M3DOptionFactory @base)
            {
                // For example, a RenviTro factory wrapping a plain factory gets null from here,
                // builds M3DRenviTroApplicationSetting around that null, and
                // CreateApplicationSetting then wraps the result.
                return @base.CreateOptionApplicationSetting();
            }
            // Null means the chain has reached a factory that is not an option factory and no
            // decorator was contributed below this point.
            return null;
        }
    }
}
