/*
 * Gives the rest of the application typed access to its stored preferences. Every public
 * forwarding property passes its get and set straight to one Settings object, created in the
 * constructor and held for the wrapper's lifetime. The wrapper adds no validation, clamping or
 * unit conversion. Only two members change a value's shape: the colour guide bounds are turned
 * into and out of comma-separated text, and the main window state into and out of an enum name.
 * Three preview-window rectangles are plain auto-properties on the wrapper, so the Settings object
 * never sees them. Save, Reload and Reset just call the store's methods of the same names.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DApp.Properties;

namespace MiraTo.M3DApp.M3DProperties
{
    /// <summary>
    /// Setting管理するラッパークラス
    /// </summary>
    public class SettingsWrapper : IDisposable
    {
        /// <summary>
        /// Setting
        /// </summary>
        private readonly Settings setting;

        /// <summary>
        /// スムージング設定プレビュー画面のサイズ
        /// </summary>
        public virtual Rectangle SmoothingPreviewFormBounds { get; set; } = Rectangle.Empty;

        /// <summary>
        /// ノイズカット設定プレビュー画面のサイズ
        /// </summary>
        public virtual Rectangle NoiseCutPreviewFormBounds { get; set; } = Rectangle.Empty;

        /// <summary>
        /// レベル補正設定プレビュー画面のサイズ
        /// </summary>
        public virtual Rectangle LevelCorrectionPreviewFormBounds { get; set; } = Rectangle.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingsWrapper()
        {
            // Each wrapper builds its own Settings object, and every forwarding property below
            // reads and writes only that instance. Two wrappers therefore hold two separate
            // objects, and this class does nothing to carry a value set through one of them over
            // to the other. The field is readonly, so the instance cannot be swapped after
            // construction. Changing the source means changing this line.
            setting = new Settings();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public virtual void Dispose()
        {
            /* 使わないけど念のため置いとく*/
        }

        /// <summary>
        /// 測定結果ラベルの表示
        /// </summary>
        public bool ProfileResultLabelVisible
        {
            // Like every plain forwarding property in this class, the getter returns whatever the
            // store currently holds and the setter writes the given value into the store
            // unchanged. The wrapper raises no event and records nothing on a change, so code that
            // must react to a new value has to be told by the caller that set it.
            get => setting.ProfileResultLabelVisible;
            set => setting.ProfileResultLabelVisible = value;
        }

        /// <summary>
        /// ポイントの高さラベルの表示
        /// </summary>
        public bool ProfilePointHeightLabelVisible
        {
            // This flag is stored as its own entry. Changing it has no effect on
            // ProfileResultLabelVisible or on any other label flag.
            get => setting.ProfilePointHeightLabelVisible;
            set => setting.ProfilePointHeightLabelVisible = value;
        }

        /// <summary>
        /// 横線の表示
        /// </summary>
        public bool ProfileLineHorizontalCursorVisible
        {
            // The horizontal and vertical cursor flags are independent booleans. Turning one on
            // leaves the other as it was, and both may be false or both true at the same time.
            get => setting.ProfileLineHorizontalCursorVisible;
            set => setting.ProfileLineHorizontalCursorVisible = value;
        }

        /// <summary>
        /// 縦線の表示
        /// </summary>
        public bool ProfileLineVerticalCursorVisible
        {
            get => setting.ProfileLineVerticalCursorVisible;
            set => setting.ProfileLineVerticalCursorVisible = value;
        }

        /// <summary>
        /// 断面csv固定ピッチ高さ
        /// </summary>
        public bool ProfileCsvPitch
        {
            // The boolean only records whether the fixed pitch is wanted. The pitch amount and its
            // unit are kept in the next two entries and are stored even while this flag is false.
            // Turning the flag back on therefore finds the last amount and unit still in place.
            get => setting.ProfileCsvPitch;
            set => setting.ProfileCsvPitch = value;
        }

        /// <summary>
        /// 断面csv固定ピッチ高さ値
        /// </summary>
        public double ProfileCsvPitchValue
        {
            // Stored as a bare number whose meaning depends on ProfileCsvPitchUnit. No conversion
            // happens here, so a stored 5 means 5 of whatever unit the unit entry names. If a
            // caller changes the unit without rescaling this number, the pitch it later reads back
            // also changes.
            get => setting.ProfileCsvPitchValue;
            set => setting.ProfileCsvPitchValue = value;
        }

        /// <summary>
        /// 断面csvピッチの単位
        /// </summary>
        public string ProfileCsvPitchUnit
        {
            // Any text is accepted and returned unchanged, including an empty or unknown unit
            // name. Mapping the text to a real unit is left to whoever reads it.
            get => setting.ProfileCsvPitchUnit;
            set => setting.ProfileCsvPitchUnit = value;
        }

        /// <summary>
        /// 断面csvの出力の高さオプション（0 ： +　選択面の高さ値　/　1 ： - 選択面の高さ値　/　2 ： ＋　任意
        /// </summary>
        public int ProfileCsvHeightOffset
        {
            // Any int is passed through, not only the option codes listed in the summary. A reader
            // that switches on this value has to handle numbers outside that list itself, because
            // nothing here rejects them.
            get => setting.ProfileCsvHeightOffset;
            set => setting.ProfileCsvHeightOffset = value;
        }

        /// <summary>
        /// 断面csv高低差さのオプション角での値
        /// </summary>
        public double ProfileCsvOptionalHeightOffsetValue
        {
            // The value and the unit entry below are stored whatever the option code in
            // ProfileCsvHeightOffset is. The wrapper never consults that code, so choosing another
            // option does not clear this number.
            get => setting.ProfileCsvOptionalHeightOffsetValue;
            set => setting.ProfileCsvOptionalHeightOffsetValue = value;
        }

        /// <summary>
        /// 断面csv高低差さのオプション角での単位
        /// </summary>
        public string ProfileCsvOptionalHeightOffsetUnit
        {
            get => setting.ProfileCsvOptionalHeightOffsetUnit;
            set => setting.ProfileCsvOptionalHeightOffsetUnit = value;
        }

        /// <summary>
        /// 断面csv出力の座標をグラフ座標に変化するタイプ
        /// </summary>
        public bool ProfileCsvOutputGraphXY
        {
            // Kept as a simple on/off entry. The wrapper performs no coordinate change itself; the
            // flag only records the choice for the code that writes the CSV.
            get => setting.ProfileCsvOutputGraphXY;
            set => setting.ProfileCsvOutputGraphXY = value;
        }

        /// <summary>
        /// 断面図のスライサーカラー
        /// </summary>
        public Color D3Profile_SlicerColor
        {
            // A Color value already carries its own alpha channel, and the slicer alpha is also
            // kept as a separate int in the next property. The wrapper never merges the two, so
            // the reading code decides which one governs the drawn colour.
            get => setting.D3Profile_SlicerColor;
            set => setting.D3Profile_SlicerColor = value;
        }

        /// <summary>
        /// 断面図のスライサーα
        /// </summary>
        public int D3Profile_SlicerAlpha
        {
            // Any int is forwarded, including values outside 0 to 255. If such a value later
            // reaches Color.FromArgb as the alpha argument, that call throws ArgumentException, so
            // a caller combining it with the colour should range-check it first.
            get => setting.D3Profile_SlicerAlpha;
            set => setting.D3Profile_SlicerAlpha = value;
        }

        //CursorSetting
        /// <summary>
        /// 2D断像の直線の幅
        /// </summary>
        public int D2Profile_LineWidth
        {
            // Widths are stored as entered. Zero or negative widths are not rejected here, so a
            // pen or drawing routine that reads this value has to handle them.
            get => setting.D2Profile_LineWidth;
            set => setting.D2Profile_LineWidth = value;
        }

        /// <summary>
        /// 2D断像の直線の色
        /// </summary>
        public Color D2Profile_LineColor
        {
            // The normal and the selected line colours are separate entries. Changing one never
            // touches the other, even when both currently hold the same colour.
            get => setting.D2Profile_LineColor;
            set => setting.D2Profile_LineColor = value;
        }

        /// <summary>
        /// 2D断像の選択した時の直線の色
        /// </summary>
        public Color D2Profile_SelectedLineColor
        {
            // Read in place of D2Profile_LineColor for a selected line, going by the two
            // summaries. The wrapper does not enforce the pairing; each colour is just stored.
            get => setting.D2Profile_SelectedLineColor;
            set => setting.D2Profile_SelectedLineColor = value;
        }

        /// <summary>
        /// 2D断像の直接選択の色
        /// </summary>
        public Color D2Profile_ProfileColor
        {
            get => setting.D2Profile_ProfileColor;
            set => setting.D2Profile_ProfileColor = value;
        }

        /// <summary>
        /// 2D断像の角度の色
        /// </summary>
        public Color D2Profile_AngleColor
        {
            // The colour and width for each 2D figure kind (angle, radius, step, width) are kept
            // as independent pairs. Nothing here links a colour to its width, so a pair may be
            // half-updated if a caller sets only one of the two.
            get => setting.D2Profile_AngleColor;
            set => setting.D2Profile_AngleColor = value;
        }

        /// <summary>
        /// 2D断像の角度の幅
        /// </summary>
        public int D2Profile_AngleWidth
        {
            get => setting.D2Profile_AngleWidth;
            set => setting.D2Profile_AngleWidth = value;
        }

        /// <summary>
        /// 2D断像の半径の色
        /// </summary>
        public Color D2Profile_RadiusColor
        {
            get => setting.D2Profile_RadiusColor;
            set => setting.D2Profile_RadiusColor = value;
        }

        /// <summary>
        /// 2D断像の半径の幅
        /// </summary>
        public int D2Profile_RadiusWidth
        {
            // Like the other widths, a radius width of zero or less is stored without complaint.
            get => setting.D2Profile_RadiusWidth;
            set => setting.D2Profile_RadiusWidth = value;
        }

        /// <summary>
        /// 2D断像の段差の色
        /// </summary>
        public Color D2Profile_StepHighColor
        {
            get => setting.D2Profile_StepHighColor;
            set => setting.D2Profile_StepHighColor = value;
        }

        /// <summary>
        /// 2D断像の段差の幅
        /// </summary>
        public int D2Profile_StepHighWidth
        {
            get => setting.D2Profile_StepHighWidth;
            // The step width is forwarded unchanged. Checking it against the line width or against
            // any limit is left to callers.
            set => setting.D2Profile_StepHighWidth = value;
        }

        /// <summary>
        /// 2D断像の幅の色
        /// </summary>
        public Color D2Profile_WidthLineColor
        {
            get => setting.D2Profile_WidthLineColor;
            set => setting.D2Profile_WidthLineColor = value;
        }

        /// <summary>
        /// 2D断像の幅の幅
        /// </summary>
        public int D2Profile_WidthLineWidth
        {
            get => setting.D2Profile_WidthLineWidth;
            // Where the setting ends up being drawn is not decided here. This member only moves
            // the int between caller and store.
            set => setting.D2Profile_WidthLineWidth = value;
        }

        //高さ測定
        /// <summary>
        /// 円の中心点のプロファイルの数使うかどうか
        /// </summary>
        public bool CenterOfCircleProfilePointsEnabled
        {
            // The flag and the point count below are separate entries. The count stays stored
            // while the flag is false, so turning the flag back on brings back the count last
            // written rather than a default.
            get => setting.CenterOfCircleProfilePointsEnabled;
            set => setting.CenterOfCircleProfilePointsEnabled = value;
        }

        /// <summary>
        /// 円の中心点のプロファイルの数
        /// </summary>
        public int CenterOfCircleProfilePoints
        {
            // A count of zero or a negative count is not rejected. Code that allocates or loops
            // over this many profiles must guard against such values itself.
            get => setting.CenterOfCircleProfilePoints;
            set => setting.CenterOfCircleProfilePoints = value;
        }

        /// <summary>
        /// 高さ測定時に指定したポイントの表示
        /// </summary>
        public bool ProfileHeightMeasuredPointVisible
        {
            // The measured-point flag and the measured-figure flag in the next property are
            // independent. Either, both or neither may be on.
            get => setting.ProfileHeightMeasuredPointVisible;
            set => setting.ProfileHeightMeasuredPointVisible = value;
        }

        /// <summary>
        /// 高さ測定時に指定した図形の表示
        /// </summary>
        public bool ProfileHeightMeasuredFigureVisible
        {
            get => setting.ProfileHeightMeasuredFigureVisible;
            set => setting.ProfileHeightMeasuredFigureVisible = value;
        }

        /// <summary>
        /// 2点を通る平面を使用する設定
        /// </summary>
        public bool ProfileLineThroughTwoPoints
        {
            // A simple switch forwarded unchanged. The wrapper does not compute any plane or line
            // from it.
            get => setting.ProfileLineThroughTwoPoints;
            set => setting.ProfileLineThroughTwoPoints = value;
        }

        //プロフィールグラフ
        /// <summary>
        /// 粗さ測定ボタンの有効化
        /// </summary>
        public bool ProfileChart_RoughnessEnabled
        {
            // Enabling the roughness button and the cutoff text below are stored apart. The cutoff
            // string stays unchanged while the button is disabled.
            get => setting.ProfileChart_RoughnessEnabled;
            set => setting.ProfileChart_RoughnessEnabled = value;
        }

        /// <summary>
        /// カットオフ値文字列
        /// </summary>
        public string ProfileChart_Cutoff
        {
            // The cutoff is kept as text, not as a number. No parsing or range check happens here,
            // so a value that cannot be read as a cutoff comes back exactly as stored.
            get => setting.ProfileChart_Cutoff;
            set => setting.ProfileChart_Cutoff = value;
        }

        /// <summary>
        /// 測定図形の表示
        /// </summary>
        public bool ProfileChart_ShowMeasureFigure
        {
            get => setting.ProfileChart_ShowMeasureFigure;
            set => setting.ProfileChart_ShowMeasureFigure = value;
        }

        /// <summary>
        /// 履歴の表示
        /// </summary>
        public bool ProfileChart_ShowHistory
        {
            // Visibility of the measurement figure and of the history are independent flags.
            get => setting.ProfileChart_ShowHistory;
            set => setting.ProfileChart_ShowHistory = value;
        }

        /// <summary>
        /// グラフの線幅
        /// </summary>
        public int ProfileChart_LineWidth
        {
            // The chart line width is forwarded with no bounds; zero or negative widths pass
            // through.
            get => setting.ProfileChart_LineWidth;
            set => setting.ProfileChart_LineWidth = value;
        }

        /// <summary>
        /// フォント
        /// </summary>
        public Font ProfileChart_Font
        {
            // Fonts are reference objects. The wrapper itself neither clones nor disposes the Font
            // it passes along, and its own Dispose leaves fonts untouched, so the lifetime of the
            // object is handled outside this class.
            get => setting.ProfileChart_Font;
            set => setting.ProfileChart_Font = value;
        }

        /// <summary>
        /// ラベルのフォント
        /// </summary>
        public Font ProfileChart_LabelFont
        {
            // Same handling as ProfileChart_Font: the label font object is passed across without
            // copying by the wrapper.
            get => setting.ProfileChart_LabelFont;
            set => setting.ProfileChart_LabelFont = value;
        }

        /// <summary>
        /// 線の色
        /// </summary>
        public Color ExtendProfile_LineColor
        {
            // The extended-profile colours, widths and styles each map one-to-one onto a store
            // entry of the same name, with no grouping or defaults applied here.
            get => setting.ExtendProfile_LineColor;
            set => setting.ExtendProfile_LineColor = value;
        }

        /// <summary>
        /// 線の形式
        /// </summary>
        public string ExtendProfile_LineStyle
        {
            // Line styles are plain strings and are not parsed into a dash style here. A misspelt
            // style name is stored and returned unchanged, and must be dealt with where the string
            // is turned into a drawing style.
            get => setting.ExtendProfile_LineStyle;
            set => setting.ExtendProfile_LineStyle = value;
        }

        /// <summary>
        /// 角度線の形式
        /// </summary>
        public string ExtendProfile_AngleStyle
        {
            // Same string handling as ExtendProfile_LineStyle. An unknown style name is not caught
            // by the wrapper.
            get => setting.ExtendProfile_AngleStyle;
            set => setting.ExtendProfile_AngleStyle = value;
        }

        /// <summary>
        /// 角度の表記形式
        /// </summary>
        public string ExtendProfile_AngleDisplayType
        {
            // The angle display type is also free text. Whatever codes the reader expects are not
            // checked when the value is set.
            get => setting.ExtendProfile_AngleDisplayType;
            set => setting.ExtendProfile_AngleDisplayType = value;
        }

        /// <summary>
        /// 円線の形式
        /// </summary>
        public string ExtendProfile_CircleStyle
        {
            // Circle style text is forwarded as is, like the other style strings in this group.
            get => setting.ExtendProfile_CircleStyle;
            set => setting.ExtendProfile_CircleStyle = value;
        }

        /// <summary>
        /// 線の太さ
        /// </summary>
        public int ExtendProfile_LineWidth
        {
            // No relation is kept between this line width and the angle, peak, distance, circle or
            // intersection widths. Each is its own entry.
            get => setting.ExtendProfile_LineWidth;
            set => setting.ExtendProfile_LineWidth = value;
        }

        /// <summary>
        /// 角度線の太さ
        /// </summary>
        public int ExtendProfile_AngleWidth
        {
            get => setting.ExtendProfile_AngleWidth;
            set => setting.ExtendProfile_AngleWidth = value;
        }

        /// <summary>
        /// ピーク線の太さ
        /// </summary>
        public int ExtendProfile_PeakWidth
        {
            get => setting.ExtendProfile_PeakWidth;
            set => setting.ExtendProfile_PeakWidth = value;
        }

        /// <summary>
        /// 高低差線の太さ
        /// </summary>
        public int ExtendProfile_DistanceWidth
        {
            // Distance width is stored as entered, with no lower limit.
            get => setting.ExtendProfile_DistanceWidth;
            set => setting.ExtendProfile_DistanceWidth = value;
        }

        /// <summary>
        /// 角度線の色
        /// </summary>
        public Color ExtendProfile_AngleColor
        {
            get => setting.ExtendProfile_AngleColor;
            set => setting.ExtendProfile_AngleColor = value;
        }

        /// <summary>
        /// 円形度線の色
        /// </summary>
        public Color ExtendProfile_CirculalityColor
        {
            // The property keeps the store's spelling of its name, so renaming it here alone would
            // break the forwarding call. Any rename must happen in the store as well.
            get => setting.ExtendProfile_CirculalityColor;
            set => setting.ExtendProfile_CirculalityColor = value;
        }

        /// <summary>
        /// 円形度線の形式
        /// </summary>
        public string ExtendProfile_CirculalityStyle
        {
            // Circularity style is the same kind of free text as the other style strings in this
            // group.
            get => setting.ExtendProfile_CirculalityStyle;
            set => setting.ExtendProfile_CirculalityStyle = value;
        }

        /// <summary>
        /// 円形度線の太さ
        /// </summary>
        public int ExtendProfile_CirculalityWidth
        {
            // Circularity width is forwarded unchanged; zero and negatives pass.
            get => setting.ExtendProfile_CirculalityWidth;
            set => setting.ExtendProfile_CirculalityWidth = value;
        }

        /// <summary>
        /// 円線の色
        /// </summary>
        public Color ExtendProfile_CircleColor
        {
            get => setting.ExtendProfile_CircleColor;
            set => setting.ExtendProfile_CircleColor = value;
        }

        /// <summary>
        /// 交点の色
        /// </summary>
        public Color ExtendProfile_IntersectionColor
        {
            // The intersection colour and the intersection width and size further down are
            // separate entries with no link kept between them.
            get => setting.ExtendProfile_IntersectionColor;
            set => setting.ExtendProfile_IntersectionColor = value;
        }

        /// <summary>
        /// ピーク線の色
        /// </summary>
        public Color ExtendProfile_PeakColor
        {
            get => setting.ExtendProfile_PeakColor;
            set => setting.ExtendProfile_PeakColor = value;
        }

        /// <summary>
        /// 高低差線の色
        /// </summary>
        public Color ExtendProfile_DistanceColor
        {
            get => setting.ExtendProfile_DistanceColor;
            set => setting.ExtendProfile_DistanceColor = value;
        }

        /// <summary>
        /// 円線の太さ
        /// </summary>
        public int ExtendProfile_CircleWidth
        {
            get => setting.ExtendProfile_CircleWidth;
            set => setting.ExtendProfile_CircleWidth = value;
        }

        /// <summary>
        /// 交点の線の太さ
        /// </summary>
        public int ExtendProfile_IntersectionWidth
        {
            get => setting.ExtendProfile_IntersectionWidth;
            set => setting.ExtendProfile_IntersectionWidth = value;
        }

        /// <summary>
        /// ピーク点描画サイズ
        /// </summary>
        public int ExtendProfile_PeakSize
        {
            // The peak point size is stored as an int with no range. A size of zero is returned as
            // zero, so a drawing routine that reads it may end up drawing nothing.
            get => setting.ExtendProfile_PeakSize;
            set => setting.ExtendProfile_PeakSize = value;
        }

        /// <summary>
        /// 交点点描画サイズ
        /// </summary>
        public int ExtendProfile_IntersectionSize
        {
            // The intersection point size follows the same rule as ExtendProfile_PeakSize.
            get => setting.ExtendProfile_IntersectionSize;
            set => setting.ExtendProfile_IntersectionSize = value;
        }

        /// <summary>
        /// 断面測定範囲設定固定
        /// </summary>
        public bool ProfileLockRange
        {
            // The lock flag and the four range values below are separate entries. The ranges stay
            // stored whether or not the lock is on, and the flag decides only whether a reader
            // should use them.
            get => setting.ProfileLockRange;
            set => setting.ProfileLockRange = value;
        }

        /// <summary>
        /// 設定保存時の垂直軸最小値
        /// </summary>
        public double ProfileRangeVMin
        {
            // The wrapper does not check that the minimum is below the maximum. A stored VMin of
            // 10 with a VMax of 5 comes back exactly as written, so whoever applies the range has
            // to cope with an inverted pair.
            get => setting.ProfileRangeVMin;
            set => setting.ProfileRangeVMin = value;
        }

        /// <summary>
        /// 設定保存時の垂直軸最大値
        /// </summary>
        public double ProfileRangeVMax
        {
            get => setting.ProfileRangeVMax;
            set => setting.ProfileRangeVMax = value;
        }

        /// <summary>
        /// 設定保存時の水平軸最小値
        /// </summary>
        public double ProfileRangeHMin
        {
            // Horizontal minimum and maximum follow the same rule: each is forwarded alone, with
            // no ordering check between them.
            get => setting.ProfileRangeHMin;
            set => setting.ProfileRangeHMin = value;
        }

        /// <summary>
        /// 設定保存時の水平軸最大値
        /// </summary>
        public double ProfileRangeHMax
        {
            get => setting.ProfileRangeHMax;
            set => setting.ProfileRangeHMax = value;
        }

        /// <summary>
        /// 初回の断面測定で、高さ測定演算等で指定したプロファイル位置に移動するか
        /// </summary>
        public bool ProfileRangeFirst
        {
            // A one-time choice recorded as a flag. The wrapper itself does not clear it after
            // first use.
            get => setting.ProfileRangeFirst;
            set => setting.ProfileRangeFirst = value;
        }

        /// <summary>
        /// 拡張断面測定のラベルフォント
        /// </summary>
        public Font ExtendProfile_LabelFont
        {
            // Same font handling as the other Font properties: the object is handed over without
            // copying by this class.
            get => setting.ExtendProfile_LabelFont;
            set => setting.ExtendProfile_LabelFont = value;
        }

        /// <summary>
        /// カーソル幅値１
        /// </summary>
        public double ProfileWidth1Cursor1
        {
            // Each of the two width cursors has two positions, a visibility flag and a width, and
            // all eight are independent entries. The wrapper does not keep, for example,
            // ProfileWidth1 equal to the gap between ProfileWidth1Cursor1 and
            // ProfileWidth1Cursor2.
            get => setting.ProfileWidth1Cursor1;
            set => setting.ProfileWidth1Cursor1 = value;
        }

        /// <summary>
        /// カーソル幅値２
        /// </summary>
        public double ProfileWidth1Cursor2
        {
            get => setting.ProfileWidth1Cursor2;
            set => setting.ProfileWidth1Cursor2 = value;
        }

        /// <summary>
        /// カーソル幅２値１
        /// </summary>
        public double ProfileWidth2Cursor1
        {
            // Positions for the second width cursor are stored exactly like those of the first,
            // with no ordering between cursor 1 and cursor 2.
            get => setting.ProfileWidth2Cursor1;
            set => setting.ProfileWidth2Cursor1 = value;
        }

        /// <summary>
        /// カーソル幅２値２
        /// </summary>
        public double ProfileWidth2Cursor2
        {
            get => setting.ProfileWidth2Cursor2;
            set => setting.ProfileWidth2Cursor2 = value;
        }

        /// <summary>
        /// カーソル幅表示設定
        /// </summary>
        public bool ProfileWidth1Visible
        {
            // Hiding a width cursor does not clear its stored positions or width, so showing it
            // again brings back the last values.
            get => setting.ProfileWidth1Visible;
            set => setting.ProfileWidth1Visible = value;
        }

        /// <summary>
        /// カーソル幅２表示設定
        /// </summary>
        public bool ProfileWidth2Visible
        {
            get => setting.ProfileWidth2Visible;
            set => setting.ProfileWidth2Visible = value;
        }

        /// <summary>
        /// カーソル幅
        /// </summary>
        public double ProfileWidth1
        {
            // A width is forwarded as a bare double, and its unit is kept in ProfileWidthUnit.
            // Both cursor widths share that one unit entry.
            get => setting.ProfileWidth1;
            set => setting.ProfileWidth1 = value;
        }

        /// <summary>
        /// カーソル幅２
        /// </summary>
        public double ProfileWidth2
        {
            get => setting.ProfileWidth2;
            set => setting.ProfileWidth2 = value;
        }

        /// <summary>
        /// 断面図カーソル幅単位
        /// </summary>
        public string ProfileWidthUnit
        {
            // This single unit string applies to both ProfileWidth1 and ProfileWidth2. Changing it
            // without rescaling the numbers changes what both widths mean.
            get => setting.ProfileWidthUnit;
            set => setting.ProfileWidthUnit = value;
        }

        /// <summary>
        /// 比較エリア色を表示するかのフラグ
        /// </summary>
        public bool ProfileCompAreaPaint
        {
            // The paint flag, the two area colours and the two alpha ints are five separate
            // entries. Turning painting off leaves the colours and alphas stored.
            get => setting.ProfileCompAreaPaint;
            set => setting.ProfileCompAreaPaint = value;
        }

        /// <summary>
        /// 比較上側エリア色
        /// </summary>
        public Color ProfileCompUpperAreaColor
        {
            get => setting.ProfileCompUpperAreaColor;
            set => setting.ProfileCompUpperAreaColor = value;
        }

        /// <summary>
        /// 比較上側エリア透明度
        /// </summary>
        public int ProfileCompUpperAreaAlpha
        {
            // The alpha is an int apart from the Color, as with the slicer alpha. Values outside 0
            // to 255 are not rejected here.
            get => setting.ProfileCompUpperAreaAlpha;
            set => setting.ProfileCompUpperAreaAlpha = value;
        }

        /// <summary>
        /// 比較下側エリア色
        /// </summary>
        public Color ProfileCompLowerAreaColor
        {
            get => setting.ProfileCompLowerAreaColor;
            set => setting.ProfileCompLowerAreaColor = value;
        }

        /// <summary>
        /// 比較下側エリア透明度
        /// </summary>
        public int ProfileCompLowerAreaAlpha
        {
            // The lower-area alpha is stored with the same lack of range checks as the upper one.
            get => setting.ProfileCompLowerAreaAlpha;
            set => setting.ProfileCompLowerAreaAlpha = value;
        }

        /// <summary>
        /// 垂直軸カーソル表示値
        /// </summary>
        public double ProfileVCursor1
        {
            // Both vertical cursor values share ProfileVCursorUnit. No ordering is kept between
            // cursor 1 and cursor 2.
            get => setting.ProfileVCursor1;
            set => setting.ProfileVCursor1 = value;
        }

        /// <summary>
        /// 垂直軸カーソル表示値₂
        /// </summary>
        public double ProfileVCursor2
        {
            get => setting.ProfileVCursor2;
            set => setting.ProfileVCursor2 = value;
        }

        /// <summary>
        /// 垂直軸カーソル単位
        /// </summary>
        public string ProfileVCursorUnit
        {
            // The vertical cursor unit is free text, converted by nothing in this class.
            get => setting.ProfileVCursorUnit;
            set => setting.ProfileVCursorUnit = value;
        }

        /// <summary>
        /// 垂直カーソルの幅表示値
        /// </summary>
        public double ProfileFixedWidth
        {
            // The fixed width value, its unit and the fixing flag are three separate entries. The
            // value stays stored while the flag is off.
            get => setting.ProfileFixedWidth;
            set => setting.ProfileFixedWidth = value;
        }

        /// <summary>
        /// 垂直カーソルの幅表示値単位
        /// </summary>
        public string ProfileFixedWidthUnit
        {
            get => setting.ProfileFixedWidthUnit;
            set => setting.ProfileFixedWidthUnit = value;
        }

        /// <summary>
        /// 垂直カーソルの幅表示値固定
        /// </summary>
        public bool ProfileVerCursorFixedWidth
        {
            // Only records whether the fixed width should apply. The wrapper does not move any
            // cursor when it changes.
            get => setting.ProfileVerCursorFixedWidth;
            set => setting.ProfileVerCursorFixedWidth = value;
        }

        /// <summary>
        /// 断面グラフの垂直カーソルの線色
        /// </summary>
        public Color ProfileCursor_VerticalColor
        {
            // Each cursor kind has its own colour entry. No colour here is derived from another.
            get => setting.ProfileCursor_VerticalColor;
            set => setting.ProfileCursor_VerticalColor = value;
        }

        /// <summary>
        /// 断面グラフの水平カーソルの線色
        /// </summary>
        public Color ProfileCursor_HorizontalColor
        {
            get => setting.ProfileCursor_HorizontalColor;
            set => setting.ProfileCursor_HorizontalColor = value;
        }

        /// <summary>
        /// 断面の段差ベースカーソルの色
        /// </summary>
        public Color ProfileCursor_StepHighBaseColor
        {
            // The base and measure colours for the step cursor are independent, so they may even
            // be set equal.
            get => setting.ProfileCursor_StepHighBaseColor;
            set => setting.ProfileCursor_StepHighBaseColor = value;
        }

        /// <summary>
        /// 断面の段差測定カーソルの色
        /// </summary>
        public Color ProfileCursor_StepHighMeasureColor
        {
            get => setting.ProfileCursor_StepHighMeasureColor;
            set => setting.ProfileCursor_StepHighMeasureColor = value;
        }

        /// <summary>
        /// 断面の幅測定カーソル１の色
        /// </summary>
        public Color ProfileCursor_Width1Color
        {
            // The two width cursors' colours are separate entries, matching the separate width
            // cursor values above.
            get => setting.ProfileCursor_Width1Color;
            set => setting.ProfileCursor_Width1Color = value;
        }

        /// <summary>
        /// 断面の幅測定カーソル２の色
        /// </summary>
        public Color ProfileCursor_Width2Color
        {
            get => setting.ProfileCursor_Width2Color;
            set => setting.ProfileCursor_Width2Color = value;
        }

        /// <summary>
        /// 測定結果ラベル　背景色
        /// </summary>
        public Color MeasurementResultLabel_BackColor
        {
            // The label's back, selected-back and fore colours and its font are four separate
            // entries, so contrast between them is not checked.
            get => setting.MeasurementResultLabel_BackColor;
            set => setting.MeasurementResultLabel_BackColor = value;
        }

        /// <summary>
        /// 測定結果ラベル　選択した時の背景色
        /// </summary>
        public Color MeasurementResultLabel_SelectedBackColor
        {
            get => setting.MeasurementResultLabel_SelectedBackColor;
            set => setting.MeasurementResultLabel_SelectedBackColor = value;
        }

        /// <summary>
        /// 測定結果ラベル　フォント
        /// </summary>
        public Font MeasurementResultLabel_Font
        {
            // The label font is passed through like the other Font properties, with no copy made
            // by this class.
            get => setting.MeasurementResultLabel_Font;
            set => setting.MeasurementResultLabel_Font = value;
        }

        /// <summary>
        /// 測定結果ラベル　文字色
        /// </summary>
        public Color MeasurementResultLabel_ForeColor
        {
            get => setting.MeasurementResultLabel_ForeColor;
            set => setting.MeasurementResultLabel_ForeColor = value;
        }

        /// <summary>
        /// 測定結果自動保存規約の選択状態
        /// </summary>
        public bool MeasurementResultCsvAutoSave
        {
            // The auto-save choice is only stored here. No file is written when it changes.
            get => setting.MeasurementResultCsvAutoSave;
            set => setting.MeasurementResultCsvAutoSave = value;
        }

        /// <summary>
        /// 測定結果非表示すべてのカラム
        /// </summary>
        public string HiddenMeasurementResultAllColumn
        {
            // Each hidden-column list is kept as one string. The wrapper does not split or join
            // it, so the separator used by the writer must match the one the reader expects.
            get => setting.HiddenMeasurementResultAllColumn;
            set => setting.HiddenMeasurementResultAllColumn = value;
        }

        /// <summary>
        /// 測定結果非表示カラム
        /// </summary>
        public string HiddenMeasurementResultColumn
        {
            get => setting.HiddenMeasurementResultColumn;
            set => setting.HiddenMeasurementResultColumn = value;
        }

        /// <summary>
        /// 測定結果非表示断面情報カラム
        /// </summary>
        public string HiddenMeasurementResultProfileColumn
        {
            // The profile-column list is a third independent string. It is not merged with the two
            // lists above.
            get => setting.HiddenMeasurementResultProfileColumn;
            set => setting.HiddenMeasurementResultProfileColumn = value;
        }

        /// <summary>
        /// 解析プレビュー　図形の色
        /// </summary>
        public Color Geometry_AreaColor
        {
            // The analysis preview colours and their transparency ints are separate entries. A
            // transparency outside the 0 to 255 alpha range is not rejected.
            get => setting.Geometry_AreaColor;
            set => setting.Geometry_AreaColor = value;
        }

        /// <summary>
        /// 解析プレビュー　選択した図形の色
        /// </summary>
        public Color Geometry_SelectedAreaColor
        {
            get => setting.Geometry_SelectedAreaColor;
            set => setting.Geometry_SelectedAreaColor = value;
        }

        /// <summary>
        /// 解析プレビュー　図形の透明度
        /// </summary>
        public int Geometry_RegionTransparency
        {
            get => setting.Geometry_RegionTransparency;
            set => setting.Geometry_RegionTransparency = value;
        }

        /// <summary>
        /// 解析プレビュー　選択した図形の透明度
        /// </summary>
        public int Geometry_SelectedRegionTransparency
        {
            // The selected-region transparency is independent of Geometry_RegionTransparency.
            get => setting.Geometry_SelectedRegionTransparency;
            set => setting.Geometry_SelectedRegionTransparency = value;
        }

        /// <summary>
        /// 解析プレビュー　3Dスライサー色
        /// </summary>
        public Color Geometry_D3CutterColor
        {
            get => setting.Geometry_D3CutterColor;
            set => setting.Geometry_D3CutterColor = value;
        }

        /// <summary>
        /// 解析プレビュー　３Dスライサー計測結果ラベルの表示OFF/ON
        /// </summary>
        public bool Geometry_ResultLabelVisible
        {
            // The label flag for the 3D slicer result is stored alone and is not tied to the
            // cutter colour.
            get => setting.Geometry_ResultLabelVisible;
            set => setting.Geometry_ResultLabelVisible = value;
        }

        /// <summary>
        /// 形状・平面度解析　計測結果ラベルの色
        /// </summary>
        public Color AreaHeight_ResultBackColor
        {
            // The shape/flatness result colours, widths and flags each map to one store entry, and
            // none is derived from another.
            get => setting.AreaHeight_ResultBackColor;
            set => setting.AreaHeight_ResultBackColor = value;
        }

        /// <summary>
        /// 形状・平面度解析　解析図形の色
        /// </summary>
        public Color AreaHeight_ResultLineColor
        {
            get => setting.AreaHeight_ResultLineColor;
            set => setting.AreaHeight_ResultLineColor = value;
        }

        /// <summary>
        /// 形状・平面度解析　解析図形の線の太さ
        /// </summary>
        public int AreaHeight_ResultLineWidth
        {
            // A line width of zero or less is forwarded like every other width here.
            get => setting.AreaHeight_ResultLineWidth;
            set => setting.AreaHeight_ResultLineWidth = value;
        }

        /// <summary>
        /// 形状・平面度解析　プレビュー時、選択した図形の色
        /// </summary>
        public Color AreaHeight_SelectedBackColor
        {
            get => setting.AreaHeight_SelectedBackColor;
            set => setting.AreaHeight_SelectedBackColor = value;
        }

        /// <summary>
        /// 形状・平面度解析　プレビュー時、選択した図形の線の色
        /// </summary>
        public Color AreaHeight_SelectedLineColor
        {
            get => setting.AreaHeight_SelectedLineColor;
            set => setting.AreaHeight_SelectedLineColor = value;
        }

        /// <summary>
        /// 形状・平面度解析　プレビュー時、選択した図形の線の幅
        /// </summary>
        public int AreaHeight_SelectedLineWidth
        {
            // The selected line width is independent of AreaHeight_ResultLineWidth; it is neither
            // forced to be wider nor checked against it.
            get => setting.AreaHeight_SelectedLineWidth;
            set => setting.AreaHeight_SelectedLineWidth = value;
        }

        /// <summary>
        /// 形状・平面度解析　計測結果ラベルの表示
        /// </summary>
        public bool AreaHeight_ResultLabelVisible
        {
            // The label flag and the area flag in the next property are independent.
            get => setting.AreaHeight_ResultLabelVisible;
            set => setting.AreaHeight_ResultLabelVisible = value;
        }

        /// <summary>
        /// 形状・平面度解析　解析面の表示
        /// </summary>
        public bool AreaHeight_ResultAreaVisible
        {
            get => setting.AreaHeight_ResultAreaVisible;
            set => setting.AreaHeight_ResultAreaVisible = value;
        }

        /// <summary>
        /// 高さ測定指定ポイントの描画
        /// </summary>
        public string HeightMeasuredPointDrawing
        {
            // Drawing settings for points, circles, elements and lines are stored as strings.
            // Their inner format is not parsed or checked by this class, so any string is
            // accepted.
            get => setting.HeightMeasuredPointDrawing;
            set => setting.HeightMeasuredPointDrawing = value;
        }

        /// <summary>
        /// 選択した高さ測定指定ポイントの描画
        /// </summary>
        public string HeightMeasuredPointSelectedDrawing
        {
            // The selected-point drawing string is a separate entry and is not derived from
            // HeightMeasuredPointDrawing.
            get => setting.HeightMeasuredPointSelectedDrawing;
            set => setting.HeightMeasuredPointSelectedDrawing = value;
        }

        /// <summary>
        /// 円　円の描画
        /// </summary>
        public string Circle_CircleDrawing
        {
            // Circle drawing text follows the same free-text rule as the point drawing strings.
            get => setting.Circle_CircleDrawing;
            set => setting.Circle_CircleDrawing = value;
        }

        /// <summary>
        /// 円　選択した円の描画
        /// </summary>
        public string Circle_SelectedCircleDrawing
        {
            get => setting.Circle_SelectedCircleDrawing;
            set => setting.Circle_SelectedCircleDrawing = value;
        }

        /// <summary>
        /// 円　要素（点）の描画
        /// </summary>
        public string Circle_ElementDrawing
        {
            get => setting.Circle_ElementDrawing;
            set => setting.Circle_ElementDrawing = value;
        }

        /// <summary>
        /// 円　選択した要素（点）の描画
        /// </summary>
        public string Circle_SelectedElementDrawing
        {
            // The selected-element drawing is independent of Circle_ElementDrawing.
            get => setting.Circle_SelectedElementDrawing;
            set => setting.Circle_SelectedElementDrawing = value;
        }

        /// <summary>
        /// 円　計測結果ラベルの表示
        /// </summary>
        public bool Circle_ResultLabelVisible
        {
            // The three circle result visibility flags (label, figure, point) are separate and may
            // be combined in any way.
            get => setting.Circle_ResultLabelVisible;
            set => setting.Circle_ResultLabelVisible = value;
        }

        /// <summary>
        /// 円　解析図形の表示
        /// </summary>
        public bool Circle_ResultFigureVisible
        {
            get => setting.Circle_ResultFigureVisible;
            set => setting.Circle_ResultFigureVisible = value;
        }

        /// <summary>
        /// 円　解析値の表示
        /// </summary>
        public bool Circle_ResultPointVisible
        {
            get => setting.Circle_ResultPointVisible;
            set => setting.Circle_ResultPointVisible = value;
        }

        /// <summary>
        /// 中心線交差　中心線の描画
        /// </summary>
        public string LineIntersection_LineDrawing
        {
            // Line intersection drawing strings are free text, like the circle ones.
            get => setting.LineIntersection_LineDrawing;
            set => setting.LineIntersection_LineDrawing = value;
        }

        /// <summary>
        /// 中心線交差　選択した中心線の描画
        /// </summary>
        public string LineIntersection_SelectedLineDrawing
        {
            get => setting.LineIntersection_SelectedLineDrawing;
            set => setting.LineIntersection_SelectedLineDrawing = value;
        }

        /// <summary>
        /// 中心線交差　計測結果ラベルの表示
        /// </summary>
        public bool LineIntersection_ResultLabelVisible
        {
            // The line intersection visibility flags work like the circle flags: three independent
            // booleans.
            get => setting.LineIntersection_ResultLabelVisible;
            set => setting.LineIntersection_ResultLabelVisible = value;
        }

        /// <summary>
        /// 中心線交差　解析図形の表示
        /// </summary>
        public bool LineIntersection_ResultFigureVisible
        {
            get => setting.LineIntersection_ResultFigureVisible;
            set => setting.LineIntersection_ResultFigureVisible = value;
        }

        /// <summary>
        /// 中心線交差　解析値の表示
        /// </summary>
        public bool LineIntersection_ResultPointVisible
        {
            get => setting.LineIntersection_ResultPointVisible;
            set => setting.LineIntersection_ResultPointVisible = value;
        }

        /// <summary>
        /// 相対点　点の描画
        /// </summary>
        public string RelativePoint_PointDrawing
        {
            // The relative point drawing string is stored as given.
            get => setting.RelativePoint_PointDrawing;
            set => setting.RelativePoint_PointDrawing = value;
        }

        /// <summary>
        /// 相対点　解析図形の表示
        /// </summary>
        public bool RelativePoint_ResultFigureVisible
        {
            // The relative point visibility flags are three separate entries, in the same pattern
            // as the circle and line intersection groups.
            get => setting.RelativePoint_ResultFigureVisible;
            set => setting.RelativePoint_ResultFigureVisible = value;
        }

        /// <summary>
        /// 相対点　計測結果ラベルの表示
        /// </summary>
        public bool RelativePoint_ResultLabelVisible
        {
            get => setting.RelativePoint_ResultLabelVisible;
            set => setting.RelativePoint_ResultLabelVisible = value;
        }

        /// <summary>
        /// 相対点　解析点の表示
        /// </summary>
        public bool RelativePoint_ResultPointVisible
        {
            get => setting.RelativePoint_ResultPointVisible;
            set => setting.RelativePoint_ResultPointVisible = value;
        }

        /// <summary>
        /// 相対点　X座標
        /// </summary>
        public double RelativePoint_X
        {
            // The X and Y coordinates are bare doubles. Their unit is kept in RelativePointUnit
            // and is not applied here.
            get => setting.RelativePoint_X;
            set => setting.RelativePoint_X = value;
        }

        /// <summary>
        /// 相対点　Y座標
        /// </summary>
        public double RelativePoint_Y
        {
            // Y is independent of X; setting one never changes the other.
            get => setting.RelativePoint_Y;
            set => setting.RelativePoint_Y = value;
        }

        /// <summary>
        /// 相対点　座標単位
        /// </summary>
        public string RelativePointUnit
        {
            // The public name has no underscore, while the store entry it forwards to is
            // RelativePoint_Unit. A text search for one name therefore does not find the other.
            get => setting.RelativePoint_Unit;
            set => setting.RelativePoint_Unit = value;
        }

        /// <summary>
        /// 簡易断面表示　3Dスライサー色
        /// </summary>
        public Color SimpleProfileDisplay_D3SlicerColor
        {
            // The slicer colour and the alpha int below are stored apart, as with the 3D profile
            // slicer. Values outside 0 to 255 are not rejected.
            get => setting.SimpleProfileDisplay_D3SlicerColor;
            set => setting.SimpleProfileDisplay_D3SlicerColor = value;
        }

        /// <summary>
        /// 簡易断面表示　3Dスライサーα
        /// </summary>
        public int SimpleProfileDisplay_D3SlicerAlpha
        {
            get => setting.SimpleProfileDisplay_D3SlicerAlpha;
            set => setting.SimpleProfileDisplay_D3SlicerAlpha = value;
        }

        /// <summary>
        /// 簡易断面表示　3D選択マークの表示
        /// </summary>
        public bool SimpleProfileDisplay_D3ProfileMarkVisible
        {
            // The mark visibility flag and the mark size below are separate entries. The size
            // stays stored while the mark is hidden.
            get => setting.SimpleProfileDisplay_D3ProfileMarkVisible;
            set => setting.SimpleProfileDisplay_D3ProfileMarkVisible = value;
        }

        /// <summary>
        /// 簡易断面表示　3D選択マークサイズ
        /// </summary>
        public int SimpleProfileDisplay_D3ProfileMarkSize
        {
            // A mark size of zero or a negative size passes through unchanged.
            get => setting.SimpleProfileDisplay_D3ProfileMarkSize;
            set => setting.SimpleProfileDisplay_D3ProfileMarkSize = value;
        }

        /// <summary>
        /// 簡易断面表示　2D折れ線の太さ
        /// </summary>
        public int SimpleProfileDisplay_D2ProfileLineWidth
        {
            // The 2D line width, colour, selected colour and visibility are four independent
            // entries.
            get => setting.SimpleProfileDisplay_D2ProfileLineWidth;
            set => setting.SimpleProfileDisplay_D2ProfileLineWidth = value;
        }

        /// <summary>
        /// 簡易断面表示　2D折れ線の色
        /// </summary>
        public Color SimpleProfileDisplay_D2ProfileLineColor
        {
            get => setting.SimpleProfileDisplay_D2ProfileLineColor;
            set => setting.SimpleProfileDisplay_D2ProfileLineColor = value;
        }

        /// <summary>
        /// 簡易断面表示　2D選択的折れ線の色
        /// </summary>
        public Color SimpleProfileDisplay_D2ProfileSelectedLineColor
        {
            // The selected colour is stored apart from SimpleProfileDisplay_D2ProfileLineColor and
            // is not derived from it.
            get => setting.SimpleProfileDisplay_D2ProfileSelectedLineColor;
            set => setting.SimpleProfileDisplay_D2ProfileSelectedLineColor = value;
        }

        /// <summary>
        /// 簡易断面表示　2D折れ線の表示
        /// </summary>
        public bool SimpleProfileDisplay_ProfileLineVisible
        {
            get => setting.SimpleProfileDisplay_ProfileLineVisible;
            set => setting.SimpleProfileDisplay_ProfileLineVisible = value;
        }

        /// <summary>
        /// 簡易断面表示　直接選択の色
        /// </summary>
        public Color SimpleProfileDisplay_DirectProfileColor
        {
            // The direct-selection colour and its visibility flag are a separate pair; hiding it
            // keeps the colour.
            get => setting.SimpleProfileDisplay_DirectProfileColor;
            set => setting.SimpleProfileDisplay_DirectProfileColor = value;
        }

        /// <summary>
        /// 簡易断面表示　直接選択の表示
        /// </summary>
        public bool SimpleProfileDisplay_DirectProfileVisible
        {
            get => setting.SimpleProfileDisplay_DirectProfileVisible;
            set => setting.SimpleProfileDisplay_DirectProfileVisible = value;
        }

        /// <summary>
        /// 簡易断面表示　2Dの選択マークのサイズ
        /// </summary>
        public int SimpleProfileDisplay_D2ProfileMarkSize
        {
            // The 2D mark size is independent of the 3D mark size,
            // SimpleProfileDisplay_D3ProfileMarkSize.
            get => setting.SimpleProfileDisplay_D2ProfileMarkSize;
            set => setting.SimpleProfileDisplay_D2ProfileMarkSize = value;
        }

        /// <summary>
        /// 簡易断面表示　測定結果ラベルの表示
        /// </summary>
        public bool SimpleProfileDisplay_ResultLabelVisible
        {
            get => setting.SimpleProfileDisplay_ResultLabelVisible;
            set => setting.SimpleProfileDisplay_ResultLabelVisible = value;
        }

        /// <summary>
        /// 簡易断面表示　水平線の表示
        /// </summary>
        public bool SimpleProfileDisplay_HorizontalCursorVisible
        {
            // The horizontal and vertical cursor flags for the simple display are independent of
            // the ProfileLine cursor flags earlier in the class.
            get => setting.SimpleProfileDisplay_HorizontalCursorVisible;
            set => setting.SimpleProfileDisplay_HorizontalCursorVisible = value;
        }

        /// <summary>
        /// 簡易断面表示　垂直線の表示
        /// </summary>
        public bool SimpleProfileDisplay_VerticalCursorVisible
        {
            get => setting.SimpleProfileDisplay_VerticalCursorVisible;
            set => setting.SimpleProfileDisplay_VerticalCursorVisible = value;
        }

        /// <summary>
        /// 簡易断面測定範囲設定固定
        /// </summary>
        public bool SimpleProfileChart_LockRange
        {
            // The lock flag and the four nm range values below are separate entries, and the
            // ranges are kept whether or not the lock is on.
            get => setting.SimpleProfileChart_LockRange;
            set => setting.SimpleProfileChart_LockRange = value;
        }

        /// <summary>
        /// 簡易断面グラフ範囲設定の垂直軸最小値(nm)
        /// </summary>
        public double SimpleProfileChart_RangeYMinNM
        {
            // The name states nm, and no conversion happens here, so a caller holding another unit
            // has to scale first. For example, 2 µm must be passed as 2000. Minimum and maximum
            // are not checked against each other.
            get => setting.SimpleProfileChart_RangeYMinNM;
            set => setting.SimpleProfileChart_RangeYMinNM = value;
        }

        /// <summary>
        /// 簡易断面グラフ範囲設定の垂直軸最大値(nm)
        /// </summary>
        public double SimpleProfileChart_RangeYMaxNM
        {
            get => setting.SimpleProfileChart_RangeYMaxNM;
            set => setting.SimpleProfileChart_RangeYMaxNM = value;
        }

        /// <summary>
        /// 簡易断面グラフ範囲設定の水平軸最小値(nm)
        /// </summary>
        public double SimpleProfileChart_RangeXMinNM
        {
            // The horizontal range is stored like the vertical one, in nm, with no ordering check
            // between its minimum and maximum.
            get => setting.SimpleProfileChart_RangeXMinNM;
            set => setting.SimpleProfileChart_RangeXMinNM = value;
        }

        /// <summary>
        /// 簡易断面グラフ範囲設定の水平軸最大値(nm)
        /// </summary>
        public double SimpleProfileChart_RangeXMaxNM
        {
            get => setting.SimpleProfileChart_RangeXMaxNM;
            set => setting.SimpleProfileChart_RangeXMaxNM = value;
        }

        /// <summary>
        /// 断面グラフのフォント
        /// </summary>
        public Font SimpleProfileChart_GraphFont
        {
            // The graph font object is passed through without being copied by the wrapper.
            get => setting.SimpleProfileChart_GraphFont;
            set => setting.SimpleProfileChart_GraphFont = value;
        }

        /// <summary>
        /// 断面グラフの線の幅
        /// </summary>
        public int SimpleProfileChart_ProfileLineWidth
        {
            get => setting.SimpleProfileChart_ProfileLineWidth;
            set => setting.SimpleProfileChart_ProfileLineWidth = value;
        }

        /// <summary>
        /// 簡易断面グラフのサイズ
        /// </summary>
        public int SimpleProfileChart_ProfileMarkSize
        {
            // An int size forwarded with no range check.
            get => setting.SimpleProfileChart_ProfileMarkSize;
            set => setting.SimpleProfileChart_ProfileMarkSize = value;
        }

        /// <summary>
        /// 断面グラフの選択マークの色
        /// </summary>
        public Color SimpleProfileChart_ProfileMarkColor
        {
            get => setting.SimpleProfileChart_ProfileMarkColor;
            set => setting.SimpleProfileChart_ProfileMarkColor = value;
        }

        /// <summary>
        /// グラフ測定結果ラベルのフォント
        /// </summary>
        public Font SimpleProfileChart_MeasurementLabelFont
        {
            // The measurement label font, fore colour and back colour are separate entries, and
            // their contrast is not checked.
            get => setting.SimpleProfileChart_MeasurementLabelFont;
            set => setting.SimpleProfileChart_MeasurementLabelFont = value;
        }

        /// <summary>
        /// グラフ測定結果ラベルの文字色
        /// </summary>
        public Color SimpleProfileChart_MeasurementLabelForeColor
        {
            get => setting.SimpleProfileChart_MeasurementLabelForeColor;
            set => setting.SimpleProfileChart_MeasurementLabelForeColor = value;
        }

        /// <summary>
        /// グラフ測定結果ラベルの背景色
        /// </summary>
        public Color SimpleProfileChart_MeasurementLabelBackColor
        {
            get => setting.SimpleProfileChart_MeasurementLabelBackColor;
            set => setting.SimpleProfileChart_MeasurementLabelBackColor = value;
        }

        /// <summary>
        /// 断面グラフの編集中の色
        /// </summary>
        public Color SimpleProfileChart_EditingMarkColor
        {
            // The editing-mark colour, size and visibility are independent. Hiding the mark keeps
            // its colour and size.
            get => setting.SimpleProfileChart_EditingMarkColor;
            set => setting.SimpleProfileChart_EditingMarkColor = value;
        }

        /// <summary>
        /// 断面グラフの編集中のマークのサイズ
        /// </summary>
        public int SimpleProfileChart_EditingMarkSize
        {
            get => setting.SimpleProfileChart_EditingMarkSize;
            set => setting.SimpleProfileChart_EditingMarkSize = value;
        }

        /// <summary>
        /// 編集中のマークの表示
        /// </summary>
        public bool SimpleProfileChart_EditingMarkVisible
        {
            get => setting.SimpleProfileChart_EditingMarkVisible;
            set => setting.SimpleProfileChart_EditingMarkVisible = value;
        }

        /// <summary>
        /// 図形の直線の幅
        /// </summary>
        public int SimpleProfileChart_FigureLineWidth
        {
            // The figure line width and the selected figure line width are separate. The selected
            // one is not forced to be larger.
            get => setting.SimpleProfileChart_FigureLineWidth;
            set => setting.SimpleProfileChart_FigureLineWidth = value;
        }

        /// <summary>
        /// 簡易断面グラフの選択した時の直線の幅
        /// </summary>
        public int SimpleProfileChart_SelectedFigureLineWidth
        {
            get => setting.SimpleProfileChart_SelectedFigureLineWidth;
            set => setting.SimpleProfileChart_SelectedFigureLineWidth = value;
        }

        /// <summary>
        /// 横線色
        /// </summary>
        public Color SimpleProfileChart_HorizontalLineColor
        {
            // Horizontal and vertical line colours are independent entries.
            get => setting.SimpleProfileChart_HorizontalLineColor;
            set => setting.SimpleProfileChart_HorizontalLineColor = value;
        }

        /// <summary>
        /// 縦線色
        /// </summary>
        public Color SimpleProfileChart_VerticalLineColor
        {
            get => setting.SimpleProfileChart_VerticalLineColor;
            set => setting.SimpleProfileChart_VerticalLineColor = value;
        }

        /// <summary>
        /// 段差用ベース区間色
        /// </summary>
        public Color SimpleProfileChart_StepHighBaseSectionColor
        {
            // The step base and step measure section colours are stored apart and may be set
            // equal.
            get => setting.SimpleProfileChart_StepHighBaseSectionColor;
            set => setting.SimpleProfileChart_StepHighBaseSectionColor = value;
        }

        /// <summary>
        /// 段差用測定区間色
        /// </summary>
        public Color SimpleProfileChart_StepHighMeasSectionColor
        {
            get => setting.SimpleProfileChart_StepHighMeasSectionColor;
            set => setting.SimpleProfileChart_StepHighMeasSectionColor = value;
        }

        /// <summary>
        /// 追加ライン色
        /// </summary>
        public Color SimpleProfileChart_AdditionalLineColor
        {
            // The additional line colour and width are a pair of separate entries.
            get => setting.SimpleProfileChart_AdditionalLineColor;
            set => setting.SimpleProfileChart_AdditionalLineColor = value;
        }

        /// <summary>
        /// 追加ライン幅
        /// </summary>
        public int SimpleProfileChart_AdditionalLineWidth
        {
            get => setting.SimpleProfileChart_AdditionalLineWidth;
            set => setting.SimpleProfileChart_AdditionalLineWidth = value;
        }

        /// <summary>
        /// 高さ測定線色
        /// </summary>
        public Color SimpleProfileChart_HeightColor
        {
            // Each measurement kind (height, step, width, angle, max/min height) has its own
            // colour entry. None is derived from another.
            get => setting.SimpleProfileChart_HeightColor;
            set => setting.SimpleProfileChart_HeightColor = value;
        }

        /// <summary>
        /// 段差測定線色
        /// </summary>
        public Color SimpleProfileChart_StepHighColor
        {
            get => setting.SimpleProfileChart_StepHighColor;
            set => setting.SimpleProfileChart_StepHighColor = value;
        }

        /// <summary>
        /// 幅測定線色
        /// </summary>
        public Color SimpleProfileChart_WidthColor
        {
            get => setting.SimpleProfileChart_WidthColor;
            set => setting.SimpleProfileChart_WidthColor = value;
        }

        /// <summary>
        /// 角度線色
        /// </summary>
        public Color SimpleProfileChart_AngleColor
        {
            get => setting.SimpleProfileChart_AngleColor;
            set => setting.SimpleProfileChart_AngleColor = value;
        }

        /// <summary>
        /// 最大・最小高さ線色
        /// </summary>
        public Color SimpleProfileChart_MaxMinHeightColor
        {
            get => setting.SimpleProfileChart_MaxMinHeightColor;
            set => setting.SimpleProfileChart_MaxMinHeightColor = value;
        }

        /// <summary>
        /// 編集サイズ
        /// </summary>
        public int SimpleProfileChart_PointSize
        {
            // The editing point size and the selected point size below are independent. Neither is
            // checked against the other.
            get => setting.SimpleProfileChart_PointSize;
            set => setting.SimpleProfileChart_PointSize = value;
        }

        /// <summary>
        /// 点色
        /// </summary>
        public Color SimpleProfileChart_PointColor
        {
            get => setting.SimpleProfileChart_PointColor;
            set => setting.SimpleProfileChart_PointColor = value;
        }

        /// <summary>
        /// 選択サイズ
        /// </summary>
        public int SimpleProfileChart_SelectedPointSize
        {
            get => setting.SimpleProfileChart_SelectedPointSize;
            set => setting.SimpleProfileChart_SelectedPointSize = value;
        }

        /// <summary>
        /// 線の色
        /// </summary>
        public Color SimpleProfileChart_LineColor
        {
            // The general line colour is separate from every per-measurement colour above.
            get => setting.SimpleProfileChart_LineColor;
            set => setting.SimpleProfileChart_LineColor = value;
        }

        /// <summary>
        /// 比較の色
        /// </summary>
        public Color SimpleProfileChart_ComparisonColor
        {
            // The comparison colour and the upper and lower area colours are three separate
            // entries. Unlike ProfileCompUpperAreaAlpha, no separate alpha is kept for these, so
            // any transparency has to come from the Color values themselves.
            get => setting.SimpleProfileChart_ComparisonColor;
            set => setting.SimpleProfileChart_ComparisonColor = value;
        }

        /// <summary>
        /// 比較上側エリア
        /// </summary>
        public Color SimpleProfileChart_ComparisonUpperAreaColor
        {
            get => setting.SimpleProfileChart_ComparisonUpperAreaColor;
            set => setting.SimpleProfileChart_ComparisonUpperAreaColor = value;
        }

        /// <summary>
        /// 比較下側エリア
        /// </summary>
        public Color SimpleProfileChart_ComparisonLowerAreaColor
        {
            get => setting.SimpleProfileChart_ComparisonLowerAreaColor;
            set => setting.SimpleProfileChart_ComparisonLowerAreaColor = value;
        }

        /// <summary>
        /// 円の色
        /// </summary>
        public Color SimpleProfileChart_CircleColor
        {
            // The circle and radius colours are independent entries.
            get => setting.SimpleProfileChart_CircleColor;
            set => setting.SimpleProfileChart_CircleColor = value;
        }

        /// <summary>
        /// 半径色
        /// </summary>
        public Color SimpleProfileChart_RadiusColor
        {
            get => setting.SimpleProfileChart_RadiusColor;
            set => setting.SimpleProfileChart_RadiusColor = value;
        }

        /// <summary>
        /// 3D表示　Z軸固定
        /// </summary>
        public bool D3View_ZAxisFixed
        {
            // The Z-axis-fixed flag and the Z range values further down are separate. The range
            // stays stored when the flag is off.
            get => setting.D3View_ZAxisFixed;
            set => setting.D3View_ZAxisFixed = value;
        }

        /// <summary>
        /// 3D表示　固定視点表示
        /// </summary>
        public bool D3View_FixedModelView
        {
            // The fixed-view flag and the angle and zoom values below are separate entries, and
            // those values are kept while the flag is off.
            get => setting.D3View_FixedModelView;
            set => setting.D3View_FixedModelView = value;
        }

        /// <summary>
        /// 3D表示　X角度
        /// </summary>
        public double D3View_FixedAngleX
        {
            // Each angle is a bare double, with no normalisation to a range such as 0 to 360 done
            // here.
            get => setting.D3View_FixedAngleX;
            set => setting.D3View_FixedAngleX = value;
        }

        /// <summary>
        /// 3D表示　Y角度
        /// </summary>
        public double D3View_FixedAngleY
        {
            get => setting.D3View_FixedAngleY;
            set => setting.D3View_FixedAngleY = value;
        }

        /// <summary>
        /// 3D表示　Z角度
        /// </summary>
        public double D3View_FixedAngleZ
        {
            get => setting.D3View_FixedAngleZ;
            set => setting.D3View_FixedAngleZ = value;
        }

        /// <summary>
        /// 3D表示　ズーム
        /// </summary>
        public double D3View_FixedZoom
        {
            // The zoom is stored as given. Zero or negative zoom values are not rejected.
            get => setting.D3View_FixedZoom;
            set => setting.D3View_FixedZoom = value;
        }

        /// <summary>
        /// 選択した固定アングルとーズム値
        /// </summary>
        public int D3View_FixedAngleZoomId
        {
            // The id is stored as an int, and the wrapper does not check it against
            // D3View_AngleZoomValues or any other list.
            get => setting.D3View_FixedAngleZoomId;
            set => setting.D3View_FixedAngleZoomId = value;
        }

        /// <summary>
        /// 3D表示　背景色
        /// </summary>
        public Color D3View_BackColor
        {
            get => setting.D3View_BackColor;
            set => setting.D3View_BackColor = value;
        }

        /// <summary>
        /// 3D表示　記号の色
        /// </summary>
        public Color D3View_AxisColor
        {
            // The axis colour and the visibility flag are separate, so hiding the axis keeps its
            // colour.
            get => setting.D3View_AxisColor;
            set => setting.D3View_AxisColor = value;
        }

        /// <summary>
        /// 3D表示　記号の表示
        /// </summary>
        public bool D3View_AxisVisible
        {
            get => setting.D3View_AxisVisible;
            set => setting.D3View_AxisVisible = value;
        }

        /// <summary>
        /// 3D表示　Z軸下
        /// </summary>
        public decimal D3View_ZRangeBottom
        {
            // Unlike most numeric entries here, the Z range uses decimal, matching the store's
            // type. Bottom and top are not compared, so an inverted pair is returned as written.
            get => setting.D3View_ZRangeBottom;
            set => setting.D3View_ZRangeBottom = value;
        }

        /// <summary>
        /// 3D表示　Z軸上
        /// </summary>
        public decimal D3View_ZRangeTop
        {
            get => setting.D3View_ZRangeTop;
            set => setting.D3View_ZRangeTop = value;
        }

        /// <summary>
        /// 3D表示　Z軸単位
        /// </summary>
        public string D3View_ZRangeUnit
        {
            // The unit applies to both D3View_ZRangeBottom and D3View_ZRangeTop, and nothing here
            // converts them when it changes.
            get => setting.D3View_ZRangeUnit;
            set => setting.D3View_ZRangeUnit = value;
        }

        /// <summary>
        /// 3D表示　ライティング
        /// </summary>
        public bool D3View_LightEnable
        {
            get => setting.D3View_LightEnable;
            set => setting.D3View_LightEnable = value;
        }

        /// <summary>
        /// 3D表示　疑似カラー
        /// </summary>
        public string D3View_SurfacePseudoColor
        {
            // The pseudo-colour choice is free text, not an enum. Unknown names are stored and
            // returned unchanged.
            get => setting.D3View_SurfacePseudoColor;
            set => setting.D3View_SurfacePseudoColor = value;
        }

        /// <summary>
        /// 3D表示　実カラー区分色混合比
        /// </summary>
        public double D3View_SurfaceRealColorMixRatio
        {
            // The mix ratio is forwarded with no check that it lies between 0 and 1.
            get => setting.D3View_SurfaceRealColorMixRatio;
            set => setting.D3View_SurfaceRealColorMixRatio = value;
        }

        /// <summary>
        /// 3D表示　Z比率
        /// </summary>
        public double D3View_ZRatio
        {
            // The Z ratio and the option flag below are separate entries; the ratio stays stored
            // when the option is off.
            get => setting.D3View_ZRatio;
            set => setting.D3View_ZRatio = value;
        }

        /// <summary>
        /// 3D表示　Z比率オプション
        /// </summary>
        public bool D3View_ZRatioOption
        {
            get => setting.D3View_ZRatioOption;
            set => setting.D3View_ZRatioOption = value;
        }

        /// <summary>
        /// 3D表示　選択した固定アングルとーズム値
        /// </summary>
        public StringCollection D3View_AngleZoomValues
        {
            // StringCollection is a mutable reference type, and the wrapper hands over whatever
            // object the store's getter returns without copying it. A null collection is passed
            // along as well.
            get => setting.D3View_AngleZoomValues;
            set => setting.D3View_AngleZoomValues = value;
        }

        /// <summary>
        /// 3D表示　カラーガイド位置とサイズ
        /// </summary>
        public Rectangle D3View_ColorGuideBounds
        {
            get
            {
                // Decodes the stored text as four comma-separated integers in X, Y, Width, Height
                // order, the same order the setter writes. For example, "10,20,300,40" becomes a
                // rectangle at (10, 20) sized 300 by 40. Null or empty text goes straight to the
                // fallback below.
                if (!string.IsNullOrEmpty(setting.D3View_ColorGuideBounds))
                {
                    try
                    {
                        // Split keeps empty pieces, so "10,,300,40" still gives four parts and the
                        // empty one fails in int.Parse. Text with three or five parts skips
                        // parsing entirely and falls through to the fallback.
                        var values = setting.D3View_ColorGuideBounds.Split(',');
                        if (values.Length == 4)
                        {
                            // int.Parse throws on non-numeric text or on values beyond the int
                            // range, and the catch below absorbs that. Leading and trailing spaces
                            // are allowed, so "10, 20, 300, 40" parses the same as the text
                            // without spaces.
                            var x = int.Parse(values[0]);
                            var y = int.Parse(values[1]);
                            var w = int.Parse(values[2]);
                            var h = int.Parse(values[3]);

                            // Negative or zero sizes are not rejected, so a stored "5,5,-10,0" is
                            // returned as a rectangle with those exact numbers.
                            return new Rectangle(x, y, w, h);
                        }
                    }
                    catch
                    {
                    }
                }

                // The fallback (-1, -1, 0, 0) comes back for empty text, for a wrong part count
                // and for any parse failure. The same rectangle is also returned if exactly
                // "-1,-1,0,0" was stored, so a caller cannot tell those cases apart from the value
                // alone.
                return new Rectangle(-1, -1, 0, 0);
            }
            set
            {
                // Writes the format the getter expects, so any Rectangle round trips, including
                // negative coordinates such as "-5,-5,100,50". Both the interpolation and
                // int.Parse use the current culture, so the round trip holds as long as the
                // culture is the same when writing and reading.
                setting.D3View_ColorGuideBounds = $"{value.X},{value.Y},{value.Width},{value.Height}";
            }
        }

        /// <summary>
        /// 3D表示　カラーガイドの表示サイズ
        /// </summary>
        public Size D3View_ColorGuideViewingSize
        {
            // Unlike the colour guide bounds, this Size goes straight to the store with no text
            // conversion in the wrapper.
            get => setting.D3View_ColorGuideViewingSize;
            set => setting.D3View_ColorGuideViewingSize = value;
        }

        /// <summary>
        /// 3D表示　品質
        /// </summary>
        public int D3View_Resolution
        {
            // The resolution int is forwarded with no range check.
            get => setting.D3View_Resolution;
            set => setting.D3View_Resolution = value;
        }

        /// <summary>
        /// 3D表示　目盛値フォント
        /// </summary>
        public Font D3View_AxisLabelFont
        {
            // The axis label font is passed through like the other Font properties.
            get => setting.D3View_AxisLabelFont;
            set => setting.D3View_AxisLabelFont = value;
        }

        /// <summary>
        /// スムージング設定画面位置
        /// </summary>
        public string SmoothingFormLocation
        {
            // These form locations are plain strings, unlike MainFormLocation, which is a Point.
            // The wrapper does not parse them, so the writer and the reader must agree on their
            // format.
            get => setting.SmoothingFormLocation;
            set => setting.SmoothingFormLocation = value;
        }

        /// <summary>
        /// ノイズカット設定画面位置
        /// </summary>
        public string NoiseCutFormLocation
        {
            get => setting.NoiseCutFormLocation;
            set => setting.NoiseCutFormLocation = value;
        }

        /// <summary>
        /// ノイズカット設定画面サイズ
        /// </summary>
        public string NoiseCutFormSize
        {
            // The noise cut form size is text as well, unlike the Size used for the main form. It
            // is stored and returned unchanged.
            get => setting.NoiseCutFormSize;
            set => setting.NoiseCutFormSize = value;
        }

        /// <summary>
        /// ピークサイズ
        /// </summary>
        public int LevelCorretionPeekSize
        {
            // The property keeps the store's spelling, LevelCorretion, so renaming it here alone
            // would break the forwarding call.
            get => setting.LevelCorretionPeekSize;
            set => setting.LevelCorretionPeekSize = value;
        }

        /// <summary>
        /// レベル補正　絶対値高さで基準高さを設定する
        /// </summary>
        public bool LevelCorretionSetBaseHeight
        {
            // The base-height flag is separate from the three points and the other level
            // correction entries below.
            get => setting.LevelCorretionSetBaseHeight;
            set => setting.LevelCorretionSetBaseHeight = value;
        }

        /// <summary>
        /// レベル補正　詳細設定位置１
        /// </summary>
        public Point LevelCorretionPoint1
        {
            // Each of the three points is its own entry. Setting one does not touch the others,
            // and the points are not checked for being distinct.
            get => setting.LevelCorretionPoint1;
            set => setting.LevelCorretionPoint1 = value;
        }

        /// <summary>
        /// レベル補正　詳細設定位置２
        /// </summary>
        public Point LevelCorretionPoint2
        {
            get => setting.LevelCorretionPoint2;
            set => setting.LevelCorretionPoint2 = value;
        }

        /// <summary>
        /// レベル補正　詳細設定位置３
        /// </summary>
        public Point LevelCorretionPoint3
        {
            get => setting.LevelCorretionPoint3;
            set => setting.LevelCorretionPoint3 = value;
        }

        /// <summary>
        /// レベル補正　方向補正状態
        /// </summary>
        public bool LevelCorrectionXyz
        {
            // The direction flag, display method and base area are separate entries. Any int is
            // accepted for the method and the area.
            get => setting.LevelCorrectionXyz;
            set => setting.LevelCorrectionXyz = value;
        }

        /// <summary>
        /// レベル補正　基準平面方式
        /// </summary>
        public int LevelCorrectionDisplayMethod
        {
            get => setting.LevelCorrectionDisplayMethod;
            set => setting.LevelCorrectionDisplayMethod = value;
        }

        /// <summary>
        /// レベル補正　基準面積
        /// </summary>
        public int LevelCorrectionBaseArea
        {
            get => setting.LevelCorrectionBaseArea;
            set => setting.LevelCorrectionBaseArea = value;
        }

        /// <summary>
        /// レベル補正　プレビュー画面位置
        /// </summary>
        public string LevelCorrectionFormLocation
        {
            // The preview form location and size are strings, like the other form location
            // strings, and are parsed nowhere in this class.
            get => setting.LevelCorrectionFormLocation;
            set => setting.LevelCorrectionFormLocation = value;
        }

        /// <summary>
        /// レベル補正　プレビュー画面ウィンドウサイズ
        /// </summary>
        public string LevelCorrectionFormSize
        {
            get => setting.LevelCorrectionFormSize;
            set => setting.LevelCorrectionFormSize = value;
        }

        /// <summary>
        /// 高さ歪み補正　中心点
        /// </summary>
        public Point HeightDistortionCorrectCenter
        {
            // The centre Point and the distance and aberration values below are independent
            // entries.
            get => setting.HeightDistortionCorrectCenter;
            set => setting.HeightDistortionCorrectCenter = value;
        }

        /// <summary>
        /// 高さ歪み補正　基準高さカーソル位置
        /// </summary>
        public double HeightDistortionCorrectDistance
        {
            // The distance and aberration are bare doubles. Each has its own unit string entry,
            // and no conversion happens between number and unit here.
            get => setting.HeightDistortionCorrectDistance;
            set => setting.HeightDistortionCorrectDistance = value;
        }

        /// <summary>
        /// 高さ歪み補正　カーソル位置単位
        /// </summary>
        public string HeightDistortionCorrectDistanceUnit
        {
            get => setting.HeightDistortionCorrectDistanceUnit;
            set => setting.HeightDistortionCorrectDistanceUnit = value;
        }

        /// <summary>
        /// 高さ歪み補正　収差補正半径
        /// </summary>
        public double HeightDistortionCorrectAberration
        {
            get => setting.HeightDistortionCorrectAberration;
            set => setting.HeightDistortionCorrectAberration = value;
        }

        /// <summary>
        /// 高さ歪み補正　収差補正半径単位
        /// </summary>
        public string HeightDistortionCorrectAberrationUnit
        {
            get => setting.HeightDistortionCorrectAberrationUnit;
            set => setting.HeightDistortionCorrectAberrationUnit = value;
        }

        /// <summary>
        /// 高さ歪み補正　プレビューウインドウの位置
        /// </summary>
        public string HeightDistortionCorrectFormLocation
        {
            // The public name is spelled Location, but the store entry it forwards to is spelled
            // FormLoaction, so a search for either spelling finds only one side.
            get => setting.HeightDistortionCorrectFormLoaction;
            set => setting.HeightDistortionCorrectFormLoaction = value;
        }

        /// <summary>
        /// 光コム表面形状測定機　フィルタ　反射光強度範囲上限値
        /// </summary>
        public float OptoCombReflectionIntensityRangeUpperLimit
        {
            // The upper and lower intensity limits are separate floats. The wrapper does not keep
            // the upper one above the lower one, so an inverted pair comes back as written.
            get => setting.OptoCombReflectionIntensityRangeUpperLimit;
            set => setting.OptoCombReflectionIntensityRangeUpperLimit = value;
        }

        /// <summary>
        /// 光コム表面形状測定機　フィルタ　反射光強度範囲下限値
        /// </summary>
        public float OptoCombReflectionIntensityRangeLowerLimit
        {
            get => setting.OptoCombReflectionIntensityRangeLowerLimit;
            set => setting.OptoCombReflectionIntensityRangeLowerLimit = value;
        }

        /// <summary>
        /// 光コム表面形状測定機　フィルタ　偏差フィルタ値
        /// </summary>
        public float OptoCombDeviationValue
        {
            // The deviation value, filter size and repetition count are three independent entries.
            // A zero or negative size or count is not rejected here.
            get => setting.OptoCombDeviationValue;
            set => setting.OptoCombDeviationValue = value;
        }

        /// <summary>
        /// 光コム表面形状測定機　フィルタ　偏差フィルタサイズ
        /// </summary>
        public int OptoCombDeviationFilterSize
        {
            get => setting.OptoCombDeviationFilterSize;
            set => setting.OptoCombDeviationFilterSize = value;
        }

        /// <summary>
        /// 光コム表面形状測定機　フィルタ　偏差フィルタ反復回数
        /// </summary>
        public int OptoCombDeviationRepetation
        {
            get => setting.OptoCombDeviationRepetation;
            set => setting.OptoCombDeviationRepetation = value;
        }

        /// <summary>
        /// 光コム表面形状測定機　フィルタ　無効値除去フィルタ　無条件実行
        /// </summary>
        public bool OptoCombInvalidValueRemovalAll
        {
            // The run-always flag and the filter size and type below are separate. Size and type
            // stay stored while the flag is set.
            get => setting.OptoCombInvalidValueRemovalAll;
            set => setting.OptoCombInvalidValueRemovalAll = value;
        }

        /// <summary>
        /// 光コム表面形状測定機　フィルタ　無効値除去フィルタ　条件判定サイズ
        /// </summary>
        public int OptoCombInvalidValueRemovalFilterSize
        {
            get => setting.OptoCombInvalidValueRemovalFilterSize;
            set => setting.OptoCombInvalidValueRemovalFilterSize = value;
        }

        /// <summary>
        /// 光コム表面形状測定機　フィルタ　無効値除去フィルタ　実行条件タイプ
        /// </summary>
        public int OptoCombInvalidValueRemovalFilterType
        {
            // The condition type is a bare int, and values outside whatever codes the filter uses
            // are not rejected.
            get => setting.OptoCombInvalidValueRemovalFilterType;
            set => setting.OptoCombInvalidValueRemovalFilterType = value;
        }

        /// <summary>
        /// 光コム表面形状測定機　フィルタ　ガウシアンフィルタ　ガウシアンシグマX
        /// </summary>
        public float OptoCombGaussianSigmaX
        {
            // The sigma is forwarded with no check that it is positive.
            get => setting.OptoCombGaussianSigmaX;
            set => setting.OptoCombGaussianSigmaX = value;
        }

        /// <summary>
        /// 光コム表面形状測定機　フィルタ設定　画面の位置
        /// </summary>
        public string OptoCombFilterFormLocation
        {
            get => setting.OptoCombFilterFormLocation;
            set => setting.OptoCombFilterFormLocation = value;
        }

        /// <summary>
        /// 光コムフィルタ　曲面補正の近似曲面の次数
        /// </summary>
        public int OptoCombCurvedSurfaceCorrOrder
        {
            // The correction order is an int passed through without bounds.
            get => setting.OptoCombCurvedSurfaceCorrOrder;
            set => setting.OptoCombCurvedSurfaceCorrOrder = value;
        }

        /// <summary>
        /// 光コムフィルタ　曲面補正の計測機画面の位置
        /// </summary>
        public string OptoCombCurvedSurfaceCorrFormLocation
        {
            get => setting.OptoCombCurvedSurfaceCorrFormLocation;
            set => setting.OptoCombCurvedSurfaceCorrFormLocation = value;
        }

        /// <summary>
        /// メインウィンドウ位置
        /// </summary>
        public Point MainFormLocation
        {
            // The main form location and size use Point and Size directly, unlike the string
            // locations used for the dialog forms.
            get => setting.MainFormLocation;
            set => setting.MainFormLocation = value;
        }

        /// <summary>
        /// メインウィンドウサイズ
        /// </summary>
        public Size MainFormSize
        {
            get => setting.MainFormSize;
            set => setting.MainFormSize = value;
        }

        /// <summary>
        /// メインウィンドウステート
        /// </summary>
        public FormWindowState? MainFormWindowState
        {
            get
            {
                // Enum.TryParse reads the stored text by member name, so "Maximized" gives
                // FormWindowState.Maximized. Numeric text such as "2" also succeeds. A failed
                // parse, including the empty text the setter writes for null, gives null rather
                // than a default state.
                if (Enum.TryParse(setting.MainFormWindowState, out FormWindowState state))
                {
                    return state;
                }

                return null;
            }
            set
            {
                // A null value is stored as empty text rather than leaving the old text in place,
                // so it reads back as null. A real state is written by name; for example,
                // FormWindowState.Minimized becomes "Minimized", which the getter parses back.
                if (value.HasValue)
                {
                    setting.MainFormWindowState = value.Value.ToString();
                }
                else
                {
                    setting.MainFormWindowState = "";
                }
            }
        }

        /// <summary>
        /// 分析データチャートフレーム　ウィンドウステート
        /// </summary>
        public string ChartFormWindowState
        {
            // Unlike MainFormWindowState, this is raw text and is not parsed into FormWindowState.
            // The caller converts it and handles any text it cannot read.
            get => setting.ChartFormWindowState;
            set => setting.ChartFormWindowState = value;
        }

        /// <summary>
        /// 分析データ一覧フレーム　ウィンドウステート
        /// </summary>
        public string ResultListFormWindowState
        {
            // The result list window state is raw text too, handled like ChartFormWindowState.
            get => setting.ResultListFormWindowState;
            set => setting.ResultListFormWindowState = value;
        }

        /// <summary>
        /// 分析データチャート　ウィンドウ位置
        /// </summary>
        public Point ChartFormLocation
        {
            // The chart and result list forms each store a Point location and a Size, with no
            // check against screen bounds here.
            get => setting.ChartFormLocation;
            set => setting.ChartFormLocation = value;
        }

        /// <summary>
        /// 分析データチャート　ウィンドウサイズ
        /// </summary>
        public Size ChartFormSize
        {
            get => setting.ChartFormSize;
            set => setting.ChartFormSize = value;
        }

        /// <summary>
        /// 分析データ一覧　ウィンドウ位置
        /// </summary>
        public Point ResultListFormLocation
        {
            get => setting.ResultListFormLocation;
            set => setting.ResultListFormLocation = value;
        }

        /// <summary>
        /// 分析データ一覧　ウィンドウサイズ
        /// </summary>
        public Size ResultListFormSize
        {
            get => setting.ResultListFormSize;
            set => setting.ResultListFormSize = value;
        }

        /// <summary>
        /// 分析データ一覧　最大化ボタンを押した状態の記録
        /// </summary>
        public bool ResultListFormExpanding
        {
            // The expanding flags are separate from the window state strings, so the two can
            // disagree if only one is updated.
            get => setting.ResultListFormExpanding;
            set => setting.ResultListFormExpanding = value;
        }

        /// <summary>
        /// 分析データチャート　最大化ボタンを押した状態の記録
        /// </summary>
        public bool ChartFormExpanding
        {
            get => setting.ChartFormExpanding;
            set => setting.ChartFormExpanding = value;
        }

        /// <summary>
        /// 分析データチャートの表示
        /// </summary>
        public bool ChartFormVisible
        {
            // The visibility flags for the chart and the result list are independent of each other
            // and of their stored sizes.
            get => setting.ChartFormVisible;
            set => setting.ChartFormVisible = value;
        }

        /// <summary>
        /// 分析データ一覧の表示
        /// </summary>
        public bool ResultListFormVisible
        {
            get => setting.ResultListFormVisible;
            set => setting.ResultListFormVisible = value;
        }

        /// <summary>
        /// ウィンドウの自動整列
        /// </summary>
        public bool WindowAutoLineup
        {
            // A single on/off flag. The wrapper does not arrange any windows itself.
            get => setting.WindowAutoLineup;
            set => setting.WindowAutoLineup = value;
        }

        /// <summary>
        /// 表示スケール
        /// </summary>
        public int ApplicationScale
        {
            // The scale is an int forwarded with no range check. A zero or negative scale is
            // stored as given.
            get => setting.ApplicationScale;
            set => setting.ApplicationScale = value;
        }

        /// <summary>
        /// メインフォームの最近使用したファイル
        /// </summary>
        public string RecentFiles
        {
            // The recent file list is held in one string. Splitting it into entries and joining it
            // back are done elsewhere, so the separator must be agreed between writer and reader.
            get => setting.RecentFiles;
            set => setting.RecentFiles = value;
        }

        /// <summary>
        /// 測定結果の桁数
        /// </summary>
        public int DecimalDigits
        {
            // The digit count is not clamped. A negative or very large value is stored and
            // returned unchanged, and any formatting code that uses it must guard against that.
            get => setting.DecimalDigits;
            set => setting.DecimalDigits = value;
        }

        /// <summary>
        /// X軸Y軸のデフォルト単位
        /// </summary>
        public string XYUnit
        {
            // The default XY and Z units are separate strings. Changing one does not affect the
            // other, and stored values elsewhere are not converted when either changes.
            get => setting.XYUnit;
            set => setting.XYUnit = value;
        }

        /// <summary>
        /// Z軸のデフォルト単位
        /// </summary>
        public string ZUnit
        {
            get => setting.ZUnit;
            set => setting.ZUnit = value;
        }

        /// <summary>
        /// Z軸高さデータの補正係数
        /// </summary>
        public double ZCorrectionCoefficient
        {
            // The coefficient is only stored here and is not applied to any data by this class.
            // Zero and negative factors are not rejected.
            get => setting.ZCorrectionCoefficient;
            set => setting.ZCorrectionCoefficient = value;
        }

        /// <summary>
        /// 指定した断面画像エクスポート
        /// </summary>
        public string D2MeasurementApplication
        {
            // The public name drops the Path suffix of the store entry
            // D2MeasurementApplicationPath, so a search for one name does not find the other.
            get => setting.D2MeasurementApplicationPath;
            set => setting.D2MeasurementApplicationPath = value;
        }

        /// <summary>
        /// Csv(コンマ区切り)データを読み込む際のピッチ col row
        /// </summary>
        public string LoadCsvFilePicth
        {
            // The pitch is kept as one string, described in the summary as col and row. The
            // wrapper neither splits it nor checks that both parts are present.
            get => setting.LoadCsvFilePicth;
            set => setting.LoadCsvFilePicth = value;
        }

        /// <summary>
        /// 読み込むcsvファイルの空値
        /// </summary>
        public string LoadCsvFileEmptyValue
        {
            // The empty-value marker is text, compared and applied elsewhere. The wrapper stores
            // it unchanged.
            get => setting.LoadCsvFileEmptyValue;
            set => setting.LoadCsvFileEmptyValue = value;
        }

        /// <summary>
        /// Csv(コンマ区切り)データのXY倍率
        /// </summary>
        public double LoadCsvFileXYCalibration
        {
            // The XY calibration factor is a bare double; zero is not rejected.
            get => setting.LoadCsvFileXYCalibration;
            set => setting.LoadCsvFileXYCalibration = value;
        }

        /// <summary>
        /// 読み込むcsvファイルのxy単位
        /// </summary>
        public string LoadCsvFileXYUnit
        {
            // The CSV XY and Z units are separate from the default XYUnit and ZUnit above.
            // Changing one pair leaves the other untouched.
            get => setting.LoadCsvFileXYUnit;
            set => setting.LoadCsvFileXYUnit = value;
        }

        /// <summary>
        /// 読み込むcsvファイルのz単位
        /// </summary>
        public string LoadCsvFileZUnit
        {
            get => setting.LoadCsvFileZUnit;
            set => setting.LoadCsvFileZUnit = value;
        }

        /// <summary>
        /// Zmapファイルを読み込む際の空値の設定
        /// </summary>
        public string LoadZrpFileEmptyValue
        {
            // The Zmap empty-value text is independent of LoadCsvFileEmptyValue, though the two
            // play a similar role for different file types.
            get => setting.LoadZrpFileEmptyValue;
            set => setting.LoadZrpFileEmptyValue = value;
        }

        /// <summary>
        /// 選択した範囲の表示状態
        /// </summary>
        public bool SelectionViewerFrameVisible
        {
            // The frame visibility flag and frame colour are separate, so hiding the frame keeps
            // its colour.
            get => setting.SelectionViewerFrameVisible;
            set => setting.SelectionViewerFrameVisible = value;
        }

        /// <summary>
        /// 選択した範囲の枠色
        /// </summary>
        public Color SelectionViewerFrameColor
        {
            get => setting.SelectionViewerFrameColor;
            set => setting.SelectionViewerFrameColor = value;
        }

        /// <summary>
        /// データ画面モード
        /// </summary>
        public int D3DocumentFormMode
        {
            // The mode is a bare int and is not checked against any list of modes.
            get => setting.D3DocumentFormMode;
            set => setting.D3DocumentFormMode = value;
        }

        /// <summary>
        /// データ画面のスプリッターの位置
        /// </summary>
        public double DocumentFormSplitPos
        {
            // The splitter position is a double forwarded without range limits.
            get => setting.DocumentFormSplitPos;
            set => setting.DocumentFormSplitPos = value;
        }

        /// <summary>
        /// 初回起動のフラグ
        /// </summary>
        public virtual bool FirstBoot
        {
            // Along with Dispose, Save, Reload, Reset and the three preview bounds rectangles,
            // this is one of the only members a subclass can override. Every other forwarding
            // property always goes to the Settings instance created in the constructor.
            get => setting.FirstBoot;
            set => setting.FirstBoot = value;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public virtual void Save()
        {
            // Hands persistence to the store. Only values held by the Settings object are
            // involved, so the three preview bounds rectangles, which live on the wrapper, are not
            // covered by this call.
            setting.Save();
        }

        /// <summary>
        /// 再ロード
        /// </summary>
        public virtual void Reload()
        {
            // Calls the store's own Reload. The preview bounds rectangles on the wrapper keep
            // whatever values they had, because the store cannot reach them.
            setting.Reload();
        }

        /// <summary>
        /// リセット
        /// </summary>
        public virtual void Reset()
        {
            // Calls the store's own Reset. As with Save and Reload, the three preview bounds
            // rectangles are left untouched, so a caller wanting a full reset must clear them
            // separately.
            setting.Reset();
        }
    }
}
