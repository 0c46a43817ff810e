/*
 * Pairs a measured circle with the circularity result computed from it, so both travel together.
 * Both are set once in the constructor and exposed read-only.
 */
namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
    using MiraTo.M3DApp.Profile.Extend.Circle;

    /// <summary>
    /// 円度の結果と、計測された円のデータセット。
    /// </summary>
    internal class ExtendVelteTroCirculalityDataSet
    {
        /// <summary>
        /// Both references are stored as given and have no setters after construction.
        /// </summary>
        private ExtendCircle circle;
        private ExtendVelteTroCirculality circulality;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="circle">円</param>
        /// <param name="circulality">円度</param>
        public ExtendVelteTroCirculalityDataSet(ExtendCircle circle, ExtendVelteTroCirculality circulality)
        {
            this.circle = circle;
            this.circulality = circulality;
        }

        /// <summary>
        /// 円。
        /// </summary>
        public ExtendCircle Circle
        {
            get { return this.circle; }
        }

        /// <summary>
        /// 円度。
        /// </summary>
        public ExtendVelteTroCirculality Circulality
        {
            get { return this.circulality; }
        }
    }
}
