using System.Collections.Generic;
using System.Linq;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.Profile.Extend
{
  /* ＜内容＞
     ・プロファイル計測の図形。
   * ＜注意＞        
     ・なし。
   */
  /// <summary>
  /// プロファイル計測の図形を表します。
  /// </summary>
  public class ExtendProfileMeasurementFigure : IChartFigure
  {
    #region 被プロパティ
    /// <summary>
    /// 表示/非表示。
    /// </summary>
    private bool visible = true;
    /// <summary>
    /// IExtendProfileResult。
    /// </summary>
    private IExtendProfileResult result;
    /// <summary>
    /// 図形の一覧。
    /// </summary>
    private List<IChartFigure> figures = new List<IChartFigure>();
    /// <summary>
    /// 測定値の図形の一覧。
    /// </summary>
    private List<IMeasurementValueFigure> valueFigures = new List<IMeasurementValueFigure>();
    #endregion


    #region プロパティ
    /// <summary>
    /// 表示状態を取得/設定する。
    /// </summary>
    public bool Visible { get { return this.visible; } set { this.visible = value; } }
    /// <summary>
    /// ProfileResultを取得する。
    /// </summary>
    public IExtendProfileResult Result { get { return this.result; } }
    /// <summary>
    /// 図形の一覧を取得する。
    /// </summary>
    public IChartFigure[] Figures
    {
      // Returns a copy, so callers cannot add figures without going through AddFigure.
      get
      {
        return figures.ToArray();
      }
    }
    /// <summary>
    /// 測定値の図形の一覧を取得する。
    /// </summary>
    public IMeasurementValueFigure[] ValueFigures
    {
      get
      {
        return valueFigures.ToArray();
      }
    }
    #endregion

    #region インスタンス化
    /// <summary>
    /// <see cref="ExtendProfileMeasurementFigure"/>クラスのインスタンスを初期化する。
    /// </summary>
    /// <param name="result">Profile結果。</param>
    public ExtendProfileMeasurementFigure(IExtendProfileResult result)
    {
      this.result = result;
    }
    #endregion

    #region 公開関数
    /// <summary>
    /// 図形を追加する。
    /// </summary>
    /// <param name="figure">追加する図形。</param>
    public void AddFigure(IChartFigure figure)
    {
      // Every figure is drawn. Only those that implement IMeasurementValueFigure are also tracked
      // for label hit-testing.
      figures.Add(figure);
      if (figure is IMeasurementValueFigure)
        valueFigures.Add((IMeasurementValueFigure)figure);
    }
    #endregion

    #region IChartFigure メンバ
    /// <summary>
    /// 図形を描画する。
    /// </summary>
    /// <param name="g">ProfileChartGraphicsオブジェクト。</param>
    public void Draw(ProfileChartGraphics g)
    {
      // When hidden, no child figure is drawn, whatever its own Visible value.
      if (visible)
      {
        foreach (IChartFigure figure in figures)
        {
          figure.Draw(g);
        }
      }
    }
    #endregion 
  }
}
