/*
 * Wraps a D3ViewerData and keeps the state needed to measure on it: the XY and Z calibrations, the
 * Z axis display range tied to Z clipping, the image coordinate origin, linked 2D and 3D display
 * methods, and backups of height, texture, brightness and mask data for undoing an edit. Load or
 * FromData constructs the document, and Initialize then configures the viewer data from
 * configuration and settings, builds the calibrations, sets the XY coordinate and default
 * clipping, and subscribes to model changes last. Every calibration change goes through
 * ChangeCalibration, which updates each measurement result, re-expresses the Z range and raises
 * CalibrationChanged. An edit is meant to follow BeginEditHeightData, AllockBackupHeightData and
 * BackupHeightData, and to end with EndEditHeightData or RestoreHeightData. Dispose detaches from
 * the shared settings and disposes the viewer data, the backups and the Dpr data.
 */
using System;
using System.IO;
using System.Drawing;

using MiraTo;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;

using MiraTo.D3Viewer;
using MiraTo.D3Viewer.Core;

using MiraTo.M3DUI;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Resources;

using MiraTo.M3DApp;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DApp.Special;

namespace MiraTo.M3DApp
{
    /// <summary>
    /// 測定機能を利用して 3D データの解析を行うドキュメントです。
    /// </summary>
    public class D3MeasurementDocument : IDisposable, IHeightDataDocument
    {
        #region フィールド

        /// <summary>
        /// Shared application settings. The constructor subscribes to two of its events, and only
        /// Dispose or a failed Load removes those subscriptions.
        /// </summary>
        private readonly ApplicationSetting appSetting;

        /// <summary>
        /// Static, so the value is shared by every document. DisplayName returns it whenever the
        /// viewer data has no file name.
        /// </summary>
        private static string untitledDocumentDisplayName
          = MessageResource.UntitledDocument;
        /// <summary>
        /// Static and read only by Initialize, so a change affects documents initialized afterwards
        /// and leaves existing ones as they are.
        /// </summary>
        private static ImageOrigin imageOrigin = ImageOrigin.TopLeft;

        /// <summary>
        /// Null until LoadData or FromData assigns it, and null again after Dispose; almost every
        /// member dereferences it without a check.
        /// </summary>
        private D3ViewerData data;

        /// <summary>
        /// Created in Initialize. ChangeCalibration and the XYCoordinate setter push new
        /// calibrations and coordinates into each non-null entry.
        /// </summary>
        private ResultCollection results;
        private MeasurementResultDrawerMap resultFigureDrawers;

        /// <summary>
        /// Held as a private clone; the XYCoordinate getter hands out a further clone, so callers
        /// cannot change it behind the document's back.
        /// </summary>
        private ImageCoordinateData xyCoordinate;

        /// <summary>
        /// Z calibration captured in Initialize, which CorrectGCalibration scales from.
        /// SetBaseHeight moves its height, SetGCalibration sets it to null, and RestoreHeightData
        /// can restore it from backupOrgGCalib.
        /// </summary>
        private Calibration orgZCalib;
        /// <summary>
        /// Current calibrations. Methods replace these references with new or cloned objects
        /// instead of converting them in place, so the previous instance can still be passed to
        /// ChangeCalibration as the old value.
        /// </summary>
        private Calibration xyCalib;
        private Calibration zCalib;

        /// <summary>
        /// Holds a clone made by SetLastProfileLine, or null.
        /// </summary>
        private ProfileLine lastProfileLine;
        private bool correctSlope;

        /// <summary>
        /// The height backup anchors the set: ClearBackupHeightData clears the texture, brightness
        /// and mask backups with it, and RestoreHeightData does nothing without it.
        /// </summary>
        private HeightData backupHeightData;
        private Dib backupTexture;
        private IBrightnessData backupBrightnessDib;
        private MaskData backupMaskData;
        /// <summary>
        /// Records whether the model had mask data when BackupHeightData ran, so RestoreHeightData
        /// can remove a mask that an edit added.
        /// </summary>
        private bool backupHasMaskData;
        /// <summary>
        /// Z calibration and original Z calibration at the time of BackupHeightData;
        /// RestoreHeightData puts them back when the calibration differs.
        /// </summary>
        private Calibration backupGCalib;
        private Calibration backupOrgGCalib;

        // NOTE:関連付けられている D3ViewerApplicationData の ClippingData やその設定に関する
        //      Z 軸の基準値が、この型に設定される現在の zCalib と同じ場合、このフィールドと
        //      その Z 軸の基準値を表すフィールド (zAxisRangeBottom、zAxisRangeTop) の値は等しい。
        //      異なる場合、それらのフィールドには同値の現在の zCalib でみたクリッピングされない
        //      領域の Z座標が設定される。
        private Calibration zClippingCalibration;

        /// <summary>
        /// Tracks which kinds of edit were made. Its Edited event is forwarded as DataEdited, and
        /// IsEditing feeds IsNeedToSave.
        /// </summary>
        private DataEditingInfo dataEditing = new DataEditingInfo();

        private bool profileLineVisible = true;

        /// <summary>
        /// Snapshot taken by BeginEditHeightData. EndEditHeightData(false) compares it with the
        /// current backups and drops only the ones created during the failed edit.
        /// </summary>
        private bool beforeHasBackupHeightData;
        private bool beforeHasBackupTexture;
        private bool beforeHasBackupBrightnessData;
        private bool beforeHasBackupMaskData;

        private bool waitingDisplay;
        /// <summary>
        /// Bounds of the Z axis range in the units of the calibration held in zClippingCalibration.
        /// They stay at the -1 sentinel until SetZAxisRange first runs.
        /// </summary>
        private decimal zAxisRangeBottom = decimal.MinusOne;
        private decimal zAxisRangeTop = decimal.MinusOne;

        private int angleZoomId = -1;

        private bool zRatioOption;

        /// <summary>
        /// While true, setting either display method copies the value to the other.
        /// </summary>
        private bool isLinkDisplayMethod = true;
        private D3MeasurementDocumentDisplayMethod d3DisplayMethod;
        private D3MeasurementDocumentDisplayMethod d2DisplayMethod;

        /// <summary>
        /// Owned by the document: Dispose disposes whatever instance is held, and IsEdited on it
        /// makes IsNeedToSave return true.
        /// </summary>
        private DprFileData dprFileData;

        #endregion

        #region イベント

        /// <summary>
        /// キャリブレーションが変更される前に発生するイベントです。
        /// </summary>
        public event EventHandler CalibrationChanging;

        /// <summary>
        /// キャリブレーションが変更された後に発生するイベントです。
        /// </summary>
        public event CalibrationChangedEventHandler CalibrationChanged;

        /// <summary>
        /// データが編集された呼ばれるイベントです。
        /// </summary>
        public event EventHandler DataEdited;

        /// <summary>
        /// 編集データのバックアップデータに変化があると呼ばれるイベントです。
        /// </summary>
        public event EventHandler HeightDataBackupChanged;

        /// <summary>
        /// Z 軸の表示範囲が変化すると呼ばれるイベントです。
        /// </summary>
        public event EventHandler ZAxisRangeChanged;

        /// <summary>
        /// XY 画像座標が変化したときに呼び出されるイベントです。
        /// </summary>
        public event EventHandler XYCoordinateChanged;

        /// <summary>
        /// 3D 区分線の表示方法が変更されたきに呼ばれます。
        /// </summary>
        public event EventHandler D3DisplayMethodChanged;

        /// <summary>
        /// 2D 区分線の表示方法が変更されたきに呼ばれます。
        /// </summary>
        public event EventHandler D2DisplayMethodChanged;

        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// Private, so documents are created only through Load or FromData. The subscriptions below
        /// are made before data is assigned, which is why the preferences handler checks data for
        /// null.
        /// </summary>
        private D3MeasurementDocument(ApplicationSetting _appSetting)
        {
            appSetting = _appSetting;
            appSetting.Preferences.NumberOfDecimalDigitsChanged += preferences_NumberOfDecimalDigitsChanged;

            appSetting.D3View.PropertyChanged += D3View_PropertyChanged;

            // Forwarded through dataEditing_Edited so listeners receive the document as the
            // sender.
            dataEditing.Edited += dataEditing_Edited;
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
          // Unsubscribes from the shared settings first, so their events no longer reach a
          // document whose data is about to be disposed.
          appSetting.Preferences.NumberOfDecimalDigitsChanged -= preferences_NumberOfDecimalDigitsChanged;

          appSetting.D3View.PropertyChanged -= D3View_PropertyChanged;

          // Removes the handler that Initialize added last. It is removed before data.Dispose so
          // no model change reaches the handler while the data is torn down.
          data.ModelData.Change -= this.ModelData_Change;

          data.Dispose();
          data = null;

          // このクラスのイベントハンドラを解除
          CalibrationChanging = null;
          // Dropping the delegates releases references to listeners, so they no longer keep each
          // other alive through this document.
          CalibrationChanged = null;
          DataEdited = null;
          HeightDataBackupChanged = null;
          ZAxisRangeChanged = null;

          // バックアップデータを破棄
          if (this.backupHeightData != null)
          {
            // Each backup is disposed and then set to null, so the Has... properties report false
            // afterwards.
            this.backupHeightData.Dispose();
            this.backupHeightData = null;
          }
          if (this.backupTexture != null)
          {
            this.backupTexture.Dispose();
            this.backupTexture = null;
          }
          // IBrightnessData is disposed through a cast to IDisposable, because the interface
          // itself is used without a Dispose member here.
          if (this.backupBrightnessDib != null)
          {
            ((IDisposable)this.backupBrightnessDib).Dispose();
            this.backupBrightnessDib = null;
          }
          if (this.backupMaskData != null)
          {
            this.backupMaskData.Dispose();
            this.backupMaskData = null;
          }

          // The Dpr data is owned here and disposed with the document.
          if (dprFileData != null)
          {
            dprFileData.Dispose();
            dprFileData = null;
          }
        }

