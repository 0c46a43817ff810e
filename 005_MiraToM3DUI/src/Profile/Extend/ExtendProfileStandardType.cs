/*
 * Defines the fixed set of standard extended profile types as static singletons. Callers compare
 * them by reference. All returns the standard tab types in tab order and leaves out Circulality.
 */
namespace MiraTo.M3DUI.Profile.Extend
{
    /// <summary>
    /// 標準の拡張プロファイル種別。各種別は1個のインスタンスで、参照で比較されます。
    /// </summary>
    public sealed class ExtendProfileStandardType : IExtendProfileType
    {
        private readonly string name;

        /// <summary>
        /// The private constructor means the static fields below are the only instances, which is
        /// what makes comparison by reference valid.
        /// </summary>
        private ExtendProfileStandardType(string name)
        {
            this.name = name;
        }

        /// <summary>直線</summary>
        public static readonly ExtendProfileStandardType Line = new ExtendProfileStandardType("Line");

        /// <summary>角度</summary>
        public static readonly ExtendProfileStandardType Angle = new ExtendProfileStandardType("Angle");

        /// <summary>円</summary>
        public static readonly ExtendProfileStandardType Circle = new ExtendProfileStandardType("Circle");

        /// <summary>交点</summary>
        public static readonly ExtendProfileStandardType Intersection = new ExtendProfileStandardType("Intersection");

        /// <summary>山</summary>
        public static readonly ExtendProfileStandardType Peak = new ExtendProfileStandardType("Peak");

        /// <summary>距離</summary>
        public static readonly ExtendProfileStandardType Distance = new ExtendProfileStandardType("Distance");

        /// <summary>真円度（オプションが追加する種別で、Allには含まれません）</summary>
        public static readonly ExtendProfileStandardType Circulality = new ExtendProfileStandardType("Circulality");

        /// <summary>
        /// 標準のツールタブの種別（タブの順）
        /// </summary>
        public static IExtendProfileType[] All
        {
            // A new array is built on every read, so a caller that changes it does not affect
            // other callers. The order is the order of the tabs.
            get { return new IExtendProfileType[] { Line, Angle, Circle, Intersection, Peak, Distance }; }
        }

        public override string ToString()
        {
            // Returns the name given at construction, for example "Peak" for Peak.
            return this.name;
        }
    }
}
