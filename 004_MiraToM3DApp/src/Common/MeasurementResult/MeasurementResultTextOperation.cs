using System;
using MiraTo.M3DApp.Common.Utility;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    /// <summary>
    /// 測定結果テキストの操作抽象クラス
    /// </summary>
    public abstract class MeasurementResultTextOperation : IMeasurementResultTextOperation, IDisposable
    {
        /// <summary>
        /// 操作中かどうか
        /// </summary>
        public abstract bool IsOperating { get; }

        // 入力イベントに対する戻り値は下記の理由による
        // ・全ての入力に対し、このクラスで入力を処理してはいけない
        // ・このクラスの入力処理で入力を処理した場合は他のクラスは処理してはいけない
        // ・このクラスの入力処理で入力を処理していない場合は他のクラスも処理しても良い

        /// <summary>
        /// マウス入力 押下
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        /// <returns>このクラスで処理した場合はTrue</returns>
        public abstract bool MouseDown(object sender, MouseEventArgs e);

        /// <summary>
        /// マウス入力 解放
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        /// <returns>このクラスで処理した場合はTrue</returns>
        public abstract bool MouseUp(object sender, MouseEventArgs e);

        /// <summary>
        /// マウス入力 移動
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        /// <returns>このクラスで処理した場合はTrue</returns>
        public abstract bool MouseMove(object sender, MouseEventArgs e);

        /// <summary>
        /// True when the point falls on text handled by this operation; derived classes decide what
        /// counts as a hit.
        /// </summary>
        public abstract bool OnText(System.Drawing.Point point);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="texts">測定結果テキスト管理オブジェクト</param>
        protected MeasurementResultTextOperation(MeasurementResultTextCollection texts)
        {
            // A null renderer marks the operation as not initialized; Initialize must be called
            // before input is handled.
            Renderer = null;

            Texts = texts;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public virtual void Dispose()
        {
            // After disposal Texts is null, so derived classes must not use it.
            Renderer = null;
            
            Texts = null;
        }

        /// <summary>
        /// 初期化したかどうか
        /// </summary>
        protected bool Initialized
        {
            get { return Renderer != null; }
        }

        /// <summary>
        /// レンダラ
        /// </summary>
        protected IViewerControlRenderer Renderer
        {
            get;
            private set;
        }

        /// <summary>
        /// 測定結果テキスト管理オブジェクト
        /// </summary>
        protected MeasurementResultTextCollection Texts
        {
            get;
            private set;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="renderer">測定結果テキストレンダラ</param>
        public virtual void Initialize(IViewerControlRenderer renderer)
        {
            this.Renderer = renderer;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public virtual void Uninitialize()
        {
            this.Renderer = null;
        }
    }
}
