using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
  /// <summary>
  /// 計測結果ラベルの基底クラス。
  /// </summary>
  /// <typeparam name="T"> <see cref="IMeasurementResultD2LabelModel" /> 継承。 </typeparam>
  /// <typeparam name="TResult"> <see cref="IMeasurementResult" /> 継承。 </typeparam>
  internal abstract class MeasurementResultD2Label<T, TResult> : IMeasurementResultD2Label
    where T : class, IMeasurementResultD2LabelModel, new()
    where TResult : IMeasurementResult
  {
    private List<IMeasurementResult> results = new List<IMeasurementResult>();

    private T model = null;

    private bool selected = false;

    #region IMeasurementResultText メンバー

    /// <summary>
    /// 対象とする <see cref="IMeasurementResult" /> を取得します(参照)。
    /// </summary>
    /// <value>
    /// <see cref="IMeasurementResult" /> 。
    /// </value>
    IMeasurementResult IMeasurementResultText.Result
    {
      // Returns null when no result has been added yet, i.e. before Initialize or after Dispose.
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

    #region IMeasurementResultD2Label メンバー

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
      // Goes through Results, so the whole list is cast and copied just to read the first element;
      // default(TResult) when empty.
      get { return Results.FirstOrDefault(); }
    }

    /// <summary>
    /// 対象とする <typeparamref name="TResult"/> を取得します(参照)。
    /// </summary>
    /// <value> <see cref="IMeasurementResult" /> 継承の配列。 </value>
    public TResult[] Results
    {
      // Cast throws InvalidCastException if AddResult was given a result that is not a TResult;
      // the untyped list accepts any IMeasurementResult.
      get { return results.Cast<TResult>().ToArray(); }
    }

    /// <summary>
    /// 計測結果のラベルに描画する D2Model を取得します(参照)。
    /// </summary>
    /// <value>
    /// <see cref="IMeasurementResultD2LabelModel" /> 。
    /// </value>
    /// <copy />
    IMeasurementResultD2LabelModel IMeasurementResultD2Label.D2LabelModel
    {
      get { return model; }
    }

    #endregion

    public T D2LabelModel
    {
      get { return model; }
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
        // Raises SelectedChanged only on a real change, so assigning the same value repeatedly
        // fires nothing.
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
    /// 表示の背景色を取得または設定します。
    /// </summary>
    /// <value> 背景色。 </value>
    /// <overloads>
    /// copy
    /// </overloads>
    /// <copy />
    public Color BackColor
    {
      // These accessors dereference model, so they throw NullReferenceException before Initialize
      // and after Dispose.
      get { return model.BackColor; }
      set { model.BackColor = value; }
    }

    /// <summary>
    /// 表示フォントを取得または設定します。
    /// </summary>
    /// <value> 表示フォント。 </value>
    public Font Font
    {
      get { return model.Font; }
      set { model.Font = value; }
    }

    /// <summary>
    /// 表示色を取得または設定します。
    /// </summary>
    /// <value> 表示色。 </value>
    public Color ForeColor
    {
      get { return model.ForeColor; }
      set { model.ForeColor = value; }
    }

    /// <summary>
    /// 有効状態を取得または設定します。
    /// </summary>
    /// <value>
    /// 有効状態( true：有効状態、false：無効状態 )。
    /// </value>
    public bool Enable
    {
      get { return model.Enabled; }
      set { model.Enabled = value; }
    }

    /// <summary>
    /// ラベルの文字列を取得または設定します。
    /// </summary>
    /// <value>ラベルの文字列。</value>
    public string Text
    {
      get { return model.Text; }
      protected set { model.Text = value; }
    }

    #endregion

    protected IMeasurementResultNumbering Numbering { get; private set; }

    /// <summary>
    /// <see cref="MeasurementResultD2Label{T, TResult}"/> クラスの新しいインスタンスを初期化します。
    /// </summary>
    protected MeasurementResultD2Label()
    {
    }

    /// <summary>
    /// 後始末を行います。
    /// </summary>
    public virtual void Dispose()
    {
      // Dispose may be called more than once; the null check and reset make the second call a
      // no-op for the model.
      if ( model != null )
      {
        model.Dispose();
        model = null;
      }
      results.Clear();
    }

    /// <summary>
    /// 初期化します。
    /// </summary>
    /// <param name="result"> 測定結果。 </param>
    /// <param name="numbering"> 計測結果の番号付け方法。 </param>
    /// <overloads>
    /// copy
    /// </overloads>
    /// <copy />
    public virtual void Initialize( IMeasurementResult result, IMeasurementResultNumbering numbering )
    {
      Numbering = numbering;
      results.Add( result );
      // The model must exist before DefaultLocation, because derived implementations position it.
      model = new T();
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
      // Removes only the first matching entry; removing the first result changes what Result
      // returns.
      results.Remove( result );
    }

    /// <summary>
    /// ラベルを標準の位置にします。
    /// </summary>
    public abstract void DefaultLocation();

    /// <summary>
    /// 表示プロパティを設定します。
    /// </summary>
    /// <param name="backColor">背景色。</param>
    /// <param name="font">フォント。</param>
    /// <param name="foreColor">文字色。</param>
    public void SetDisplayProperties( Color backColor, Font font, Color foreColor )
    {
      // No batching here, unlike the flag version; each assignment reaches the model separately.
      model.BackColor = backColor;
      model.Font = font;
      model.ForeColor = foreColor;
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
