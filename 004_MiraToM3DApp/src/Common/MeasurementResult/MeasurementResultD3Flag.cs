using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D2Model;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
  /// <summary>
  /// 計測結果ラベルの基底クラス。
  /// </summary>
  /// <typeparam name="TResult"> <see cref="IMeasurementResult" /> 継承。 </typeparam>
  internal abstract class MeasurementResultD3Flag<TResult> : IMeasurementResultD3Flag
    where TResult : IMeasurementResult
  {
    private List<IMeasurementResult> results = new List<IMeasurementResult>();

    private D3Flag flag = null;

    private bool selected = false;

    protected IMeasurementResultNumbering Numbering { get; private set; }

    /// <summary>
    /// <see cref="MeasurementResultD3Flag{TResult}"/> クラスの新しいインスタンスを初期化します。
    /// </summary>
    protected MeasurementResultD3Flag()
    {
      // Subscribes to a static event in the constructor, so the static event keeps this object
      // alive until Dispose unsubscribes it.
      M3DApplicationScale.Changed += AutoFontSize_Changed;
    }

    /// <summary>
    /// 後始末をします。
    /// </summary>
    public virtual void Dispose()
    {
      // Unsubscribe first so a scale change during teardown cannot reach a flag that is already
      // disposed.
      M3DApplicationScale.Changed -= AutoFontSize_Changed;
      if ( flag != null )
      {
        flag.Dispose();
        flag = null;
      }
      results.Clear();
    }

    #region IMeasurementResultText メンバー

    /// <summary>
    /// 対象とする <see cref="IMeasurementResult" /> を取得します(参照)。
    /// </summary>
    /// <value>
    /// <see cref="IMeasurementResult" />。
    /// </value>
    IMeasurementResult IMeasurementResultText.Result
    {
      get { return results.FirstOrDefault(); }
    }

    /// <summary>
    /// 対象とする <see cref="IMeasurementResult" /> を取得します(参照)。
    /// </summary>
    /// <value>
    /// <see cref="IMeasurementResult" /> の配列。
    /// </value>
    IMeasurementResult[] IMeasurementResultText.Results
    {
      get { return results.ToArray(); }
    }

    #endregion

    #region IMeasurementResult メンバー

    /// <summary>
    /// 対象とする <typeparamref name="TResult"/> を取得します(参照)。
    /// </summary>
    /// <value>
    /// <typeparamref name="TResult"/>。
    /// </value>
    /// <overloads>
    /// copy
    /// </overloads>
    public TResult Result
    {
      // Default of TResult when no result is held; also throws if a non-TResult was added.
      get { return Results.FirstOrDefault(); }
    }

    /// <summary>
    /// 対象とする <typeparamref name="TResult"/> を取得します(参照)。
    /// </summary>
    /// <value>
    /// <typeparamref name="TResult"/> の配列。
    /// </value>
    /// <copy />
    public TResult[] Results
    {
      get { return results.Cast<TResult>().ToArray(); }
    }

    #endregion

    public D3Flag Flag
    {
      get { return flag; }
    }

    /// <summary>
    /// 選択状態を取得または設定します。
    /// </summary>
    /// <value>選択状態( true：選択状態、false：非選択状態 )。</value>
    public bool Selected
    {
      get { return selected; }
      set
      {
        if ( selected != value )
        {
          selected = value;
          if ( SelectedChanged != null )
          {
            SelectedChanged( this, EventArgs.Empty );
          }
        }
      }
    }

    #region IMeasurementResultText メンバー

    /// <summary>
    /// 表示の背景色を取得します。
    /// </summary>
    /// <value> 背景色。 </value>
    public Color BackColor
    {
      // Read-only here; colours and font change only through SetDisplayProperties so the flag
      // update stays batched.
      get { return flag.BackColor; }
    }

    /// <summary>
    /// 表示フォントを取得します。
    /// </summary>
    /// <value> 表示フォント。 </value>
    public Font Font
    {
      get { return flag.Font; }
    }

    /// <summary>
    /// 表示色を取得します。
    /// </summary>
    /// <value> 表示色。 </value>
    public Color ForeColor
    {
      get { return flag.ForeColor; }
    }

    /// <summary>
    /// 有効状態を取得または設定します。
    /// </summary>
    /// <value>
    /// 有効状態( true：有効状態、false：無効状態 )。
    /// </value>
    public bool Enable
    {
      get { return flag.Enabled; }
      set { flag.Enabled = value; }
    }

    /// <summary>
    /// ラベルの文字列を取得または設定します。
    /// </summary>
    /// <value>ラベルの文字列。</value>
    public string Text
    {
      get { return flag.Text; }
      protected set { flag.Text = value; }
    }

    #endregion

    /// <summary>
    /// 初期化します。
    /// </summary>
    /// <param name="data"> <see cref="D3ViewerData" />。 </param>
    /// <param name="renderer">
    /// <see cref="IRenderer"/>。
    /// </param>
    /// <param name="numbering"> 計測結果の番号付け方法。 </param>
    /// <param name="result"> 測定結果。 </param>
    /// <copy />
    public virtual void Initialize( D3ViewerData data, IRenderer renderer, IMeasurementResultNumbering numbering, IMeasurementResult result )
    {
      Numbering = numbering;
      results.Add( result );
      // CreateFlag is virtual so derived classes can supply a D3Flag subclass; the line width is
      // set after creation because it scales with the application scale.
      flag = CreateFlag( data, renderer );
      flag.LineWidth = M3DApplicationScale.GetLineDrawingWidthF( 1 );
      // Runs last, after the flag exists and its line width is set.
      DefaultLocation();
    }

    /// <summary>
    /// 結果を追加します。
    /// </summary>
    /// <param name="result"> 測定結果。 </param>
    public void AddResult( IMeasurementResult result )
    {
      results.Add( result );
    }

    /// <summary>
    /// 結果を削除します。
    /// </summary>
    /// <param name="result"> 測定結果。 </param>
    public void RemoveResult( IMeasurementResult result )
    {
      results.Remove( result );
    }

    /// <summary>
    /// ラベルを標準の位置にします。
    /// </summary>
    public virtual void DefaultLocation()
    {
    }

    /// <summary>
    /// 表示プロパティを設定します。
    /// </summary>
    /// <param name="backColor">背景色。</param>
    /// <param name="font">フォント。</param>
    /// <param name="foreColor">文字色。</param>
    public void SetDisplayProperties( Color backColor, Font font, Color foreColor )
    {
      // BeginUpdate/EndUpdate group the three changes so the flag is refreshed once rather than
      // per property.
      flag.BeginUpdate();
      flag.BackColor = backColor;
      flag.Font = font;
      flag.ForeColor = foreColor;
      flag.EndUpdate();
    }

    /// <summary>
    /// フラグオブジェクトを生成します。
    /// </summary>
    /// <param name="data">3Dビューアのデータ。</param>
    /// <param name="renderer">描画用インタフェース。</param>
    /// <returns><see cref="D3Flag" /> 。</returns>
    protected virtual D3Flag CreateFlag( D3ViewerData data, IRenderer renderer )
    {
      return new D3Flag( data, renderer );
    }

    /// <summary>
    /// Keeps the line width in step with the application scale; it assumes Initialize has already
    /// created the flag.
    /// </summary>
    private void AutoFontSize_Changed( object sender, EventArgs e )
    {
      flag.LineWidth = M3DApplicationScale.GetLineDrawingWidthF( 1 );
    }

    /// <summary>
    /// <see cref="Selected" /> プロパティの値変更時に発生します。
    /// </summary>
    public event EventHandler SelectedChanged;

    /// <summary>
    /// テキストを更新します。
    /// </summary>
    public abstract void UpdateText();
  }

}
