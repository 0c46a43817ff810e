/*
 * Carries the particle extraction settings for the particle removal filter, whose Do method copies
 * their struct into its native call.
 */
using MiraTo.Imaging.Filter;

namespace MiraTo.Imaging.Particle
{
    /// <summary>
    /// パーティクル除去フィルタのパラメータを保持するクラス。
    /// </summary>
    public class ParticleRemovalParameters : IVsFilterParameters
    {
        /// <summary>
        /// パーティクル抽出を行う場合のパラメータ
        /// </summary>
        private ExtractParticleParameters exParam = new ExtractParticleParameters();

        /// <summary>
        /// ParticleRemovalParametersクラスのデフォルトのコンストラクタ。
        /// </summary>
        public ParticleRemovalParameters()
        {
        }
        /// <summary>
        /// 画像に対してパラメータが有効かどうかを検証します。
        /// </summary>
        /// <param name="image">対象画像</param>
        /// <returns>常にtrue</returns>
        public bool Validate(IVsiImage image)
        {
            // Any image is accepted, so ParticleRemoval.Do never fails its Validate check for this
            // type.
            return true;
        }

        /// <summary>
        /// パーティクル抽出を行う場合のパラメータを取得または設定します。
        /// </summary>
        public ExtractParticleParameters ExtractParticleParameter
        {
            get { return exParam; }
            // The value must not be null when Do runs, because Do reads the parameter struct from
            // it at that moment.
            set { exParam = value; }
        }

    }
}
