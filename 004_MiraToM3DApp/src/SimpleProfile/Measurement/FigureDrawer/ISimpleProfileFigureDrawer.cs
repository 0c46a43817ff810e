/*
 * Draws one measurement figure on the profile chart through ProfileChartGraphics. A drawer is
 * cloned per figure, and the clone gets its Figure, color, line width and editing-mark flag before
 * Draw; FigureType tells which figures it fits. The generic form re-declares Figure with the
 * concrete type T, hiding the untyped property.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 計測図形 1 つをチャートに描く。図形ごとに複製 (Clone) して線幅・色・編集マークを設定してから描く。
    /// </summary>
    internal interface ISimpleProfileFigureDrawer : ICloneable
    {
        /// <summary>描く図形</summary>
        ISimpleProfileFigure Figure { get; set; }

        /// <summary>描ける図形の型</summary>
        Type FigureType { get; }

        /// <summary>編集マークを描くか</summary>
        bool IsDrawEditingMark { get; set; }

        Color Color { get; set; }

        int LineWidth { get; set; }

        /// <summary>false なら描かない</summary>
        bool Enabled { get; set; }

        void Draw(ProfileChartGraphics g);
    }

    /// <summary>
    /// 型 T の図形を描く <see cref="ISimpleProfileFigureDrawer"/>
    /// </summary>
    internal interface ISimpleProfileFigureDrawer<T> : ISimpleProfileFigureDrawer where T : ISimpleProfileFigure
    {
        new T Figure { get; set; }
    }
}
