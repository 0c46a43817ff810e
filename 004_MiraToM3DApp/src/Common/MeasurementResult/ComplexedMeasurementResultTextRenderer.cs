/*
 * Holds a 3D-view renderer and a 2D-view renderer of measurement-result text, and passes
 * initialization, teardown and text updates to each view that the current document form mode
 * shows. Initialize stores the mode, and every later call reads it again through the D3 and D2
 * accessors. Those accessors yield null for a hidden view, so the null-conditional calls skip that
 * view. Because the mode changes only in Initialize, Uninitialize and UpdateText reach the same
 * views that the last Initialize set up.
 */
namespace MiraTo.M3DApp.Common.MeasurementResult
{
    using MiraTo.M3DUI;

    /// <summary>
    /// D2空間とD3空間に対する測定結果ラベル/測定結果フラグの表示/非表示を管理するクラス.
    /// </summary>
    /// <remarks>
    /// コントロールの動作モードによって、コントロールの表示状態が変わる際に、文字の表示/非表示を設定する.
    /// <see cref="MiraTo.M3DApp.Common.ResultDrawingData"/> を介して、個々のコントロールに設定すると、
    /// ２つのコントロール間で、上記処理の相互影響が発生する（動作モードに応じて表示状態が変化する）ため、
    /// 個々のコントロールには <see cref="MiraTo.M3DApp.Common.MeasurementResult.MeasurementResultTextRenderer"/> を設定し、
    /// 本クラスで制御を行う。
    /// </remarks>
    public class ComplexedMeasurementResultTextRenderer
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="d3Renderer">D3レンダラー.</param>
        /// <param name="d2Renderer">D2レンダラー.</param>
        public ComplexedMeasurementResultTextRenderer(
            MeasurementResultTextRenderer d3Renderer,
            MeasurementResultTextRenderer d2Renderer)
        {
            this.D3Renderer = d3Renderer;
            this.D2Renderer = d2Renderer;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Set only by Initialize; until then it holds the default value of D3DocumentFormMode.
        /// </summary>
        private D3DocumentFormMode DocumentFormMode { get; set; }

        private MeasurementResultTextRenderer D3Renderer { get; }

        private MeasurementResultTextRenderer D2Renderer { get; }

        /// <summary>
        /// Yields null when the mode hides the 3D view, so every `this.D3?.` call in this class
        /// does nothing for that view.
        /// </summary>
        private MeasurementResultTextRenderer D3
        {
            get
            {
                if (this.DocumentFormMode.IsShowD3() == false)
                {
                    return null;
                }

                return this.D3Renderer;
            }
        }

        /// <summary>
        /// Same gate for the 2D view, decided by IsShowD2 instead of IsShowD3.
        /// </summary>
        private MeasurementResultTextRenderer D2
        {
            get
            {
                if (this.DocumentFormMode.IsShowD2() == false)
                {
                    return null;
                }

                return this.D2Renderer;
            }
        }
        #endregion

        #region method
        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="documentFormMode">Mouse3Dform動作モード.</param>
        /// <param name="d3Renderer">D3コントロールレンダラー.</param>
        /// <param name="d2Renderer">D2コントロールレンダラー.</param>
        public void Initialize(
            D3DocumentFormMode documentFormMode,
            IViewerControlRenderer d3Renderer,
            IViewerControlRenderer d2Renderer)
        {
            // Stored before D3 and D2 are read, because both accessors decide from this mode which
            // renderers take part.
            this.DocumentFormMode = documentFormMode;

            this.D3?.Initialize(d3Renderer);
            this.D2?.Initialize(d2Renderer);
        }

        /// <summary>
        /// 対象の終了処理.
        /// </summary>
        public void Uninitialize()
        {
            // Uses the mode from the last Initialize, so a view that was hidden then is not
            // uninitialized here either.
            this.D3?.Uninitialize();
            this.D2?.Uninitialize();
        }

        /// <summary>
        /// 指定した種類の情報の文字表示を更新する.
        /// </summary>
        /// <param name="type">種類.指定されていない場合は、全ての情報.</param>
        /// <returns>１つでも表示に変更があれば、<c>true</c>.</returns>
        /// <remarks>
        /// <para>
        /// 計測結果一覧（各情報に対するチェックボックスがチェックされています）や、
        /// 計測結果に対する表示のオン/オフの変更の場合に使用する.
        /// ※時系列を含む.
        /// </para>
        /// </remarks>
        public bool UpdateText(System.Type type)
        {
            // Both renderers are called before the results are combined, so the 2D view is still
            // updated when the 3D view already reports a change. A hidden view yields null, which
            // counts as no change.
            bool? d3Contain = this.D3?.UpdateText(type);
            bool? d2Contain = this.D2?.UpdateText(type);

            // Example: D3 hidden (null) and D2 true gives true. D3 false and D2 hidden gives
            // false. Both null gives false.
            return ((d3Contain.HasValue && d3Contain.Value) || (d2Contain.HasValue && d2Contain.Value));
        }

        /// <summary>
        /// 全ての情報の文字表示を更新する.
        /// </summary>
        /// <returns>１つでも表示に変更があれば、<c>true</c>.</returns>
        /// <remarks>
        /// フォント設定ダイアログからの呼び出しを想定.
        /// ※時系列を含む.
        /// </remarks>
        public bool UpdateText()
        {
            // Same combination as the typed overload, but each renderer updates all of its texts.
            bool? d3Contain = this.D3?.UpdateText();
            bool? d2Contain = this.D2?.UpdateText();

            return ((d3Contain.HasValue && d3Contain.Value) || (d2Contain.HasValue && d2Contain.Value));
        }
        #endregion
    }
}
