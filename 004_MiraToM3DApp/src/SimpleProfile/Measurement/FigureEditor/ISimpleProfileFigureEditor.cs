/*
 * Edits one figure on the chart by mouse. FigureType matches either a class or an interface the
 * figure implements, and Owner is the measurement that created the editor. The three mouse
 * handlers each return a bool; Begin and End bracket a drag, during which IsEditing is true.
 */
using System;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor
{
    /// <summary>
    /// チャート上の計測図形 1 つをマウスで編集する。ドラッグの開始と終了を Begin/End で通知する。
    /// </summary>
    internal interface ISimpleProfileFigureEditor
    {
        event EventHandler Begin;

        event EventHandler End;

        /// <summary>編集できる図形の型 (クラスか、図形の実装するインターフェイス)</summary>
        Type FigureType { get; }

        /// <summary>編集する図形</summary>
        ISimpleProfileFigure Figure { get; set; }

        /// <summary>編集者を作った計測</summary>
        object Owner { get; set; }

        /// <summary>ドラッグ中か</summary>
        bool IsEditing { get; }

        bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e);

        bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e);

        bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e);
    }
}