        #endregion

        #region static メソッド

        /// <summary>
        /// ファイルを読み込んで、ドキュメントを生成します。
        /// </summary>
        /// <param name="_fileName">読み込むファイルのパス
        /// </param>
        /// <param name="_appSetting">アプリケーション設定</param>
        /// <param name="_d2ImageSize">2Dビューに適した画像サイズ
        /// </param>
        /// <param name="_d3TextureImageSize">3Dビューの画模様用テクスチャ画像のサイズ
        /// </param>
        /// <param name="_initCondition">ビューの初期表示条件
        /// </param>
        /// <returns>生成したドキュメント</returns>
        public static D3MeasurementDocument Load(string _fileName, ApplicationSetting _appSetting, Size _d2ImageSize, int _d3TextureImageSize, ID3ViewCondition _initCondition)
        {
            // The constructor subscribes to the shared settings at once, so the unsubscribe in the
            // finally block below is needed whenever no document is returned.
            D3MeasurementDocument doc
              = new D3MeasurementDocument(_appSetting);

            // loaded stays false if LoadData throws. The finally block then unsubscribes and the
            // exception reaches the caller.
            bool loaded = false;
            try
            {
                loaded = doc.LoadData(_fileName, _d2ImageSize, _d3TextureImageSize, _initCondition);
            }
            finally
            {
                // A document that did not load (or threw) is discarded, so it lets go of the
                // shared settings it listened to.
                if (!loaded)
                {
                    _appSetting.Preferences.NumberOfDecimalDigitsChanged -= doc.preferences_NumberOfDecimalDigitsChanged;
                    _appSetting.D3View.PropertyChanged -= doc.D3View_PropertyChanged;
                }
            }
            // A null return means the file loader produced no data. Errors thrown during loading
            // propagate instead of returning null.
            if (!loaded)
            {
                return null;
            }

            return doc;
        }

        /// <summary>
        /// D3ViewerData から測定機能を有効にしたドキュメントを生成します。
        /// </summary>
        /// <param name="_data">D3ViewerData</param>
        /// <param name="_appSetting">アプリケーション設定</param>
        /// <param name="_initCondition">ビューの初期表示条件
        /// </param>
        /// <returns>生成したドキュメント</returns>
        public static D3MeasurementDocument FromData(D3ViewerData _data,
            ApplicationSetting _appSetting, ID3ViewCondition _initCondition)
        {
            // The object initializer sets data before Initialize runs, which Initialize depends
            // on. The passed D3ViewerData becomes owned by the document, and Dispose disposes it.
            D3MeasurementDocument doc
              = new D3MeasurementDocument(_appSetting) { data = _data };

            doc.Initialize(_initCondition);

            return doc;
        }

        /// <summary>
        /// 無題ドキュメントの名前を設定します。
        /// </summary>
        public static string UntitledDocumentDisplayName
        {
            // Write-only and static: it changes the name shown by every untitled document from
            // then on.
            set { untitledDocumentDisplayName = value; }
        }

        /// <summary>
        /// XY座標系の原点を表すプロパティ
        /// </summary>
        public static ImageOrigin ImageOrigin
        {
            // Write-only and static: Initialize reads it to choose whether a new document's XY
            // coordinate starts at the top-left or the bottom-left pixel.
            set { imageOrigin = value; }
        }
        #endregion

        #region パブリックプロパティ

