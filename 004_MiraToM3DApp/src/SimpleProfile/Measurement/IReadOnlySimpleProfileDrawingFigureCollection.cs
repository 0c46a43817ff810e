/*
 * A read-only view of the figures to draw, in three groups: confirmed figures, guide figures and
 * additional figures. Changed is raised when any of them changes, once per batched update.
 */
using System;
using System.Collections.Generic;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    /// <summary>
    /// 描画する計測図形 (確定図形・ガイド図形・追加図形) の読み取り専用の見え方
    /// </summary>
    internal interface IReadOnlySimpleProfileDrawingFigureCollection
    {
        IEnumerable<ISimpleProfileFigure> Figures { get; }

        IEnumerable<ISimpleProfileFigure> GuideFigures { get; }

        IEnumerable<ISimpleProfileFigure> AdditionalFigures { get; }

        /// <summary>いずれかの図形が変わったとき (更新中はまとめて 1 回)</summary>
        event EventHandler Changed;
    }
}
