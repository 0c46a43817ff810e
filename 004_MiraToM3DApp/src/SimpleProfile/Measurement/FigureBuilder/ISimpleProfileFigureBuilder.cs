/*
 * Turns chart mouse input into a measurement figure. The owner forwards MouseDown, MouseMove,
 * MouseUp and MouseLeave, and each handler returns a bool. Building reports the figure while it
 * grows, Built the finished figure and Canceling an abandoned one. Suspend and Resume switch input
 * handling off and on, and the builder is disposable.
 */
using System;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder
{
    /// <summary>
    /// チャート上のマウス操作で計測図形を作る。作成中は Building、完成時に Built を通知する。
    /// </summary>
    internal interface ISimpleProfileFigureBuilder : IDisposable
    {
        event EventHandler<SimpleProfileFigureBuildingEventArgs> Building;

        event EventHandler<SimpleProfileFigureBuiltEventArgs> Built;

        /// <summary>作成中の図形が取り消された</summary>
        event EventHandler Canceling;

        /// <summary>マウス入力の処理を止める (編集中など)</summary>
        void Suspend();

        /// <summary>マウス入力の処理を再開する</summary>
        void Resume();

        bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e);

        bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e);

        bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e);

        bool MouseLeave(object sender, EventArgs e);
    }
}
