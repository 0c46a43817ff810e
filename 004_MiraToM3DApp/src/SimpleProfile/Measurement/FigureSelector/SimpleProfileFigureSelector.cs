using System;
using System.Drawing;

using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector {
    /// <summary>
    /// 断面図形オブジェクトのセレクターの基本インターフェイスです。
    /// </summary>
    interface ISimpleProfileFigureSelector {
        /// <summary>
        /// 図形オブジェクト型を取得します。
        /// </summary>
        Type FigureType { get; }

        /// <summary>
        /// チャート設定情報
        /// </summary>
        ChartControlSet Chart { get; set; }

        /// <summary>
        /// 指定した座標の近傍にあるかを問い合わせます。
        /// </summary>
        /// <param name="drawer">オブジェクトドローワー</param>
        /// <param name="point">座標</param> 
        /// <returns>真偽値</returns>
        bool IsNear(ISimpleProfileFigureDrawer drawer, Point point);
    }

    /// <summary>
    /// 断面図形オブジェクトのセレクターです。
    /// </summary>
    abstract class SimpleProfileFigureSelector<drawerT, figureT> : ISimpleProfileFigureSelector
        where drawerT : ISimpleProfileFigureDrawer
        where figureT : ISimpleProfileFigure {

        /// <summary>
        /// チャート設定情報
        /// </summary>
        public ChartControlSet Chart { get; set; }

        /// <summary>
        /// 図形オブジェクト型を取得します。
        /// </summary>
        Type ISimpleProfileFigureSelector.FigureType => this.FigureType;

        /// <summary>
        /// 図形オブジェクト型を取得します。
        /// </summary>
        public Type FigureType => typeof(figureT);

        /// <summary>
        /// Non-generic entry used by the dispatcher. A drawer of another type returns false instead
        /// of throwing on the cast, so any selector can be asked about any drawer.
        /// </summary>
        bool ISimpleProfileFigureSelector.IsNear(ISimpleProfileFigureDrawer drawer, Point point) {
            return drawer is drawerT && this.IsNear((drawerT)drawer, point);
        }

        /// <summary>
        /// 指定した座標の近傍にあるかを問い合わせます。
        /// </summary>
        /// <param name="drawer">オブジェクトドローワー</param>
        /// <param name="point">座標</param> 
        /// <returns>真偽値</returns>
        public abstract bool IsNear(drawerT drawer, Point point);
    }
}
