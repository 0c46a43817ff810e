/*
 * Display settings for the extended profile chart: line and point styles for each figure kind, the
 * angle display type and a label font, plus fixed arrow sizes and highlight colors. Replacing a
 * setting through its property raises ValueChanged. Reload from SettingsWrapper and Copy set the
 * isUpdating flag, so individual changes stay silent and a single ValueChanged follows in a
 * finally block. Save writes the same values back, storing dash styles and the angle display type
 * as enum names that Reload parses again. Equals compares all stored values, and Clone builds an
 * instance whose nested settings and font are separate objects.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Profile.Extend
{
  /// <summary>
  /// Nested setting objects are exposed directly, so changing a field such as Line.Color alters
  /// this instance without raising ValueChanged.
  /// </summary>
  public class ExtendProfileSetting : ICloneable // Cloneの呼び出しを減らすため、アクセサはプロパティにしていない。
  {
    static readonly Color DefaultSelectedColor = Color.Red;
    static readonly Color DefaultPointedColor = Color.Lime;
    static readonly Color DefaultGuideColor = Color.Gray;
    /// <summary>
    /// Returned by all three arrow size properties; it is neither read from nor written to
    /// SettingsWrapper.
    /// </summary>
    const int DefaultArrowSize = 10;

    public class LineSetting
    {
      public Color Color;
      public DashStyle Style;
      public int Width;

      /// <summary>
      /// Copies field values into this existing object, so later changes to src do not reach it.
      /// </summary>
      public void Copy(LineSetting src)
      {
        this.Color = src.Color;
        this.Style = src.Style;
        this.Width = src.Width;
      }

      /// <summary>
      /// Value comparison of all three fields; any object that is not a LineSetting, including
      /// null, is unequal.
      /// </summary>
      public override bool Equals(object obj)
      {
        if (!(obj is LineSetting)) {
          return false;
        }
        else {
          LineSetting tar = (LineSetting)obj;
          return ((tar.Color == this.Color) && (tar.Style == this.Style) && (tar.Width == this.Width));
        }
      }
      public override int GetHashCode()
      {
        return base.GetHashCode();
      }
    }

    public class PointSetting
    {
      public Color Color;
      public int Width;
      public int Size;

      public void Copy(PointSetting src)
      {
        this.Color = src.Color;
        this.Width = src.Width;
        this.Size = src.Size;
      }

      public override bool Equals(object obj)
      {
        if (!(obj is PointSetting)) {
          return false;
        }
        else {
          PointSetting tar = (PointSetting)obj;
          return ((tar.Color == this.Color) && (tar.Width == this.Width) && (tar.Size == this.Size));
        }
      }
      public override int GetHashCode()
      {
        return base.GetHashCode();
      }
    }

    /// <summary>
    /// Each nested setting starts with default field values until Reload or Copy fills it.
    /// </summary>
    LineSetting line = new LineSetting();
    LineSetting angle = new LineSetting();
    ValueDisplayType angleDisplayType;
    LineSetting circle = new LineSetting();
    LineSetting circulality = new LineSetting();
    PointSetting intersection = new PointSetting();
    PointSetting peak = new PointSetting();
    LineSetting distance = new LineSetting();
    /// <summary>
    /// Owned by this instance: the setter stores a clone and disposes the previous font, so callers
    /// keep and dispose their own font.
    /// </summary>
    Font labelFont = null;

    public event EventHandler ValueChanged;
    /// <summary>
    /// While true, InvokeValueChanged does nothing; Reload and Copy set it and clear it in finally.
    /// </summary>
    bool isUpdating = false;

    public ExtendProfileSetting()
    {

    }

    public LineSetting Line
    {
      get { return this.line; }
      // Replaces the reference, so the caller's object becomes shared with this setting; Copy
      // copies values instead.
      set {
        this.line = value;
        this.InvokeValueChanged();
      }
    }
    public LineSetting Angle
    {
      get { return this.angle; }
      set {
        this.angle = value;
        this.InvokeValueChanged();
      }
    }
    public ValueDisplayType AngleDisplayType
    {
      get { return this.angleDisplayType; }
      set {
        this.angleDisplayType = value;
        this.InvokeValueChanged();
      }
    }
    public LineSetting Circle
    {
      get { return this.circle; }
      set {
        this.circle = value;
        this.InvokeValueChanged();
      }
    }
    public int CircleArrowSize // GUI上の編集を行わないため、現状設定はSettingsWrapper内に存在しない。
    {
      get { return DefaultArrowSize; }
    }
    public LineSetting Circulality
    {
      get { return this.circulality; }
      set {
        this.circulality = value;
        this.InvokeValueChanged();
      }
    }
    public int CirculalityArrowSize // GUI上の編集を行わないため、現状設定はSettingsWrapper内に存在しない。
    {
      get { return DefaultArrowSize; }
    }
    public PointSetting Intersection
    {
      get { return this.intersection; }
      set {
        this.intersection = value;
        this.InvokeValueChanged();
      }
    }
    public PointSetting Peak
    {
      get { return this.peak; }
      set {
        this.peak = value;
        this.InvokeValueChanged();
      }
    }
    public LineSetting Distance
    {
      get { return this.distance; }
      set {
        this.distance = value;
        this.InvokeValueChanged();
      }
    }
    public int DistanceArrowSize // GUI上の編集を行わないため、現状設定はSettingsWrapper内に存在しない。
    {
      get { return DefaultArrowSize; }
    }
    public Font LabelFont
    {
      get { return this.labelFont; }
      set {
        // The previous font is disposed, so any code still holding it from the getter has a
        // disposed font.
        if (this.labelFont != null) {
          this.labelFont.Dispose();
        }

        // 保持するフォントは独立したインスタンスとする。
        this.labelFont = (Font)value.Clone();

        this.InvokeValueChanged();
      }
    }
    public Color SelectedColor
    {
      get { return DefaultSelectedColor; }
    }
    public Color PointedColor
    {
      get { return DefaultPointedColor; }
    }
    public Color GuideColor
    {
      get { return DefaultGuideColor; }
    }

    #region SettingsWrapper
    public void Reload(SettingsWrapper _setting)
    {
      this.isUpdating = true;
      try {
        this.Line.Color = _setting.ExtendProfile_LineColor;
        this.Line.Width = _setting.ExtendProfile_LineWidth;
        // Enum.Parse expects the name of a DashStyle member, matching what Save writes with
        // ToString; an unknown name throws, and the finally still clears isUpdating and raises
        // ValueChanged.
        this.Line.Style = (DashStyle)Enum.Parse(typeof(DashStyle), _setting.ExtendProfile_LineStyle);

        this.Angle.Color = _setting.ExtendProfile_AngleColor;
        this.Angle.Width = _setting.ExtendProfile_AngleWidth;
        this.Angle.Style = (DashStyle)Enum.Parse(typeof(DashStyle), _setting.ExtendProfile_AngleStyle);
        // AngleDisplayType and LabelFont go through their setters, but isUpdating suppresses their
        // events; the other fields are changed through the getters and raise none.
        this.AngleDisplayType = (ValueDisplayType)Enum.Parse(typeof(ValueDisplayType), _setting.ExtendProfile_AngleDisplayType);

        this.Circle.Color = _setting.ExtendProfile_CircleColor;
        this.Circle.Width = _setting.ExtendProfile_CircleWidth;
        this.Circle.Style = (DashStyle)Enum.Parse(typeof(DashStyle), _setting.ExtendProfile_CircleStyle);

        this.Circulality.Color = _setting.ExtendProfile_CirculalityColor;
        this.Circulality.Width = _setting.ExtendProfile_CirculalityWidth;
        this.Circulality.Style = (DashStyle)Enum.Parse(typeof(DashStyle), _setting.ExtendProfile_CirculalityStyle);

        this.Intersection.Color = _setting.ExtendProfile_IntersectionColor;
        this.Intersection.Width = _setting.ExtendProfile_IntersectionWidth;
        this.Intersection.Size = _setting.ExtendProfile_IntersectionSize;

        this.Peak.Color = _setting.ExtendProfile_PeakColor;
        this.Peak.Width = _setting.ExtendProfile_PeakWidth;
        this.Peak.Size = _setting.ExtendProfile_PeakSize;

        this.Distance.Color = _setting.ExtendProfile_DistanceColor;
        this.Distance.Width = _setting.ExtendProfile_DistanceWidth;

        this.LabelFont = _setting.ExtendProfile_LabelFont;
      }
      finally {
        this.isUpdating = false;
        // Example: one Reload that changes every value raises ValueChanged exactly once, here.
        this.InvokeValueChanged();
      }
    }

    public void Save(SettingsWrapper _setting)
    {
      _setting.ExtendProfile_LineColor = this.Line.Color;
      _setting.ExtendProfile_LineWidth = this.Line.Width;
      _setting.ExtendProfile_LineStyle = this.Line.Style.ToString();

      _setting.ExtendProfile_AngleColor = this.Angle.Color;
      _setting.ExtendProfile_AngleWidth = this.Angle.Width;
      _setting.ExtendProfile_AngleStyle = this.Angle.Style.ToString();
      _setting.ExtendProfile_AngleDisplayType = this.AngleDisplayType.ToString();

      _setting.ExtendProfile_CircleColor = this.Circle.Color;
      _setting.ExtendProfile_CircleWidth = this.Circle.Width;
      _setting.ExtendProfile_CircleStyle = this.Circle.Style.ToString();

      _setting.ExtendProfile_CirculalityColor = this.Circulality.Color;
      _setting.ExtendProfile_CirculalityWidth = this.Circulality.Width;
      _setting.ExtendProfile_CirculalityStyle = this.Circulality.Style.ToString();

      _setting.ExtendProfile_IntersectionColor = this.Intersection.Color;
      _setting.ExtendProfile_IntersectionWidth = this.Intersection.Width;
      _setting.ExtendProfile_IntersectionSize = this.Intersection.Size;

      _setting.ExtendProfile_PeakColor = this.Peak.Color;
      _setting.ExtendProfile_PeakWidth = this.Peak.Width;
      _setting.ExtendProfile_PeakSize = this.Peak.Size;

      _setting.ExtendProfile_DistanceColor = this.Distance.Color;
      _setting.ExtendProfile_DistanceWidth = this.Distance.Width;

      _setting.ExtendProfile_LabelFont = this.LabelFont;
    }
    #endregion

    public override bool Equals(object obj)
    {
      // Requires the exact same runtime type, so a derived instance never equals a base one.
      if (obj == null || !obj.GetType().Equals(this.GetType())) {
        return false;
      }
      var tar = (ExtendProfileSetting)obj;

      return (this.line.Equals(tar.line) &&
        this.angle.Equals(tar.angle) &&
        this.angleDisplayType == tar.angleDisplayType &&
        this.circle.Equals(tar.circle) &&
        this.circulality.Equals(tar.circulality) &&
        this.intersection.Equals(tar.intersection) &&
        this.peak.Equals(tar.peak) &&
        this.distance.Equals(tar.distance) &&
              ((this.labelFont == null && tar.labelFont == null) ||
              (this.labelFont != null && this.labelFont.Equals(tar.labelFont))));
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public object Clone()
    {
      // The new instance starts with its own nested objects, and Copy fills them by value and
      // clones the font, so the two share no mutable state.
      var newInstance = new ExtendProfileSetting();
      newInstance.Copy(this);
      return newInstance;
    }

    public void Copy(ExtendProfileSetting src)
    {
      this.isUpdating = true;
      try {
        // Copies into the existing nested objects rather than taking src's, so this instance never
        // shares them with src.
        this.line.Copy(src.line);
        this.angle.Copy(src.angle);
        this.angleDisplayType = src.angleDisplayType;
        this.circle.Copy(src.circle);
        this.circulality.Copy(src.circulality);
        this.intersection.Copy(src.intersection);
        this.peak.Copy(src.peak);
        this.distance.Copy(src.distance);
        if (src.labelFont != null) {
          this.LabelFont = src.LabelFont; // ラベルフォントは独立した新規インスタンスとなるため、参照代入してはならない。
        }
        else if (this.labelFont != null) {
          this.labelFont.Dispose();
          this.labelFont = null;
        }
      }
      finally {
        this.isUpdating = false;
        this.InvokeValueChanged();
      }
    }

    void InvokeValueChanged()
    {
      // Skipped during a bulk update; the finally in Reload or Copy raises it once afterwards.
      if (this.isUpdating) {
        return;
      }

      if (this.ValueChanged != null) {
        this.ValueChanged(this, EventArgs.Empty);
      }
    }
  }
}
