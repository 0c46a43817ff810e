using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Profile.Extend
{
  /* ＜内容＞
     ・複数の測定結果に対応したプロファイル計測の図形のインスタンスを管理するクラス。
   * ＜注意＞        
     ・なし。
   */
  /// <summary>
  /// 複数の測定結果に対応したプロファイル計測の図形のインスタンスを管理するクラスです。
  /// </summary>
  public class ExtendProfileMeasurementFigureManager
  {
    #region 被プロパティ
    /// <summary>
    /// 図形の一覧。
    /// </summary>
    private List<ExtendProfileMeasurementFigure> figures = new List<ExtendProfileMeasurementFigure>();
    /// <summary>
    /// 結果を添え字とした図形の一覧。
    /// </summary>
    private Dictionary<IExtendProfileResult, ExtendProfileMeasurementFigure> map = new Dictionary<IExtendProfileResult, ExtendProfileMeasurementFigure>();
    #endregion

    #region プロパティ
    /// <summary>
    /// 図形の一覧を取得する。
    /// </summary>
    public ExtendProfileMeasurementFigure[] Figures
    {
      // The copy reflects the current Sort order, which is the drawing order.
      get { return figures.ToArray(); }
    }
    /// <summary>
    /// 測定結果から図形を取得する。
    /// </summary>
    /// <param name="result">測定結果。</param>
    /// <returns></returns>
    public ExtendProfileMeasurementFigure this[IExtendProfileResult result]
    {
      // Throws KeyNotFoundException for an unknown result. Call ContainsResult first.
      get { return map[result]; }
    }
    #endregion

    #region 公開関数
    /// <summary>
    /// 指定した結果が存在するかどうか判定する。
    /// </summary>
    /// <param name="result">判定する結果。</param>
    /// <returns>存在する場合はtrue。</returns>
    public bool ContainsResult(IExtendProfileResult result)
    {
      return map.ContainsKey(result);
    }
    /// <summary>
    /// 図形を追加する。
    /// </summary>
    /// <param name="figure">図形。</param>
    public void Add(ExtendProfileMeasurementFigure figure)
    {
      figures.Add(figure);
      // Adding a second figure for the same result replaces the map entry, but the older figure
      // stays in the list.
      map[figure.Result] = figure;
    }
    /// <summary>
    /// 指定した測定結果を削除する。
    /// </summary>
    /// <param name="result">測定結果。</param>
    public void Remove(IExtendProfileResult result)
    {
      // The indexer throws for a missing key, so the null check only covers a stored null figure.
      ExtendProfileMeasurementFigure figure = map[result];
      if (figure != null)
      {
        figures.Remove(figure);
        map.Remove(result);
      }
    }
    /// <summary>
    /// 描画順にソートする。
    /// </summary>
    /// <param name="comparer">ソートのための規則。</param>
    public void Sort(IComparer<ExtendProfileMeasurementFigure> comparer)
    {
      // Only the list is reordered. The map lookup is not affected.
      figures.Sort(comparer);
    }
    #endregion
  }
}
