/************************************************
アプリケーション設定
*************************************************/
using System;
using MiraTo.M3DApp;
using MiraTo.M3DApp.PointHeightEx.CircleMeasurement;
using MiraTo.M3DApp.PointHeightEx.LineIntersection;
using MiraTo.M3DApp.PointHeightEx.RelativePoint;
using System.Resources;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Geometry;
using MiraTo.M3DApp.AreaHeight;
using MiraTo.M3DApp.M3DProperties;
using Logging;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.SurfaceRoughness;
using MiraTo.M3DApp.Profile.Csv;
using MiraTo.M3DApp.Edit.LevelCorrection;
using MiraTo.M3DApp.Edit.NoiseCut;
using MiraTo.M3DApp.Edit.Smoothing;
using MiraTo.M3DApp.Edit.HeightDistortionCorrection;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DUI;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common;
using System.Runtime.CompilerServices;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Edit.OptoCombFilter;
using MiraTo.M3DApp.Edit.OptoCombCurvedSurfaceCorrection;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;


namespace MiraTo.M3DApp
{
    #region アプリケーション設定クラス
    /// <summary>
    /// アプリケーション設定クラス
    /// </summary>
    public class ApplicationSetting : System.ICloneable
    {
        /// <summary>
        /// 測定物厚さの補正用係数を取得、設定します。（内部利用のみの機能です）
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll, M3DApp.ExportImport
        /// </summary>
        public double ZCorrectionCoefficient { get; set;} = 1.0;


        /// <summary>
        /// プロファイル設定
        /// </summary>
        private readonly ProfileSetting profile;

        /// <summary>
        /// プロファイル3次元表示設定
        /// </summary>
        private readonly D3D2ProfileSetting d3d2Profile;

        /// <summary>
        /// プロファイルチャート設定
        /// </summary>
        private readonly ProfileChartSetting profileChart;

        /// <summary>
        /// プロファイルカーソル設定
        /// </summary>
        private readonly ProfileCursorSetting profileCursor;

        /// <summary>
        /// プロファイル計測設定
        /// </summary>
        private readonly ExtendProfileSetting extendProfile;

        /// <summary>
        /// ジオメトリ設定
        /// </summary>
        private GeometrySetting geometry;

        /// <summary>
        /// 領域高さ測定設定
        /// </summary>
        private AreaHeightSetting areaHeight;

        /// <summary>
        /// 円中心計測設定
        /// </summary>
        private CircleSetting circle;

        /// <summary>
        /// 直線交点計測設定
        /// </summary>
        private LineIntersectionSetting lineIntersection;

        /// <summary>
        /// 相対点高さ計測設定
        /// </summary>
        private RelativePointSetting relativePoint;

        /// <summary>
        /// 算術平均粗さ設定
        /// </summary>
        private SurfaceRoughnessSetting surfaceRoughness;

        /// <summary>
        /// 高さ測定設定
        /// </summary>
        private HeightMeasurementSetting heightMeasurement;

        /// <summary>
        /// 最近使ったファイルリスト
        /// </summary>
        private readonly RecentFiles recentFiles = new RecentFiles();

        /// <summary>
        /// 環境設定
        /// </summary>
        private readonly PreferenceSetting preferences;

        /// <summary>
        /// CSVプロファイル設定
        /// </summary>
        private readonly ProfileCsvSetting profileCsv;

        /// <summary>
        /// 水平出し設定
        /// </summary>
        private LevelCorrectionSetting levelCorrection;

        /// <summary>
        /// ノイズカット設定
        /// </summary>
        private NoiseCutSetting noiseCut;

        /// <summary>
        /// スムージング設定
        /// </summary>
        private SmoothingSetting smoothing;

        /// <summary>
        /// 高さ変形補正(高さ補正)設定
        /// </summary>
        private HeightDistortionCorrectionSetting heightDistortionCorrection;

        /// <summary>
        /// 3D表示設定
        /// </summary>
        private D3ViewSetting d3View;

        /// <summary>
        /// 3D表示角度設定
        /// </summary>
        private D3ViewAngleSettings d3ViewAngle;

        /// <summary>
        /// Z軸表示設定
        /// </summary>
        private D3ViewZAxisSetting d3ViewZAxis;

        /// <summary>
        /// ラベル設定
        /// </summary>
        private MeasurementResultLabelSetting measurementResultLabel = new  MeasurementResultLabelSetting();