        /// <summary>
        /// ドキュメントの表示名。無題ドキュメントの場合は無題ドキュメントの名前です。
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Returns the file name without its directory, so a path of dir/sample.dat is
                // shown as sample.dat. Null and empty names both fall back to the untitled name.
                if (data.FileName != null && data.FileName != "")
                {
                    return new FileInfo(data.FileName).Name;
                }
                return untitledDocumentDisplayName;
            }
        }

        /// <summary>
        /// D3Viewer のデータ。
        /// </summary>
        public D3ViewerData Data
        {
            get { return data; }
        }

        /// <summary>
        /// このドキュメントが有する、測定結果オブジェクトの一覧です。
        /// </summary>
        public ResultCollection Results
        {
            get { return results; }
        }

        /// <summary>
        /// 測定結果図形の描画担当者一覧。
        /// </summary>
        public MeasurementResultDrawerMap MeasurementResultFigureDrawers
        {
            get { return resultFigureDrawers; }
        }

        /// <summary>
        /// 現在の 3D ビュー解像度インデックス
        /// </summary>
        public ResolutionIndex D3Resolution
        {
            get
            {
                // ApplicationData may hold no resolution object or one of another type. In either
                // case ResetD3ViewResolution creates one for the current image or mask size before
                // it is read again.
                D3ViewResolution v = data.ApplicationData.D3ViewResolution
                  as D3ViewResolution;
                if (v == null)
                {
                    this.ResetD3ViewResolution();
                    v = data.ApplicationData.D3ViewResolution
                      as D3ViewResolution;
                }

                return v.D3Resolution;
            }
            set
            {
                // The setter repairs a missing resolution object in the same way before storing
                // the index.
                D3ViewResolution v = data.ApplicationData.D3ViewResolution
                  as D3ViewResolution;
                if (v == null)
                {
                    this.ResetD3ViewResolution();
                    v = data.ApplicationData.D3ViewResolution
                      as D3ViewResolution;
                }

                v.D3Resolution = value;
            }
        }

        /// <summary>
        /// X,Y 方向のキャリブレーションを取得します。
        /// </summary>
        public Calibration Calibration
        {
            // Returns a clone, so callers cannot alter the document's calibration without going
            // through the Set methods.
            get { return xyCalib.Clone(); }
        }

        /// <summary>
        /// Z 方向のキャリブレーションを取得します。
        /// </summary>
        public Calibration GCalibration
        {
            // Returns a clone, for the same reason as Calibration.
            get { return zCalib.Clone(); }
        }

        /// <summary>
        /// 元のZキャリブレーションがあるかどうか
        /// </summary>
        public bool HasOriginalGCalibration
        {
            // Becomes false after SetGCalibration, and CorrectGCalibration then does nothing.
            get { return this.orgZCalib != null; }
        }

        /// <summary>
        /// 最後に作成されたプロファイルラインの情報を取得
        /// </summary>
        public ProfileLine LastProfileLine
        {
            get { return lastProfileLine; }
        }

        /// <summary>
        /// 傾き補正を行うかどうか
        /// </summary>
        public bool CorrectSlope
        {
            get { return correctSlope; }
            set { correctSlope = value; }
        }

        /// <summary>
        /// 3Dビュー上にプロファイルラインを表示するかどうか
        /// </summary>
        public bool ProfileLineVisible
        {
            set { profileLineVisible= value; }
            get { return profileLineVisible; }
        }

        /// <summary>
        /// データが編集されているかどうか
        /// </summary>
        public bool IsDataEditing
        {
            get { return dataEditing.IsEditing; }
        }

        /// <summary>
        /// 保存が必要かどうか
        /// </summary>
        public bool IsNeedToSave
        {
            get
            {
                // An untitled document needs saving even when unedited. Otherwise an edit in
                // dataEditing or edited Dpr data is enough.
                if (data.FileName == null || data.FileName == "")
                {
                    return true;
                }
                if (dataEditing.IsEditing)
                {
                    return true;
                }
                if (dprFileData != null && dprFileData.IsEdited)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 編集データのバックアップデータがあるかどうか
        /// </summary>
        public bool HasBackupHeightData
        {
            get { return backupHeightData != null; }
        }

        /// <summary>
        /// バックアップデータの大きさ
        /// </summary>
        public int BackupDataSize
        {
            get
            {
                // Adds the byte sizes of whichever backups exist. With only height and mask
                // backups the result is their two sizes added together, and it is 0 when there are
                // no backups.
                int size = 0;
                if (backupHeightData != null)
                {
                    size += backupHeightData.DibHeight.DibSize;
                }
                if (backupTexture != null)
                {
                    size += backupTexture.DibSize;
                }
                if (backupBrightnessDib != null)
                {
                    size += backupBrightnessDib.ByteCount;
                }
                if (backupMaskData != null)
                {
                    size += backupMaskData.ByteSize;
                }
                return size;
            }
        }

        /// <summary>
        /// 模様用テクスチャのバックアップデータがあるかどうか
        /// </summary>
        public bool HasBackupTextureData
        {
            get { return backupTexture != null; }
        }

        /// <summary>
        /// 輝度データのバックアップデータがあるかどうか
        /// </summary>
        public bool HasBackupBrightnessData
        {
            get { return backupBrightnessDib != null; }
        }

        /// <summary>
        /// マスクデータのバックアップデータがあるかどうか
        /// </summary>
        public bool HasBackupMaskData
        {
            get { return backupMaskData != null; }
        }

        /// <summary>
        /// X,Y 軸と Z 軸のスケールの縦横比を保つ機能のオン・オフ。
        /// </summary>
        public bool ZRatioOption
        {
            get{ return zRatioOption; }
            set{ zRatioOption = value; }
        }

        /// <summary>
        /// Z 軸方向のレンジを表す値のボトム側を表します。
        /// </summary>
        /// <remarks>
        /// この値は、一度でもクリッピング機能を使用して Z 方向のレンジを変更するメソッドが
        /// 呼ばれるまでは、-1 です。
        /// </remarks>
        public decimal ZAxisRangeBottom
        {
            get { return zAxisRangeBottom; }
        }

        /// <summary>
        /// Z 軸方向のレンジを表す値のトップ側を表します。
        /// </summary>
        /// <remarks>
        /// この値は、一度でもクリッピング機能を使用して Z 方向のレンジを変更するメソッドが
        /// 呼ばれるまでは、-1 です。
        /// </remarks>
        public decimal ZAxisRangeTop
        {
            get { return zAxisRangeTop; }
        }

        /// <summary>
        /// XYデータの距離をとるときの画像基準となる座標。
        /// </summary>
        /// <remarks>
        /// オブジェクトが変更された際はイベントを発生させます。
        /// </remarks>
        public ImageCoordinateData XYCoordinate
        {
            get { return (ImageCoordinateData)xyCoordinate.Clone();  }
            set
            {
                // Setting a value equal to the current one does nothing and raises no event.
                if (xyCoordinate != null && xyCoordinate.ValueEquals(value))
                {
                    return;
                }

                // Stores a clone, so later changes the caller makes to its own instance do not
                // leak in.
                xyCoordinate = (ImageCoordinateData)value.Clone();
                if (results != null)
                {
                    // Every non-null measurement result gets the new coordinate, so distances are
                    // measured from the new origin.
                    foreach (IMeasurementResult measureline in results)
                    {
                        if (measureline != null)
                        {
                            measureline.SetXYCoordinate(xyCoordinate);
                        }
                    }
                }                

                D3ViewerApplicationData sd = this.Data.ApplicationData;

                // Axis offsets are written only when the configured scale type follows the image
                // coordinate; in other modes only the results and the event see the change.
                if (AppProperties.M3DConfig.D3ViewConfig.XYAxesScaleType ==
                  D3ViewXYAxesScaleType.WithImageCoordinate)
                {
                    // The X offset is the calibrated coordinate value of pixel column 0.
                    sd.XAxisOffset = xyCalib.GetCalibValue(
                        (double)(this.xyCoordinate.GetCoordinateXValue(0)));
                    switch (this.xyCoordinate.Origin)
                    {
                        case ImageOrigin.TopLeft:
                            sd.XYAxesOrigin = ImageDataOrigin.TopLeft;
                            sd.YAxisOffset = xyCalib.GetCalibValue(
                              (double)(this.xyCoordinate.GetCoordinateYValue(0)));
                            break;
                        // With a bottom-left origin the Y offset is taken at the last row index,
                        // ImageHeight - 1, not at row 0. Other origin values leave XYAxesOrigin
                        // and YAxisOffset unchanged.
                        case ImageOrigin.BottomLeft:
                            sd.XYAxesOrigin = ImageDataOrigin.BottomLeft;
                            sd.YAxisOffset = xyCalib.GetCalibValue((double)
                                (this.xyCoordinate.GetCoordinateYValue(
                                this.Data.ModelData.ImageHeight - 1)));
                            break;
                    }
                }

                // Raised whenever the stored coordinate changed, whether or not the axis offsets
                // were updated.
                if (this.XYCoordinateChanged != null)
                {
                    XYCoordinateChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 角度検査の表示ズーム機能の ID。
        /// -1 の場合はズーム機能 OFF。
        /// </summary>
        public int AngleZoomId
        {
            get { return angleZoomId; }
            set { angleZoomId = value; }
        }

        /// <summary>
        /// 表示待ちの状態かどうか。
        /// </summary>
        public bool WaitingDisplay
        {
            get { return waitingDisplay; }
            set { waitingDisplay = value; }
        }

        /// <summary>
        /// 2D ビューの表示法と 3D ビュー表示法の連動設定。
        /// </summary>
        public bool IsLinkDisplayMethod
        {
            get { return isLinkDisplayMethod; }
            set
            {
                // Switching the link on copies the 3D method to the 2D view. Switching it off
                // leaves both views as they are.
                isLinkDisplayMethod = value;
                if (isLinkDisplayMethod && d3DisplayMethod != d2DisplayMethod)
                {
                    this.D2DisplayMethod = this.D3DisplayMethod;
                }
            }
        }

        /// <summary>
        /// 3D ビューに対して表示方法を設定する。
        /// </summary>
        public D3MeasurementDocumentDisplayMethod D3DisplayMethod
        {
            get { return d3DisplayMethod; }
            set
            {
                // This early return also ends the linked recursion. Setting D3 sets D2, which sets
                // D3 back to the same value and stops here.
                if (d3DisplayMethod == value)
                {
                    return;
                }

                // The requested method is stored even when the view falls back to another mode
                // below, so the property can differ from sd.D3DispMode.
                d3DisplayMethod = value;

                D3ViewerApplicationData sd = data.ApplicationData;

                switch (d3DisplayMethod)
                {
                    case D3MeasurementDocumentDisplayMethod.Texture:
                        // Texture falls back to the brightness image. If neither is valid,
                        // the 3D mode is left unchanged.
                        if (sd.IsValidD3DispMode(DisplayMethods.Texture))
                        {
                            sd.D3DispMode = DisplayMethods.Texture;
                        }
                        else if (sd.IsValidD3DispMode(DisplayMethods.Brightness))
                        {
                            sd.D3DispMode = DisplayMethods.Brightness;
                        }
                        break;
                    // Surface falls back to WireFrame when the data cannot show a surface.
                    case D3MeasurementDocumentDisplayMethod.Surface:
                        if (data.ApplicationData.IsValidD3DispMode(DisplayMethods.Surface))
                        {
                            sd.D3DispMode = DisplayMethods.Surface;
                        }
                        else
                        {
                            sd.D3DispMode = DisplayMethods.WireFrame;
                        }
                        break;
                    case D3MeasurementDocumentDisplayMethod.WireFrame:
                        sd.D3DispMode = DisplayMethods.WireFrame;
                        break;
                }

                // Raised before the linked 2D method is updated, so handlers may still see the
                // previous 2D method.
                D3DisplayMethodChanged?.Invoke(this, EventArgs.Empty);

                if (this.IsLinkDisplayMethod)
                {
                    this.D2DisplayMethod = this.d3DisplayMethod;
                }
            }
        }

        /// <summary>
        /// 2D ビューに対して表示方法を設定する。
        /// </summary>
        public D3MeasurementDocumentDisplayMethod D2DisplayMethod
        {
            get { return d2DisplayMethod; }
            set
            {
                if (d2DisplayMethod == value)
                {
                    return;
                }

                // As in D3DisplayMethod, the stored value is the requested method, not the mode
                // the view actually used.
                d2DisplayMethod = value;

                D3ViewerApplicationData sd = data.ApplicationData;

                switch (d2DisplayMethod)
                {
                    case D3MeasurementDocumentDisplayMethod.Texture:
                        if (sd.IsValidD2DispMode(DisplayMethods.Texture))
                        {
                            sd.D2DispMode = DisplayMethods.Texture;
                        }
                        else if (sd.IsValidD2DispMode(DisplayMethods.Brightness))
                        {
                            sd.D2DispMode = DisplayMethods.Brightness;
                        }
                        break;
                    case D3MeasurementDocumentDisplayMethod.Surface:
                    case D3MeasurementDocumentDisplayMethod.WireFrame:
                        // The 2D view draws no wire frame (D2DispMode refuses it) and shows the
                        // surface instead. In 2D, the surface mode comes from configuration, and
                        // WireFrame is used when that mode is not valid for this data.
                        DisplayMethods d2DispMode = AppProperties.M3DConfig.D2ViewConfig.SurfaceDisplayMode;
                        if (data.ApplicationData.IsValidD2DispMode(d2DispMode))
                        {
                            sd.D2DispMode = d2DispMode;
                        }
                        else
                        {
                            sd.D2DispMode = DisplayMethods.WireFrame;
                        }
                        break;
                }

                // Raised before the 3D method is synchronized through the link.
                D2DisplayMethodChanged?.Invoke(this, EventArgs.Empty);

                if (this.IsLinkDisplayMethod)
                {
                    this.D3DisplayMethod = this.d2DisplayMethod;
                }
            }
        }

        /// <summary>
        /// Dpr ファイル用の拡張データの取得及び読み込み
        /// </summary>
        internal DprFileData DprFileData
        {
            // Internal access for Dpr file reading and writing. Whatever instance is held when the
            // document is disposed is disposed with it.
            get { return dprFileData; }
            set { dprFileData = value; }
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// プロファイルラインを取得、記録します。
        /// </summary>
        /// <param name="_line">プロファイルライン
        /// </param>
        public void SetLastProfileLine(ProfileLine _line)
        {
            // Stores a clone, so the caller may keep changing its own line; null clears the
            // record.
            if (_line != null)
            {
                lastProfileLine = (ProfileLine)_line.Clone();
            }
            else
            {
                lastProfileLine = null;
            }
        }

        /// <summary>
        /// Z キャリブレーションの基準値を設定する。
        /// </summary>
        /// <param name="height">基準値の高さ</param>
        public void SetBaseHeight(int height)
        {
            // Unlike CorrectGCalibration, this raises CalibrationChanging while zCalib still holds
            // the old value.
            if (CalibrationChanging != null)
            {
                CalibrationChanging(this, EventArgs.Empty);
            }

            Calibration oxy = zCalib;
            // The new calibration keeps the slope and unit and takes height as its third argument.
            // The model's Offset is then set from the resulting Intercept, so the viewer and the
            // document stay in step.
            Calibration nz = new Calibration(
                zCalib.Slope, zCalib.Unit, height);
            zCalib = nz;
            // The original calibration gets the same height, so a later CorrectGCalibration keeps
            // this base instead of returning to the old one.
            if (orgZCalib != null)
            {
                this.orgZCalib = new Calibration(
                    this.orgZCalib.Slope, this.orgZCalib.Unit, height);
            }
            data.ModelData.Offset = zCalib.Intercept;

            // XY did not change, so the current xyCalib is passed as the old XY value; oxy holds
            // the previous Z calibration.
            ChangeCalibration(xyCalib, oxy);
        }

        /// <summary>
        /// <para>
        /// Z 軸のキャリブレーションを修正する。
        /// </para>
        /// <para>元の Z キャリブレーションに係数を掛けた値を設定します。</para>
        /// </summary>
        /// <param name="coefficient">係数</param>
        public void CorrectGCalibration(double coefficient)
        {
            // Without an original calibration there is nothing to scale, so nothing changes and no
            // event is raised.
            if (orgZCalib == null)
            {
                return;
            }

            // The original is converted to the current Z unit first, so the coefficient is applied
            // in the unit now displayed.
            Calibration newZCalib = orgZCalib.Clone();
            newZCalib.Convert(zCalib.Unit);
            // Both terms are scaled. For example, slope 0.5 and intercept 10 with coefficient 2
            // give slope 1.0 and intercept 20.
            double n_slope = newZCalib.Slope * coefficient;
            double n_intercept = newZCalib.Intercept * coefficient;

            // The intercept is assigned separately after building the calibration from slope and
            // unit.
            newZCalib = new Calibration(n_slope, newZCalib.Unit);
            newZCalib.Intercept = n_intercept;

            // If scaling leads back to the current calibration, no event is raised and the model
            // is not touched.
            if (newZCalib.Equals(zCalib))
            {
                // NOTE:変更の必要なし
                return;
            }

            Calibration oxy = zCalib;
            // NOTE:イベント発生前に zCalib を変更しておく。
            zCalib = newZCalib;

            if (CalibrationChanging != null)
            {
                CalibrationChanging(this, EventArgs.Empty);
            }

            // 一度でキャリブレーション設定を変更する。
            data.ModelData.SetAllCalibration(
                xyCalib.Slope, Calibration.ParseToD3ViewerCalibUnit(xyCalib.Unit),
                zCalib.Slope, zCalib.Intercept, Calibration.ParseToD3ViewerCalibUnit(zCalib.Unit));

            // ChangeCalibration updates the results and the Z range, and then raises
            // CalibrationChanged with the previous Z calibration.
            ChangeCalibration(xyCalib, oxy);
        }

        /// <summary>
        /// <para>
        /// Z 軸のキャリブレーションを再設定する。
        /// <para>再計算は行いません。</para>
        /// </para>
        /// </summary>
        /// <param name="newZCalib">新しいキャリブレーション</param>
        public bool SetGCalibration(Calibration newZCalib)
        {
            // Returns false without raising events when the calibration is already equal.
            if (zCalib.Equals(newZCalib))
            {
                // NOTE:変更の必要なし
                return false;
            }

            Calibration oxy = zCalib;
            // The passed instance is stored as it is, without a clone.
            zCalib = newZCalib;

            if (CalibrationChanging != null)
            {
                CalibrationChanging(this, EventArgs.Empty);
            }

            // 一度でキャリブレーション設定を変更する
            data.ModelData.SetAllCalibration(
                xyCalib.Slope, Calibration.ParseToD3ViewerCalibUnit(xyCalib.Unit),
                zCalib.Slope, zCalib.Intercept, Calibration.ParseToD3ViewerCalibUnit(zCalib.Unit));

            // NOTE:有効な元の Z キャリブレーションではないと思われるので、削除
            this.orgZCalib = null;

            // Runs after orgZCalib has been set to null, so CalibrationChanged handlers already
            // see HasOriginalGCalibration as false.
            ChangeCalibration(xyCalib, oxy);

            return true;
        }

        /// <summary>
        /// <para>
        /// キャリブレーションの単位を変更する。
        /// </para>
        /// <para>
        /// 単位変更後のキャリブレーション値は、
        /// 変更前の値を新しい単位に換算して算出する。
        /// </para>
        /// </summary>
        /// <param name="newXYCalibUnit">新しいXYキャリブレーションの単位</param>
        /// <param name="newZCalibUnit">新しいZキャリブレーションの単位</param>
        /// <returns>変更されたかどうか。</returns>
        public bool SetCalibrationUnit(CalibrationUnit newXYCalibUnit, CalibrationUnit newZCalibUnit)
        {
            // Returns false and raises no events when both units already match.
            if (xyCalib.Unit == newXYCalibUnit && zCalib.Unit == newZCalibUnit)
            {
                // NOTE:変更の必要なし
                return false;
            }

            Calibration oxy = this.xyCalib;
            Calibration oz = this.zCalib;

            if (this.xyCalib.Unit != newXYCalibUnit)
            {
                // Clones before Convert, so oxy and oz still hold the old units for the
                // CalibrationChanged arguments.
                this.xyCalib = this.xyCalib.Clone();
                this.xyCalib.Convert(newXYCalibUnit);
            }
            if (this.zCalib.Unit != newZCalibUnit)
            {
                this.zCalib = this.zCalib.Clone();
                this.zCalib.Convert(newZCalibUnit);
            }

            if (CalibrationChanging != null)
            {
                CalibrationChanging(this, EventArgs.Empty);
            }

            // 一度でキャリブレーション設定を変更する。
            data.ModelData.SetAllCalibration(
                xyCalib.Slope, Calibration.ParseToD3ViewerCalibUnit(xyCalib.Unit),
                zCalib.Slope, zCalib.Intercept, Calibration.ParseToD3ViewerCalibUnit(zCalib.Unit));

            // Here XY may have changed too, so the saved old XY calibration is passed instead of
            // the current one.
            ChangeCalibration(oxy, oz);

            return true;
        }

        /// <summary>
        /// 編集開始前にこのメソッドを呼んでください。
        /// </summary>
        public void BeginEditHeightData()
        {
            // Must be called before AllockBackupHeightData, so EndEditHeightData can tell which
            // backups this edit created.
            this.beforeHasBackupHeightData = this.HasBackupHeightData;
            this.beforeHasBackupTexture = this.HasBackupTextureData;
            this.beforeHasBackupBrightnessData = this.HasBackupBrightnessData;
            this.beforeHasBackupMaskData = this.HasBackupMaskData;
        }

        /// <summary>
        /// 編集のキャンセル・取消し時に呼び出すメソッドです。
        /// </summary>
        /// <param name="result">編集成功ならtrue</param>
        public void EndEditHeightData(bool result)
        {
            // A successful edit keeps all backups so it can be undone.
            if (result)
            {
                return;
            }

            // If the height backup was created during this edit, ClearBackupHeightData removes it
            // together with the texture, brightness and mask backups. Otherwise only the backups
            // that did not exist before are removed. For example, when the height backup already
            // existed and a texture backup was added, only the texture backup is cleared.
            if (!this.beforeHasBackupHeightData && this.HasBackupHeightData)
            {
                this.ClearBackupHeightData();
            }
            else
            {
                if (!this.beforeHasBackupTexture && this.HasBackupTextureData)
                {
                    this.ClearBackupTexture();
                }
                if (!this.beforeHasBackupBrightnessData && this.HasBackupBrightnessData)
                {
                    this.ClearBackupBrightnessData();
                }
                if (!this.beforeHasBackupMaskData && this.HasBackupMaskData)
                {
                    this.ClearBackupMaskData();
                }
            }
        }

        /// <summary>
        /// バックアップデータから高さデータを復元します。
        /// </summary>
        public void RestoreHeightData(bool clearBackupData, bool updateView)
        {
            // Nothing can be restored without a height backup, so the model is left untouched.
            if (this.backupHeightData == null)
            {
                return;
            }

            RestorableEditingType ret = null;
            // Every path through the finally block below ends this update once, with or without
            // change events depending on updateView.
            data.ModelData.BeginUpdate();
            try
            {
                // The texture and brightness data are copied into the model's existing objects
                // rather than replacing them.
                if (this.backupTexture != null)
                {
                    data.ModelData.DibTexture.CopyDibBits(this.backupTexture.DibBits);
                }
                if (this.backupBrightnessDib != null)
                {
                    this.data.ModelData.DibBrightness.Copy(this.backupBrightnessDib);
                }

                // The model had no mask when the backup was taken, so a mask added by the edit is
                // disposed and removed.
                if (backupHasMaskData == false)
                {
                    if (this.data.ModelData.MaskData != null)
                    {
                        this.data.ModelData.MaskData.Dispose();
                        this.data.ModelData.MaskData = null;
                    }
                }
                else
                {
                    if (this.backupMaskData != null)
                    {
                        if (this.data.ModelData.MaskData != null)
                        {
                            this.data.ModelData.MaskData.Copy(this.backupMaskData);
                        }
                        else
                        {
                            // With no mask in the model, the backup object itself is handed to the
                            // model. The field is set to null so the object is not disposed later
                            // as a backup, and HasBackupMaskData then reports false.
                            this.data.ModelData.MaskData = this.backupMaskData;
                            this.backupMaskData = null;
                        }
                    }
                }

                // The height values are copied back into the model's existing HeightData.
                data.ModelData.HeightData.Copy(backupHeightData);

                if (this.backupGCalib != null)
                {
                    // The backup calibration is converted to the current unit before Equals, so a
                    // unit change made after the backup does not count as a calibration
                    // difference.
                    Calibration bg = this.backupGCalib.Clone();
                    if (bg.Unit != this.zCalib.Unit)
                    {
                        bg.Convert(this.zCalib.Unit);
                    }

                    if (!bg.Equals(this.zCalib))
                    {
                        Calibration oCa = this.zCalib;
                        this.zCalib = bg;

                        if (this.CalibrationChanging != null)
                        {
                            this.CalibrationChanging(this, EventArgs.Empty);
                        }

                        // 一度でキャリブレーション設定を変更する。
                        this.data.ModelData.SetAllCalibration(
                            this.xyCalib.Slope, Calibration.ParseToD3ViewerCalibUnit(this.xyCalib.Unit),
                            this.zCalib.Slope, this.zCalib.Intercept, Calibration.ParseToD3ViewerCalibUnit(this.zCalib.Unit));

                        // Restores the original calibration recorded with the backup, which may be
                        // null. This undoes a SetGCalibration made during the edit.
                        this.orgZCalib = backupOrgGCalib;

                        this.ChangeCalibration(this.xyCalib, oCa);
                    }
                }
                // 編集情報を反映
                ret = this.dataEditing.UndoEdit();
            }
            finally
            {
                // A mask edit can change the valid rectangle and so the resolution size. The
                // resolution object is rebuilt while the chosen resolution index is kept, and
                // events are suppressed for this inner update.
                if (ret != null && ret.MaskDataEdited)
                {
                    data.ApplicationData.BeginUpdate();
                    try
                    {
                        // D3ViewerResolution をリセット。
                        ResolutionIndex ri = this.D3Resolution;
                        this.ResetD3ViewResolution();
                        this.D3Resolution = ri;
                    }
                    finally
                    {
                        data.ApplicationData.EndUpdateNoEvent();
                    }
                }

                if (updateView)
                {
                    // HeightData と 3D ビューの表示を更新。
                    if (ret != null)
                    {
                        // When only the texture was edited, one EndUpdate reports the height data
                        // and the texture. Every other case ends the height-data update and then
                        // the model update separately.
                        if (!ret.HeightDataEdited && !ret.MaskDataEdited
                            && ret.TextureEdited)
                        {
                            data.ModelData.EndUpdate(D3ViewerModelChangedData.HeightData
                                                     | D3ViewerModelChangedData.DibTexture);
                        }
                        else
                        {
                            data.ModelData.HeightData.EndUpdate();
                            data.ModelData.EndUpdate();
                        }
                    }
                    else
                    {
                        data.ModelData.HeightData.EndUpdate();
                        data.ModelData.EndUpdate();
                    }
                }
                else
                {
                    // With updateView false, the model update ends without change events, so views
                    // are not refreshed.
                    data.ModelData.EndUpdateNoEvent();
                }
            }

            // The backup is discarded only after the model update has ended.
            if (clearBackupData)
            {
                this.ClearBackupHeightData();
            }
        }

        /// <summary>
        /// 必要に応じてバックアップのメモリを取得します。
        /// </summary>
        /// <param name="withTexture">模様用テクスチャも必要な場合はtrue</param>
        /// <param name="withBrightnessData">輝度データも必要な場合はtrue</param>
        /// <param name="withMaskData">マスクデータも必要な場合はtrue</param>
        /// <returns>バックアップデータの用意ができるかどうか</returns>
        public bool AllockBackupHeightData(bool withTexture, bool withBrightnessData, bool withMaskData)
        {
            // Records which backups already existed, so a failure in this call disposes only the
            // buffers it allocated itself.
            bool result = false;

            bool existsHBackup = this.backupHeightData != null;
            bool existsTBackup = this.backupTexture != null;
            bool existsBBackup = this.backupBrightnessDib != null;
            bool existsMBackup = this.backupMaskData != null;
            try
            {
                int width = data.ModelData.ImageWidth;
                int height = data.ModelData.ImageHeight;
                if (this.backupHeightData == null)
                {
                    try
                    {
                        // Any exception, not only a memory failure, is logged as out of memory and
                        // makes the method return false.
                        this.backupHeightData = (HeightData)data.ModelData.HeightData.Clone();
                    }
                    catch
                    {
                        Logging.TraceLog.WriteLine("BackupHeightData:Out of memory　({0}x{1})", width, height);
                        return false;
                    }
                }
                //NOTE 模様用テクスチャも必要な場合に、新しく確保する
                if (withTexture && data.ModelData.DibTexture != null && this.backupTexture == null)
                {
                    try
                    {
                        this.backupTexture
                            = new Dib(width, height, data.ModelData.DibTexture.ImageType);
                        this.backupTexture.Clear(0);
                    }
                    catch
                    {
                        Logging.TraceLog.WriteLine("BackupTexture:Out of memory　({0}x{1})", width, height);

                        return false;
                    }
                }

                // NOTE:輝度データが必要で、輝度データがある場合はバックアップを確保する。
                if (withBrightnessData && data.ModelData.DibBrightness != null
                    && this.backupBrightnessDib == null)
                {
                    try
                    {
                        this.backupBrightnessDib
                            = (IBrightnessData)((ICloneable)data.ModelData.DibBrightness).Clone();
                    }
                    catch
                    {
                        Logging.TraceLog.WriteLine("BackupBrightnessDib:Out of memory　({0}x{1})", width, height);
                        return false;
                    }
                }

                // NOTE:マスクデータが必要で、マスクデータがある場合はバックアップを確保する。
                if (withMaskData && data.ModelData.MaskData != null && this.backupMaskData == null)
                {
                    try
                    {
                        this.backupMaskData
                            = new MaskData(width, height, true);
                    }
                    catch
                    {
                        Logging.TraceLog.WriteLine("BackupMaskData:Out of memory　({0}x{1})", width, height);
                        return false;
                    }
                }

                result = true;
            }
            finally
            {
                // Rollback on failure. For example, if a height backup already existed, a texture
                // backup was allocated and the brightness clone failed, the texture is disposed
                // and the height backup is kept.
                if (!result)
                {
                    if (!existsHBackup && this.backupHeightData != null)
                    {
                        this.backupHeightData.Dispose();
                        this.backupHeightData = null;
                    }
                    if (!existsTBackup && this.backupTexture != null)
                    {
                        this.backupTexture.Dispose();
                        this.backupTexture = null;
                    }
                    if (!existsBBackup && this.backupBrightnessDib != null)
                    {
                        ((IDisposable)this.backupBrightnessDib).Dispose();
                        this.backupBrightnessDib = null;
                    }
                    if (!existsMBackup && this.backupMaskData != null)
                    {
                        this.backupMaskData.Dispose();
                        this.backupMaskData = null;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 編集していない状態(初期状態)のデータをバックアップをとる。
        /// </summary>
        public void BackupHeightData()
        {
            // AllockBackupHeightData must have allocated the height backup first; otherwise this
            // throws InvalidOperationException.
            if (this.backupHeightData == null)
            {
                throw new InvalidOperationException();
            }

            // Copies the current model data into the buffers allocated earlier, so calling this
            // again overwrites the previous backup.
            this.backupHeightData.Copy(data.ModelData.HeightData);
            if (this.backupTexture != null)
            {
                this.backupTexture.CopyDibBits(this.data.ModelData.DibTexture.DibBits);
            }
            if (this.backupBrightnessDib != null)
            {
                this.backupBrightnessDib.Copy(this.data.ModelData.DibBrightness);
            }
            if (this.backupMaskData != null)
            {
                this.backupMaskData.Copy(this.data.ModelData.MaskData);
            }

            // Set even when no mask backup was requested. RestoreHeightData uses it to decide
            // whether a mask present at restore time must be removed.
            this.backupHasMaskData = this.data.ModelData.MaskData != null;
            this.backupGCalib = this.zCalib.Clone();
            // The reference is stored without a clone; orgZCalib is only ever replaced, never
            // changed in place.
            this.backupOrgGCalib = this.orgZCalib;

            if (this.HeightDataBackupChanged != null)
            {
                this.HeightDataBackupChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// バックアップの高さデータを取得します。
        /// これにバックアップデータがない場合はnullを返します。
        /// </summary>
        public HeightData GetBackupHeightData()
        {
            // Returns the document's own instance, not a copy; the document still disposes it in
            // ClearBackupHeightData and Dispose.
            return this.backupHeightData;
        }

        /// <summary>
        /// バックアップの模様用のテクスチャーを取得します。
        /// これにバックアップデータがない場合は null が返されます。
        /// </summary>
        public Dib GetBackupTexture()
        {
            // Same ownership as GetBackupHeightData: callers must not dispose the returned object.
            return this.backupTexture;
        }

        /// <summary>
        /// <para>バックアップの輝度データを取得します。</para>
        /// <para>これにバックアップデータが無い場合は null が返されます。</para>
        /// </summary>
        public IBrightnessData GetBackupBrightnessDib()
        {
            // Same ownership as GetBackupHeightData: callers must not dispose the returned object.
            return this.backupBrightnessDib;
        }

        /// <summary>
        /// バックアップのマスクデータを取得します。
        /// これにバックアップデータがない場合はnullを返します。
        /// </summary>
        public MaskData GetBackupMaskData()
        {
            // May be null even when a mask existed, because RestoreHeightData can hand the backup
            // mask to the model.
            return this.backupMaskData;
        }

        /// <summary>
        /// バックアップのキャリブレーションを取得します。
        /// これにバックアップデータがない場合はnullを返します。
        /// </summary>
        public Calibration GetBackupGCalibration()
        {
            // The document's own instance is returned, not a clone.
            return this.backupGCalib;
        }

        /// <summary>
        /// 編集の取り消し後復帰用のバックアップデータを設定、変更する。
        /// </summary>
        public void SetBackupHeightData(HeightData heightData
            , Dib texture, IBrightnessData brightnessDib, MaskData maskData, Calibration gCalib)
        {
            // Existing backups are disposed first. The passed objects are then owned by the
            // document and disposed when backups are cleared.
            this.ClearBackupHeightData();

            this.backupHeightData = heightData;
            this.backupTexture = texture;
            this.backupBrightnessDib = brightnessDib;
            this.backupMaskData = maskData;
            this.backupGCalib = gCalib;

            if (this.HeightDataBackupChanged != null)
            {
                this.HeightDataBackupChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 編集の取り消し後復帰用のバックアップデータをクリアする。
        /// </summary>
        public void ClearBackupHeightData()
        {
            // Without a height backup this returns at once, leaving any other backups and raising
            // no event.
            if (backupHeightData == null)
            {
                return;
            }

            backupHeightData.Dispose();
            backupHeightData = null;

            // The saved calibrations are dropped together with the height backup, so
            // RestoreHeightData cannot apply them later.
            this.backupGCalib = null;
            this.backupOrgGCalib = null;

            this.ClearBackupTexture();
            this.ClearBackupBrightnessData();
            this.ClearBackupMaskData();

            // Raised once after all parts are cleared, not for each part.
            if (this.HeightDataBackupChanged != null)
            {
                this.HeightDataBackupChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// バックアップの模様用テクスチャーを削除する。
        /// </summary>
        public void ClearBackupTexture()
        {
            // Unlike ClearBackupHeightData, the part-clearing methods raise no
            // HeightDataBackupChanged event.
            if (backupTexture != null)
            {
                backupTexture.Dispose();
                backupTexture = null;
            }
        }

        /// <summary>
        /// バックアップの輝度データを削除する。
        /// </summary>
        public void ClearBackupBrightnessData()
        {
            if (this.backupBrightnessDib != null)
            {
                ((IDisposable)this.backupBrightnessDib).Dispose();
                this.backupBrightnessDib = null;
            }
        }

        /// <summary>
        /// バックアップのマスクデータを削除する。
        /// </summary>
        public void ClearBackupMaskData()
        {
            if (this.backupMaskData != null)
            {
                this.backupMaskData.Dispose();
                this.backupMaskData = null;
            }
        }

        /// <summary>
        /// データの編集があったことを通知します。
        /// </summary>
        /// <param name="editingType">編集の種類
        /// </param>
        public void EditData(EditingType editingType)
        {
            // Records the kind of edit; IsDataEditing and IsNeedToSave read this state.
            dataEditing.EditData(editingType);
        }

        /// <summary>
        /// データが編集の通知をクリアする。
        /// </summary>
        public void ClearEditing()
        {
            // Clears the recorded edits, so IsDataEditing reports false and IsNeedToSave depends
            // only on the file name and the Dpr data.
            dataEditing.Clear();
        }

        /// <summary>
        /// データを編集したかどうかを調べます。
        /// </summary>
        /// <param name="editingType">編集の種類
        /// </param>
        public bool CheckEdited(EditingType editingType)
        {
            // Checks for one kind of edit, where IsDataEditing reports whether any edit is
            // recorded.
            return dataEditing.EditingTypeExists(editingType);
        }

        /// <summary>
        /// データが編集されたタイプを返します。
        /// </summary>
        public EditingType[] GetEditingTypes()
        {
            return dataEditing.All;
        }

        /// <summary>
        /// <para>Z 方向のレンジをデータに合わせて設定し、そのデータのみを表示するように、</para>
        /// <para>クリッピングを行う。</para>
        /// </summary>
        /// <returns>変更されたか否か</returns>
        public bool ClipZAxisRange()
        {
            // The utility sets the clipping to the data's own extent. The raw bounds it stores are
            // then turned into calibrated values for the displayed range.
            bool result = D3ViewerUtility.ClipZAxisRange(data);

            double bottom = zCalib.GetCalibValue(data.ApplicationData.ClippingData.MinZ);
            double top = zCalib.GetCalibValue(data.ApplicationData.ClippingData.MaxZ);
            // A negative slope maps the higher raw value to the lower calibrated one. For example,
            // slope -0.1 maps MinZ 100 to -10 and MaxZ 200 to -20, and the swap gives bottom -20
            // and top -10.
            if (bottom > top)
            {
                // NOTE:逆向き
                double w = top;
                top = bottom;
                bottom = w;
            }
            // A cast from double to decimal throws for values outside decimal's range and for NaN
            // or infinity, so the bound that fails keeps its fallback.
            decimal zAxisBottomDisp = System.Decimal.MinValue;
            decimal zAxisTopDisp = System.Decimal.MaxValue;
            // Decimal に変換できない値の場合は変換時に例外が発生するため、
            // その場合は Decimal の最小値・最大値を用いる。
            try
            {
                zAxisBottomDisp = (decimal)bottom;
            }
            catch { }
            try
            {
                zAxisTopDisp = (decimal)top;
            }
            catch { }
            // Records the range and raises ZAxisRangeChanged if it changed. The return value is
            // the utility's result, not whether the range changed.
            SetZAxisRange(zAxisBottomDisp, zAxisTopDisp);

            return result;
        }

        /// <summary>
        /// Z範囲のクリッピングを解除する。
        /// </summary>
        /// <returns>解除されたか否か</returns>
        public bool ResetZAxisRange()
        {
            // When Z clipping is off, the range is left as it is and false is returned.
            if (!Data.ApplicationData.ClippingData.ClipZ)
            {
                // クリッピング中のみ実行
                return false;
            }

            Data.ApplicationData.ClippingData.ResetZClipping();

            // Without clipping, the range covers the whole raw height span from
            // HeightData.MinValue to 65535 in calibrated units.
            double bottom = zCalib.GetCalibValue(HeightData.MinValue);
            double top = zCalib.GetCalibValue(65535);
            if (bottom > top)
            {
                // NOTE:逆向き
                double w = top;
                top = bottom;
                bottom = w;
            }
            decimal zAxisBottomDisp = System.Decimal.MinValue;
            decimal zAxisTopDisp = System.Decimal.MaxValue;
            // Decimal に変換できない値の場合は変換時に例外が発生するため、
            // その場合は Decimal の最小値・最大値を用いる。
            try
            {
                zAxisBottomDisp = (decimal)bottom;
            }
            catch { }
            try
            {
                zAxisTopDisp = (decimal)top;
            }
            catch { }
            SetZAxisRange(zAxisBottomDisp, zAxisTopDisp);
            return true;
        }

        /// <summary>
        /// Z 方向のレンジを設定し、そのデータのみを表示するように、
        /// クリッピングを行います。
        /// </summary>
        /// <returns>変更されたか否か</returns>
        public bool ClipZAxisRange(decimal bottom, decimal top)
        {
            // The call is skipped only when the numbers match and were recorded under the current
            // calibration. The same numbers under a changed zCalib still clip again.
            if (bottom == this.zAxisRangeBottom && top == this.zAxisRangeTop
              && this.zClippingCalibration != null
              && this.zClippingCalibration.Equals(this.zCalib))
            {
                return false;
            }

            // The range is recorded before clipping. The bounds are in zCalib units and go to the
            // utility as doubles.
            SetZAxisRange(bottom, top);
            return D3ViewerUtility.ClipZAxisRange(
                this.data, (double)bottom, (double)top);
        }

        /// <summary>
        /// 3D ビュー解像度を必要に応じて再設定します。
        /// </summary>
        /// <remarks>
        /// マスクデータの有無や画像サイズが変わると、D3ViewerResolution を
        /// 作り直す必要があるため、それに対応。
        /// </remarks>
        public void ResetD3ViewResolution()
        {
            // With a mask, only its valid rectangle counts. For example, a 640x480 image whose
            // mask has a 320x240 valid rectangle needs a resolution for 320x240.
            Size imgSize;
            if (data.ModelData.MaskData == null)
            {
                imgSize = data.ModelData.ImageSize;
            }
            else
            {
                imgSize = data.ModelData.MaskData.ValidRect.Size;
            }

            D3ViewResolution v = data.ApplicationData.D3ViewResolution
                as D3ViewResolution;
            // An existing object is kept while its full size matches. This method does not
            // preserve the resolution index, which is why its callers save and restore
            // D3Resolution around it.
            if (v != null && v.ImageFullSize != imgSize)
            {
                v = null;
            }

            if (v == null)
            {
                data.ApplicationData.D3ViewResolution
                    = new D3ViewResolution(imgSize);
            }
        }

        /// <summary>
        /// 3D ビュー最大解像度での mm の値から座標へ変換するために、
        /// 分割数、分割間隔を取得する。
        /// </summary>
        /// <param name="divX">X 方向の分割数</param>
        /// <param name="divY">Y 方向の分割数</param>
        /// <param name="xPitch">X 方向の分割間隔</param>
        /// <param name="yPitch">Y 方向の分割間隔</param>
        public void GetHighResolutionDivision(out int divX, out int divY,
            out double xPitch, out double yPitch)
        {
            // Uses the same size rule as ResetD3ViewResolution, so the image size and the
            // resolution object match.
            Size imgSize = data.ModelData.MaskData == null
                ? data.ModelData.ImageSize
                : data.ModelData.MaskData.ValidRect.Size;

            // The cast result is used without a null check, so ResetD3ViewResolution must have run
            // first; Initialize does this.
            Size res = (data.ApplicationData.D3ViewResolution
                as D3ViewResolution).GetResolution(imgSize,
                ResolutionIndex.High);

            // Divisions are one fewer than the number of points at high resolution.
            divX = res.Width - 1;
            divY = res.Height - 1;
            // Each pitch is the calibrated span divided by its divisions. For example, with a
            // valid width of 101 pixels, a high-resolution width of 51, and GetCalibValue(100)
            // giving 1.0, divX is 50 and xPitch is 0.02.
            xPitch = xyCalib.GetCalibValue(imgSize.Width - 1) / divX;
            yPitch = xyCalib.GetCalibValue(imgSize.Height - 1) / divY;
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// The single place where the Z range fields change. Every public range operation goes
        /// through here, so ZAxisRangeChanged is raised only for a real change.
        /// </summary>
        private void SetZAxisRange(decimal bottom, decimal top)
        {
            try
            {
                if (bottom == this.zAxisRangeBottom && top == this.zAxisRangeTop)
                {
                    return;
                }

                this.zAxisRangeBottom = bottom;
                this.zAxisRangeTop = top;

                if (this.ZAxisRangeChanged != null)
                {
                    this.ZAxisRangeChanged(this, EventArgs.Empty);
                }
            }
            finally
            {
                // Runs even on the early return, so the range is always marked as expressed in the
                // current zCalib. ClipZAxisRange and ChangeCalibration rely on this mark.
                if (this.zClippingCalibration == null
                  || !this.zClippingCalibration.Equals(this.zCalib))
                {
                    this.zClippingCalibration = this.zCalib.Clone();
                }
            }
        }

        private void preferences_NumberOfDecimalDigitsChanged(object sender,
            EventArgs e)
        {
            // data is null before loading finishes and after Dispose, so the new digit count is
            // applied only while data exists.
            if (data != null)
            {
                this.data.ApplicationData.DecimalDigits
                    = this.appSetting.Preferences.NumberOfDecimalDigits;
            }
        }

        private void D3View_PropertyChanged(object sender,
            SettingPropertyChangedEventArgs e)
        {
            // Only a change of AxisLabelFont to a non-null font is copied to the viewer; other
            // settings changes are ignored here.
            if (e.ContainsPropertyName("AxisLabelFont")
                && this.appSetting.D3View.AxisLabelFont != null)
            {
                this.data.ApplicationData.Font
                    = this.appSetting.D3View.AxisLabelFont;
            }
        }

        private void ChangeCalibration(Calibration oldXYCalib, Calibration oldZCalib)
        {
            // Every non-null measurement result gets the current calibrations, so its values are
            // recomputed in the new units.
            foreach (IMeasurementResult mLine in results)
            {
                if (mLine != null)
                {
                    mLine.SetCalibration(xyCalib, zCalib);
                }
            }

            // The stored range is stale when it was recorded under a different Z calibration. A
            // unit change only converts the numbers, while any other change recomputes them from
            // the raw clip bounds, or from the full raw span when Z is not clipped.
            if (this.zClippingCalibration != null
              && !zClippingCalibration.Equals(zCalib))
            {
                if (this.zCalib.Unit != this.zClippingCalibration.Unit)
                {
                    this.zAxisRangeBottom = (decimal)Calibration.Convert(
                        (double)this.zAxisRangeBottom, this.zClippingCalibration.Unit, this.zCalib.Unit);
                    this.zAxisRangeTop = (decimal)Calibration.Convert(
                        (double)this.zAxisRangeTop, this.zClippingCalibration.Unit, this.zCalib.Unit);
                }
                else
                {
                    // Used when the unit is the same but the slope or intercept differs. Unlike
                    // ClipZAxisRange, no swap is done here, so with a negative slope the bottom
                    // can end up above the top.
                    int minZ = HeightData.MinValue;
                    int maxZ = 65535;
                    if (data.ApplicationData.ClippingData.ClipZ)
                    {
                        minZ = data.ApplicationData.ClippingData.MinZ;
                        maxZ = data.ApplicationData.ClippingData.MaxZ;
                    }

                    this.zAxisRangeBottom = (decimal)zCalib.GetCalibValue(minZ);
                    this.zAxisRangeTop = (decimal)zCalib.GetCalibValue(maxZ);
                }

                // Records the calibration the range is now expressed in. The fields are set
                // directly, without SetZAxisRange, so no ZAxisRangeChanged event is raised.
                this.zClippingCalibration = this.zCalib.Clone();
            }

            // イベント
            if (this.CalibrationChanged != null)
            {
                // Clones are passed so handlers cannot change the document's calibrations through
                // the event arguments.
                CalibrationChangedEventArgs e
                    = new CalibrationChangedEventArgs(
                        oldXYCalib.Clone(),
                        oldZCalib.Clone(),
                        xyCalib.Clone(),
                        zCalib.Clone());

                this.CalibrationChanged(this, e);
            }
        }

        private void ModelData_Change(object sender, D3ViewerModelDataChangedEventArgs e)
        {
            D3ViewerModelChangedData changedData = e.ChangedData;

            // This is an exact equality test, not a flag test. Only a change that reports exactly
            // height, mask and texture together rebuilds the resolution object.
            if (changedData == (D3ViewerModelChangedData.HeightData |
                D3ViewerModelChangedData.MaskData |
                D3ViewerModelChangedData.DibTexture))
            {
                data.ApplicationData.BeginUpdate();
                try
                {
                    // D3ViewerResolution をリセット。
                    ResolutionIndex ri = this.D3Resolution;
                    this.ResetD3ViewResolution();
                    this.D3Resolution = ri;
                }
                finally
                {
                    data.ApplicationData.EndUpdate();
                }
            }
        }

        private void dataEditing_Edited(object sender, EventArgs e)
        {
            // Re-raises the editing tracker's event with the document as the sender.
            if (this.DataEdited != null)
            {
                this.DataEdited(this, EventArgs.Empty);
            }
        }

        #endregion

        #region DataIO

        /// <summary>load data.</summary>
        /// <param name="_fileName">読み込むファイルのパス</param>
        /// <param name="_d2ImageSize">2Dビューに適した画像サイズ</param>
        /// <param name="_d3TextureImageSize">3Dビューの画模様用テクスチャ画像のサイズ</param>
        /// <param name="_initCondition">ビューの初期表示条件</param>
        /// <returns>読込成功</returns>
        private bool LoadData(string _fileName, Size _d2ImageSize, int _d3TextureImageSize, ID3ViewCondition _initCondition)
        {
            // A null result from the loader leaves data unassigned and makes Load return null.
            D3ViewerData dt = D3FileLoader.Load(_fileName, appSetting, _d2ImageSize, _d3TextureImageSize);
            if (dt == null)
            {
                return false;
            }

            this.data = dt;
            Initialize(_initCondition);

            return true;
        }

        #endregion

        private void Initialize(ID3ViewCondition initCondition)
        {
            // The unit display string is applied only when a factory instance exists.
            if (M3DFactory.Instance != null)
            {
                data.ModelData.CalibrationUnitDisplayString = AppProperties.CalibrationUnitDisplayString;
            }

            D3ViewConfig conf = AppProperties.M3DConfig.D3ViewConfig;

            // Units are applied to the model before xyCalib and zCalib are read from it further
            // down, so the document's calibrations already use the locked default units.
            if (AppProperties.M3DConfig.LockDocumentDefaultUnit)
            {
                // 設定された既定の単位を適用する
                CalibrationUtility.SetCalibrationUnit(
                    data.ModelData, appSetting.XYUnit, appSetting.ZUnit);
            }
            ResetD3ViewResolution();
            // The configured resolution index is applied after the resolution object has been made
            // to fit the current image or mask size.
            this.D3Resolution = conf.ResolutionIndex;
            data.ApplicationData.AxesNumberAutoMove = conf.IsAxesNumberAutoMove;
            // NOTE:矢印は表示しない
            data.ApplicationData.D3DispArrow = false;
            data.ApplicationData.D3AxesHideText = false;
            data.ApplicationData.SurfaceDrawingMethod = conf.SurfaceDrawingMethod;

            // The user's axis font is used unless the configuration fixes the font. The configured
            // font is scaled for the display, and when neither applies the viewer's font is left
            // as it is.
            if (!conf.AxesScaleFontFixed && appSetting.D3View.AxisLabelFont != null)
            {
                data.ApplicationData.Font = appSetting.D3View.AxisLabelFont;
            }
            else if (conf.AxesScaleFont != null)
            {
                data.ApplicationData.Font = M3DApplicationScale.ScaleFont(conf.AxesScaleFont);
            }

            data.ApplicationData.ScaleLineWidth = M3DApplicationScale.GetLineDrawingWidthF(1.0f);
            data.ApplicationData.D2ColorGuideMagnification = M3DApplicationScale.Magnification;

            data.ApplicationData.DecimalDigits = appSetting.Preferences.NumberOfDecimalDigits;

            // 設定の表示方式を適用
            if (conf.DisplayMode.HasValue)
            {
                DisplayMethods expectedMode = conf.DisplayMode.Value;
                if (data.ApplicationData.IsValidD3DispMode(expectedMode))
                {
                    data.ApplicationData.D3DispMode = conf.DisplayMode.Value;
                }
            }

            data.ApplicationData.ColorGuideStyle = conf.ColorGuideStyle;
            data.ApplicationData.D2ColorGuideAutoLocation = conf.D2ColorGuideAutoBounds;

            // Created before the XYCoordinate assignment below, which pushes the coordinate into
            // the results.
            results = new ResultCollection();

            resultFigureDrawers = new MeasurementResultDrawerMap();

            // Calibrations are read from the model once here; after this they change only through
            // this class's Set and Correct methods.
            xyCalib = new Calibration(data.ModelData.Calibration, data.ModelData.CalibrationUnit);
            zCalib = new Calibration(data.ModelData.GCalibration, data.ModelData.Offset, data.ModelData.GCalibrationUnit);
            // A separate clone, so later replacements of zCalib leave the original untouched.
            orgZCalib = zCalib.Clone();

            // A bottom-left origin starts at the last row, (0, ImageHeight - 1). Assigning through
            // the property also sets the axis offsets and raises XYCoordinateChanged.
            if (imageOrigin == ImageOrigin.TopLeft)
            {
                XYCoordinate = new ImageCoordinateData(ImageOrigin.TopLeft, new Point(0, 0));
            }
            else
            {
                XYCoordinate = new ImageCoordinateData(ImageOrigin.BottomLeft, new Point(0, data.ModelData.ImageHeight - 1));
            }

            // デフォルトのクリッピング
            if (appSetting.D3ViewZAxis.ZAxisFixed
              && initCondition != null && initCondition.ZRangeLow <= initCondition.ZRangeHi)
            {
                double hBottom = initCondition.ZRangeLow;
                double hTop = initCondition.ZRangeHi;

                if (initCondition.ZRangeUnit != zCalib.Unit)
                {
                    hBottom = Calibration.Convert(hBottom, initCondition.ZRangeUnit, zCalib.Unit);
                    hTop = Calibration.Convert(hTop, initCondition.ZRangeUnit, zCalib.Unit);
                }

                ClipZAxisRange((decimal)hBottom, (decimal)hTop);
            }
            else
            {
                // Otherwise the configured default applies: None turns clipping off and shows the
                // full raw span, MaxMinClipping clips to the data, and any other value leaves
                // clipping as loaded.
                D3ViewDefaultZClipping dzc = conf.DefaultZClipping;
                switch (dzc)
                {
                    case D3ViewDefaultZClipping.None:
                        if (data.ApplicationData.ClippingData.ClipZ)
                        {
                            data.ApplicationData.ClippingData.ClipZ = false;
                        }
                        // NOTE:以下の code は ResetZAxisRange() とほぼ同じ流れです。
                        double bottom = zCalib.GetCalibValue(HeightData.MinValue);
                        double top = zCalib.GetCalibValue(65535);
                        if (bottom > top)
                        {
                            // NOTE:逆向き
                            double w = top;
                            top = bottom;
                            bottom = w;
                        }
                        decimal zAxisBottomDisp = System.Decimal.MinValue;
                        decimal zAxisTopDisp = System.Decimal.MaxValue;
                        // Decimal に変換できない値の場合は変換時に例外が発生するため、
                        // その場合は Decimal の最小値・最大値を用いる。
                        try
                        {
                            zAxisBottomDisp = (decimal)bottom;
                        }
                        catch { }
                        try
                        {
                            zAxisTopDisp = (decimal)top;
                        }
                        catch { }
                        SetZAxisRange(zAxisBottomDisp, zAxisTopDisp);
                        break;

                    case D3ViewDefaultZClipping.MaxMinClipping:
                        ClipZAxisRange();
                        break;
                }
            }

            // データに加えられた変更点により D3ViewerResolution を適切な値にリセットさせる。
            data.ModelData.Change += this.ModelData_Change;
        }
    }
}
