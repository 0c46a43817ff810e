/*
 * Holds the ordered list of lines a simple profile chart draws and the curves it currently shows.
 * The current line always comes first, and history lines follow it. Every way of setting lines
 * goes through SetLines. SetLines unsubscribes from the old lines' change events, colours each new
 * line by its position from the shared palette, subscribes to the new lines and raises
 * ProfileLineChanged once. After that, a section-data or line-number change on any held line
 * raises the same event. Curves are replaced by SetCurves without any event.
 */
using System;
using System.Drawing;
using System.Linq;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.Profile;

namespace MiraTo.M3DApp.SimpleProfile.ProfileChart
{
    /// <summary>
    /// 簡易プロファイルチャートに描画されている線の情報です。
    /// 先頭の線が編集中（現在）のプロファイル線で、その後に履歴の線が続きます。
    /// </summary>
    public class SimpleProfileChartDrawingData
    {
        /// <summary>線の色は断面画面のグラフと同じ色の一覧を順に使います。</summary>
        private static readonly Color[] LineColors = new ProfileChartDrawingSetting().LineColors;

        /// <summary>
        /// Replaced as a whole by SetLines and never edited in place. It starts empty so
        /// CurrentProfileLine and IsEmpty work before any line is set.
        /// </summary>
        private SimpleProfileChartDrawingLine[] profileLines = new SimpleProfileChartDrawingLine[0];

        private ISimpleProfileCurve[] curves = new ISimpleProfileCurve[0];

        /// <summary>
        /// 描画する線が変わったとき、または線の断面データか線番号が変わったときに発生します。
        /// </summary>
        public event EventHandler ProfileLineChanged;

        /// <summary>描画する線の一覧（先頭が現在の線）</summary>
        public SimpleProfileChartDrawingLine[] ProfileLines
        {
            get { return this.profileLines; }
        }

        /// <summary>現在のプロファイル線。線がなければ null。</summary>
        public SimpleProfileChartDrawingLine CurrentProfileLine
        {
            // FirstOrDefault gives null when the list is empty, which is the documented "no line"
            // result.
            get { return this.profileLines.FirstOrDefault(); }
        }

        /// <summary>描画する線がないかどうか</summary>
        public bool IsEmpty
        {
            get { return this.profileLines.Length == 0; }
        }

        /// <summary>チャートに表示中の曲線（粗さ曲線、うねり曲線など）</summary>
        public ISimpleProfileCurve[] Curves
        {
            get { return this.curves; }
        }

        /// <summary>
        /// 線をなくします。
        /// </summary>
        public void Clear()
        {
            // Goes through SetLines so the old lines are unsubscribed and listeners are told the
            // chart is now empty.
            this.SetLines(new SimpleProfileChartDrawingLine[0]);
        }

        /// <summary>
        /// 現在の線だけを描画するようにします。
        /// </summary>
        public void SetProfilieLine(SimpleProfileChartDrawingLine line)
        {
            this.SetLines(new[] { line });
        }

        /// <summary>
        /// 現在の線と履歴の線を描画するようにします。
        /// </summary>
        public void SetProfilieLines(SimpleProfileChartDrawingLine targetLine, SimpleProfileChartDrawingLine[] historyLines)
        {
            // The target line takes index 0, so it gets the first palette colour and becomes
            // CurrentProfileLine; history lines keep their given order.
            this.SetLines(new[] { targetLine }.Concat(historyLines).ToArray());
        }

        /// <summary>
        /// 表示中の曲線を置き換えます（チャートの描画中に呼ばれるので、通知はしません）。
        /// </summary>
        public void SetCurves(ISimpleProfileCurve[] curves)
        {
            // A null argument becomes an empty array, so Curves never returns null.
            this.curves = curves ?? new ISimpleProfileCurve[0];
        }

        private void SetLines(SimpleProfileChartDrawingLine[] lines)
        {
            // Detaching from the old lines first stops a line dropped from the list from still
            // raising ProfileLineChanged. A line present in both lists ends with one subscription
            // per event.
            foreach (var l in this.profileLines)
            {
                l.Line.SectionDataNmChanged -= this.Line_Changed;
                l.Line.LineNumberChanged -= this.Line_Changed;
            }
            for (int i = 0; i < lines.Length; i++)
            {
                // Colours wrap by position modulo the palette length. With an 8-colour palette,
                // the line at index 9 gets colour 1. Any colour the caller set beforehand is
                // overwritten.
                lines[i].LineColor = LineColors[i % LineColors.Length];
                lines[i].Line.SectionDataNmChanged += this.Line_Changed;
                lines[i].Line.LineNumberChanged += this.Line_Changed;
            }
            this.profileLines = lines;
            // Raised once per set, even when the new list holds the same lines as before.
            this.OnProfileLineChanged();
        }

        private void Line_Changed(object sender, EventArgs e)
        {
            this.OnProfileLineChanged();
        }

        private void OnProfileLineChanged()
        {
            this.ProfileLineChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