        /// <summary>
        /// CSVエクスポート設定
        /// </summary>
        private MeasurementResultCsvSetting measurementResultCsv;

        /// <summary>
        /// 円の中心計測設定
        /// </summary>
        private CenterOfCircleProfileSettings centerOfCircleProfile;

        /// <summary>
        /// 単位系設定
        /// </summary>
        private CalibrationUnitSetting calibrationUnit;

        /// <summary>
        /// CSV 3Dファイルの読込設定
        /// </summary>
        private Csv3DFileLoadSettings csv3DFileLoad;

        /// <summary>
        /// ZRP, ZMXファイル読み込み設定
        /// </summary>
        private D3FileLoadSettings zrpFileLoad;

        /// <summary>
        /// 光コム除去設定
        /// </summary>
        private OptoCombFilterSettings optoCombFilter;

        /// <summary>
        /// 光コムうねり除去設定
        /// </summary>
        private OptoCombCurvedSurfaceCorrectionSettings optoCombCurvedSurfaceCorr;

        /// <summary>
        /// リスト表示する計測結果の設定
        /// </summary>
        private MeasurementResultListColumnSettings measurementResultListColumns;



        /// <summary>
        /// DocumentFormSetting設定
        /// </summary>
        public IDocumentFormSetting DocumentFormSetting { get;}


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ApplicationSetting() : this(new DocumentFormSetting())
        {
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ApplicationSetting(IDocumentFormSetting documentFormSetting)
        {
            // Each setting object is created once here. Copy, Reload and Reset later fill these
            // same instances in place rather than replacing them, so a reference taken from a
            // getter keeps reflecting later loads. Only the five notifying setters, the D3View
            // setter and the protected MeasurementResultCsv setter can swap an instance out.
            this.profile = new ProfileSetting();
            this.d3d2Profile = new D3D2ProfileSetting();
            this.profileChart = new ProfileChartSetting();
            this.profileCursor = new ProfileCursorSetting();
            this.extendProfile = new ExtendProfileSetting();
            this.geometry = new GeometrySetting();
            this.areaHeight = new AreaHeightSetting();
            this.circle = new CircleSetting();
            this.lineIntersection = new LineIntersectionSetting();
            this.relativePoint = new RelativePointSetting();
            this.surfaceRoughness = new SurfaceRoughnessSetting();
            this.heightMeasurement = new HeightMeasurementSetting();
            this.preferences = new PreferenceSetting();
            this.profileCsv = new ProfileCsvSetting();
            this.levelCorrection = new LevelCorrectionSetting();
            this.noiseCut = new NoiseCutSetting();
            this.smoothing = new SmoothingSetting();
            this.heightDistortionCorrection = new HeightDistortionCorrectionSetting();
            this.d3ViewAngle = new D3ViewAngleSettings();
            this.d3ViewZAxis = new D3ViewZAxisSetting();
            this.d3View = new D3ViewSetting();
            this.measurementResultCsv = new MeasurementResultCsvSetting();
            this.centerOfCircleProfile = new CenterOfCircleProfileSettings();
            this.calibrationUnit = new CalibrationUnitSetting();
            this.csv3DFileLoad = new Csv3DFileLoadSettings();
            this.zrpFileLoad = new D3FileLoadSettings();
            this.optoCombFilter = new OptoCombFilterSettings();
            this.optoCombCurvedSurfaceCorr = new OptoCombCurvedSurfaceCorrectionSettings();
            this.measurementResultListColumns = new MeasurementResultListColumnSettings();

            // This stays null if a caller passes null to this constructor. Copy, Reload and Save
            // all reach it through null-conditional calls, so a missing form setting just skips
            // that step.
            this.DocumentFormSetting = documentFormSetting;
        }

        /// <summary>
        /// Raised by the AreaHeight setter after the new object is stored, with this instance as
        /// sender and EventArgs.Empty. Editing the existing AreaHeightSetting through the getter
        /// does not raise it, and neither do Copy, Reload and Reset, which update the object in
        /// place.
        /// </summary>
        public event EventHandler ChangedAreaHeightSetting;

        /// <summary>
        /// Raised only by the SurfaceRoughness setter; in-place changes to the current object go
        /// unannounced.
        /// </summary>
        public event EventHandler ChangedSurfaceRoughnessSetting;

        /// <summary>
        /// Raised only by the HeightMeasurement setter, after the new object is in place.
        /// </summary>
        public event EventHandler ChangedHeightMeasurementSetting;

        /// <summary>
        /// Raised only by the Circle setter.
        /// </summary>
        public event EventHandler ChangedCircleSetting;

        /// <summary>
        /// Raised only by the LineIntersection setter.
        /// </summary>
        public event EventHandler ChangedLineIntersectionSetting;

        /// <summary>
        /// プロファイル設定を取得します。
        ///   
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public ProfileSetting Profile
        {
            // Returns the readonly instance built in the constructor. Callers change it in place,
            // and Copy and Reload overwrite its contents, never the reference.
            get
            {
                return profile;
            }
        }

        /// <summary>
        /// プロファイル3D設定を取得します。
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public D3D2ProfileSetting D3D2Profile
        {
            // Same fixed-instance rule as Profile: the readonly field cannot be reassigned, so
            // every caller sees the one object that Copy and Reload update.
            get
            {
                return d3d2Profile;
            }
        }

        /// <summary>
        /// プロファイルチャート設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public ProfileChartSetting ProfileChart
        {
            // Its label font does not survive a Reload on its own. Reload first overwrites the
            // stored chart label font with the extend-profile label font whenever the two differ,
            // so the chart always comes back with that font.
            get
            {
                return profileChart;
            }
        }

        /// <summary>
        /// プロファイルカーソル設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// <returns>プロファイルカーソル設定</returns>
        /// </summary>
        public ProfileCursorSetting ProfileCursor
        {
            // A fixed instance, copied, reloaded, reset and saved with the rest.
            get
            {
                return profileCursor;
            }
        }

        /// <summary>
        /// プロファイル計測設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public ExtendProfileSetting ExtendProfile
        {
            // The label font stored for this setting also becomes the profile chart's label font
            // during every Reload.
            get
            {
                return extendProfile;
            }
        }

        /// <summary>
        /// ジオメトリ設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public GeometrySetting Geometry
        {
            // There is no setter, and the field is assigned only in the constructor. So this
            // reference stays the same for the object's whole lifetime, even though the field is
            // not readonly.
            get
            {
                return geometry;
            }
        }

        /// <summary>
        /// 領域高さ測定設定を取得、設定します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public AreaHeightSetting AreaHeight
        {
            get
            {
                return this.areaHeight;
            }
            // Stores the caller's object as is, with no copy and no null check, so the caller and
            // this setting then share it. The value must not be null, because Copy, Reload and
            // Save call methods on this field.
            set
            {
                this.areaHeight = value;

                //// 領域高さ測定設定変更イベントを発行する
                if (this.ChangedAreaHeightSetting != null)
                {
                    // Handlers run synchronously after the field has changed, so reading
                    // AreaHeight inside a handler already returns the new object.
                    this.ChangedAreaHeightSetting(this, EventArgs.Empty);
                }
            }
        }        

        /// <summary>
        /// 円計測設定を取得、設定します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public CircleSetting Circle
        {
            get
            {
                return this.circle;
            }
            // Same replace-then-notify order as AreaHeight; the old object is simply dropped.
            set
            {
                this.circle = value;

                // 円計測設定変更イベントを発行する
                if (this.ChangedCircleSetting != null)
                {
                    this.ChangedCircleSetting(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 直線交点計測設定を取得、設定します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public LineIntersectionSetting LineIntersection
        {
            get
            {
                return lineIntersection;
            }
            // None of the notifying setters compare old and new values, so assigning the object
            // that is already stored still raises the event.
            set
            {
                lineIntersection = value;

                // 直線交点計測設定変更イベントを発行する
                if (ChangedLineIntersectionSetting != null)
                {
                    ChangedLineIntersectionSetting(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 相対点高さ計測設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public RelativePointSetting RelativePoint
        {
            // Unlike Circle and LineIntersection, this has no setter. It can only be changed by
            // editing the returned object or through Copy, Reload and Reset.
            get
            {
                return this.relativePoint;
            }
        }


        /// <summary>
        /// 算術平均粗さ設定を取得、設定します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public SurfaceRoughnessSetting SurfaceRoughness
        {
            get
            {
                return surfaceRoughness;
            }
            // Same replace-then-notify order as AreaHeight, raising
            // ChangedSurfaceRoughnessSetting.
            set
            {
                surfaceRoughness = value;

                // 算術平均粗さ設定変更イベントを発行する
                if (ChangedSurfaceRoughnessSetting != null)
                {
                    ChangedSurfaceRoughnessSetting(this, EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// 高さ測定設定を取得、設定します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public HeightMeasurementSetting HeightMeasurement
        {
            get
            {
                return this.heightMeasurement;
            }
            // Same replace-then-notify order, raising ChangedHeightMeasurementSetting.
            set
            {
                this.heightMeasurement = value;

                // 高さ測定設定変更イベントを発行する
                if (this.ChangedHeightMeasurementSetting != null)
                {
                    this.ChangedHeightMeasurementSetting(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 最近使ったファイルリストを取得します。
        /// </summary>
        internal RecentFiles RecentFiles
        {
            // Internal, so only this assembly can reach the list. It is copied, reloaded, reset
            // and saved together with the public settings.
            get
            {
                return this.recentFiles;
            }
        }

        /// <summary>
        /// 環境設定を取得します。
        /// </summary>
        public PreferenceSetting Preferences
        {
            // A fixed instance; within this class its values reach the store only through Save.
            get
            {
                return this.preferences;
            }
        }

        /// <summary>
        /// プロファイルCSV設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public ProfileCsvSetting ProfileCsv
        {
            get
            {
                return this.profileCsv;
            }
        }

        /// <summary>
        /// XY方向の単位系を取得、設定します。
        /// 
        /// 未設定の場合はnullとなります。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public CalibrationUnit? XYUnit
        {
            // There is no field of its own: reads and writes pass straight to calibrationUnit. So
            // this value is copied, reloaded and saved through that object rather than separately.
            get { return calibrationUnit.XYUnit; }
            set { calibrationUnit.XYUnit = value; }
        }

        /// <summary>
        /// Z方向の単位系を取得、設定します。
        /// 
        /// 未設定の場合はnullとなります。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public CalibrationUnit? ZUnit
        {
            // Same pass-through to calibrationUnit as XYUnit.
            get { return calibrationUnit.ZUnit; }
            set { calibrationUnit.ZUnit = value; }
        }

        /// <summary>
        /// 水平出し設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public LevelCorrectionSetting LevelCorrection
        {
            // The four editing settings that follow (level correction, noise cut, smoothing,
            // height distortion correction) have getters only. Each field is set once in the
            // constructor and then filled in place.
            get
            {
                return levelCorrection;
            }
        }

        /// <summary>
        /// ノイズカット設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public NoiseCutSetting NoiseCut
        {
            get
            {
                return noiseCut;
            }
        }

        /// <summary>
        /// スムージング設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public SmoothingSetting Smoothing
        {
            get
            {
                return smoothing;
            }
        }

        /// <summary>
        /// 高さ変形補正(高さ補正)設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public HeightDistortionCorrectionSetting HeightDistortionCorrection
        {
            get
            {
                return heightDistortionCorrection;
            }
        }

        /// <summary>
        /// 3D表示設定を取得、設定します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public D3ViewSetting D3View
        {
            get
            {
                return d3View;
            }
            // Unlike the measurement setters, replacing the 3D view setting raises no event, so
            // nothing is told when the object is swapped. The value must not be null, for the same
            // reason as in AreaHeight.
            set
            {
                d3View = value;
            }
        }

        /// <summary>
        /// 3D表示角度設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public D3ViewAngleSettings D3ViewAngle
        {
            get
            {
                return d3ViewAngle;
            }
        }

        /// <summary>
        /// Z軸表示設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public D3ViewZAxisSetting D3ViewZAxis
        {
            get
            {
                return d3ViewZAxis;
            }
        }


        /// <summary>
        /// ラベル設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public MeasurementResultLabelSetting MeasurementResultLabel
        {
            // Its field is created by an initializer rather than in the constructor, so it exists
            // even before the constructor body runs.
            get { return measurementResultLabel; }
        }

        /// <summary>
        /// CSVエクスポート設定を取得します。
        /// 
        /// 変更時 : MiraToCore.Dll
        /// 編集時 : M3DApp.Dll
        /// 表示時 : M3DApp.Dll
        /// </summary>
        public MeasurementResultCsvSetting MeasurementResultCsv
        {
            get
            {
                return measurementResultCsv;
            }
            // Protected, so only a derived setting class can swap in a different CSV export
            // object; everyone else can only read it.
            protected set
            {
                measurementResultCsv = value;
            }
        }

        /// <summary>
        /// 円の中心計測設定を取得します。
        /// </summary>
        public CenterOfCircleProfileSettings CenterOfCircleProfile
        {
            get
            {
                return centerOfCircleProfile;
            }
        }



        public Csv3DFileLoadSettings Csv3DFileLoadSettings
        {
            get { return csv3DFileLoad; }
        }

        /// <summary>
        /// Exposes the D3FileLoadSettings field under a different property name. Like
        /// Csv3DFileLoadSettings, it is reloaded and saved by the protected methods below.
        /// </summary>
        public D3FileLoadSettings ZrpFileLoadSettings
        {
            get { return zrpFileLoad; }
        }

        /// <summary>
        /// 光コムフィルタ設定を取得します。
        /// </summary>
        public OptoCombFilterSettings OptoCombFilterSettings
        {
            get{ return optoCombFilter; }
        }

        /// <summary>
        /// 光コムうねり除去設定を取得します。
        /// </summary>
        public OptoCombCurvedSurfaceCorrectionSettings OptoCombCurvedSurfaceCorrSettings
        {
            get { return optoCombCurvedSurfaceCorr;}
        }



        /// <summary>
        /// リスト表示する計測結果の設定を取得します。
        /// </summary>
        public MeasurementResultListColumnSettings MeasurementResultListColumns
        {
            // Reloaded and saved with the rest; during Reset it is reloaded by the closing Reload
            // call.
            get { return measurementResultListColumns; }
        }


        #region Reload/Reset

        /// <summary>
        /// ユーザー設定ファイルから再読込します。
        /// </summary>
        public void Reload()
        {
            // Each call opens a fresh wrapper, hands it to the protected overload and disposes it
            // when that returns or throws, so no wrapper outlives the call.
            using (SettingsWrapper settings = M3DSettings.CreateNew())
            {
                this.Reload(settings);
            }
        }

        /// <summary>
        /// ユーザー設定ファイルを初期化し、各設定オブジェクトを再読込します。
        /// </summary>
        public void Reset()
        {
            // Uses its own fresh wrapper. The protected Reset both resets the store and reloads
            // every object before the wrapper is disposed.
            using (SettingsWrapper settings = M3DSettings.CreateNew())
            {
                this.Reset(settings);
            }
        }

        /// <summary>
        /// 各設定オブジェクトのデータをユーザー設定ファイルに保存します。
        /// </summary>
        public void Save()
        {
            // Like Reload and Reset, Save creates its own wrapper through M3DSettings.CreateNew,
            // so no wrapper is shared between the three.
            using (SettingsWrapper settings = M3DSettings.CreateNew())
            {
                // ファイルを取り直して全ての設定を保存
                settings.Reload();
                // The wrapper is refreshed from the file first, so store entries that no setting
                // object writes keep the values just read from disk.
                this.Save(settings);
            }
        }

        /// <summary>
        /// 指定したアプリケーション設定オブジェクトと同じ値を持つ
        /// 新しいアプリケーション設定オブジェクトを作成し、
        /// その値を返します。
        /// </summary>
        public virtual object Clone()
        {
            // Builds a plain ApplicationSetting with a new DocumentFormSetting, whatever the
            // runtime type of this object. A derived class that needs a clone of its own type must
            // override this virtual method.
            ApplicationSetting setting = new ApplicationSetting();
            // Copy then fills the new instance's own objects, so the clone holds separate setting
            // objects rather than the source's references.
            setting.Copy(this);
            return setting;
        }

        /// <summary>
        /// Copies into the objects this instance already holds instead of assigning references.
        /// References handed out by the getters therefore stay valid, and none of the Changed
        /// events fire. src must not be null.
        /// </summary>
        public virtual void Copy(ApplicationSetting src)
        {
            this.profile.Copy(src.profile);
            this.d3d2Profile.Copy(src.d3d2Profile);
            this.profileCursor.Copy(src.profileCursor);
            this.profileChart.Copy(src.profileChart);
            this.extendProfile.Copy(src.extendProfile);
            this.geometry.Copy(src.geometry);
            this.areaHeight.Copy(src.areaHeight);
            this.circle.Copy(src.circle);
            this.lineIntersection.Copy(src.lineIntersection);
            this.relativePoint.Copy(src.relativePoint);
            this.surfaceRoughness.Copy(src.surfaceRoughness);
            this.heightMeasurement.Copy(src.heightMeasurement);
            this.recentFiles.Copy(src.recentFiles);
            this.preferences.Copy(src.preferences);
            this.profileCsv.Copy(src.profileCsv);
            this.levelCorrection.Copy(src.levelCorrection);
            this.noiseCut.Copy(src.noiseCut);
            this.smoothing.Copy(src.smoothing);
            // Reads the source through the HeightDistortionCorrection property, which returns the
            // same field the other lines read directly.
            this.heightDistortionCorrection.Copy(src.HeightDistortionCorrection);
            this.d3View.Copy(src.d3View);
            this.d3ViewAngle.Copy(src.d3ViewAngle);
            this.d3ViewZAxis.Copy(src.d3ViewZAxis);
            this.measurementResultLabel.Copy(src.measurementResultLabel);
            this.measurementResultCsv.Copy(src.measurementResultCsv);
            this.centerOfCircleProfile.Copy(src.centerOfCircleProfile);
            this.calibrationUnit.Copy(src.calibrationUnit);
            this.optoCombFilter.Copy(src.optoCombFilter);
            this.optoCombCurvedSurfaceCorr.Copy(src.optoCombCurvedSurfaceCorr);
            this.measurementResultListColumns.Copy(src.measurementResultListColumns);

            // Skipped when this instance has no form setting; a null on the source side is passed
            // to the form setting's Copy as is.
            this.DocumentFormSetting?.Copy(src.DocumentFormSetting);

            this.ZCorrectionCoefficient = src.ZCorrectionCoefficient;
        }

        #endregion Reload/Reset


        /// <summary>
        /// Refreshes the wrapper from the store, aligns one stored font, then lets every setting
        /// object read its values from that wrapper. Reset also calls this as its last step, so an
        /// override of this method runs there too.
        /// </summary>
        protected virtual void Reload(SettingsWrapper setting)
        {
            // 導入時に再読み込みしているソース
            setting.Reload();

            // プロファイルチャートラベルフォントをプロファイル計測結果ラベルフォントに合わせる
            if (setting.ProfileChart_LabelFont == null || !setting.ProfileChart_LabelFont.Equals(setting.ExtendProfile_LabelFont))
            {
                // Example: if the stored chart font is null, or 9 pt while the extend-profile font
                // is 10 pt, the chart entry becomes the 10 pt font. This must stay ahead of
                // profileChart.Reload below so the chart reads the aligned value. The change is
                // made on the wrapper only, and nothing in this method calls setting.Save.
                setting.ProfileChart_LabelFont = setting.ExtendProfile_LabelFont;
            }

            // Each object reads its own entries from the one refreshed wrapper, so they all see
            // the same snapshot of the store.
            this.profile.Reload(setting);
            this.d3d2Profile.Reload(setting);
            this.profileCursor.Reload(setting);
            this.profileChart.Reload(setting);
            this.extendProfile.Reload(setting);
            this.geometry.Reload(setting);
            this.areaHeight.Reload(setting);
            this.circle.Reload(setting);
            this.lineIntersection.Reload(setting);
            this.relativePoint.Reload(setting);
            this.surfaceRoughness.Reload(setting);
            this.heightMeasurement.Reload(setting);
            this.recentFiles.Reload(setting);
            this.preferences.Reload(setting);
            this.profileCsv.Reload(setting);
            this.levelCorrection.Reload(setting);
            this.noiseCut.Reload(setting);
            this.smoothing.Reload(setting);
            this.heightDistortionCorrection.Reload(setting);
            this.d3View.Reload(setting);
            this.d3ViewAngle.Reload(setting);
            this.d3ViewZAxis.Reload(setting);
            this.measurementResultLabel.Reload(setting);
            this.centerOfCircleProfile.Reload(setting);
            this.measurementResultCsv.Reload(setting);
            this.calibrationUnit.Reload(setting);
            this.csv3DFileLoad.Reload(setting);
            this.zrpFileLoad.Reload(setting);
            this.optoCombFilter.Reload(setting);
            this.optoCombCurvedSurfaceCorr.Reload(setting);
            this.measurementResultListColumns.Reload(setting);

            // The form setting reads after the others, and only when one was supplied.
            this.DocumentFormSetting?.Reload(setting);

            // The coefficient is a plain value on the wrapper, so it is read directly rather than
            // through a setting object.
            this.ZCorrectionCoefficient = setting.ZCorrectionCoefficient;  
        }

        /// <summary>
        /// Resets the store, reloads most setting objects from it, then hands over to Reload. The
        /// objects listed here therefore read the store twice, and the rest read it once.
        /// </summary>
        protected virtual void Reset(SettingsWrapper setting)
        {
            setting.Reset();

            this.profile.Reload(setting);
            this.d3d2Profile.Reload(setting);
            this.profileCursor.Reload(setting);
            this.profileChart.Reload(setting);
            this.extendProfile.Reload(setting);
            this.geometry.Reload(setting);
            this.areaHeight.Reload(setting);
            this.circle.Reload(setting);
            this.lineIntersection.Reload(setting);
            this.relativePoint.Reload(setting);
            this.surfaceRoughness.Reload(setting);
            this.heightMeasurement.Reload(setting);
            this.recentFiles.Reload(setting);
            this.preferences.Reload(setting);
            this.profileCsv.Reload(setting);
            this.levelCorrection.Reload(setting);
            this.noiseCut.Reload(setting);
            this.smoothing.Reload(setting);
            this.heightDistortionCorrection.Reload(setting);
            this.d3View.Reload(setting);
            this.d3ViewAngle.Reload(setting);
            this.d3ViewZAxis.Reload(setting);
            this.measurementResultLabel.Reload(setting);
            this.centerOfCircleProfile.Reload(setting);
            this.measurementResultCsv.Reload(setting);
            this.calibrationUnit.Reload(setting);
            this.optoCombFilter.Reload(setting);
            this.optoCombCurvedSurfaceCorr.Reload(setting);
            this.ZCorrectionCoefficient = setting.ZCorrectionCoefficient;

            // The closing Reload refreshes the wrapper from the store again and reapplies the
            // chart font alignment. It then reloads every object, including the file-load,
            // list-column and form settings that the pass above leaves out.
            this.Reload(setting);
        }

        /// <summary>
        /// Each object writes into the wrapper, followed by the form setting and the coefficient.
        /// The store itself is written only by the final setting.Save call, after all of them have
        /// finished.
        /// </summary>
        protected virtual void Save(SettingsWrapper setting)
        {
            this.profile.Save(setting);
            this.d3d2Profile.Save(setting);
            this.profileCursor.Save(setting);
            this.profileChart.Save(setting);
            this.extendProfile.Save(setting);
            this.geometry.Save(setting);
            this.areaHeight.Save(setting);
            this.circle.Save(setting);
            this.lineIntersection.Save(setting);
            this.relativePoint.Save(setting);
            this.surfaceRoughness.Save(setting);
            this.heightMeasurement.Save(setting);
            this.recentFiles.Save(setting);
            this.preferences.Save(setting);
            this.profileCsv.Save(setting);
            this.levelCorrection.Save(setting);
            this.noiseCut.Save(setting);
            this.smoothing.Save(setting);
            this.heightDistortionCorrection.Save(setting);
            this.d3View.Save(setting);
            this.d3ViewAngle.Save(setting);
            this.d3ViewZAxis.Save(setting);
            this.measurementResultLabel.Save(setting);
            this.centerOfCircleProfile.Save(setting);
            this.measurementResultCsv.Save(setting);
            this.calibrationUnit.Save(setting);
            this.csv3DFileLoad.Save(setting);
            this.zrpFileLoad.Save(setting);
            this.optoCombFilter.Save(setting);
            this.optoCombCurvedSurfaceCorr.Save(setting);
            this.measurementResultListColumns.Save(setting);

            // Written only when a form setting was supplied.
            this.DocumentFormSetting?.Save(setting);

            // Mirrors the direct read of the coefficient in Reload.
            setting.ZCorrectionCoefficient = this.ZCorrectionCoefficient;

            // 例外がないか検査後に設定を保存（途中でエラーが起こった場合、全く保存しない）
            setting.Save();
        }

   }
    #endregion アプリケーション設定クラス

}
