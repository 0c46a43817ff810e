/*
 * Initializer for the DP option, enabled by the presence of the DP layout option file rather than
 * an option number. After the base initialization it replaces the profile chart colour palette
 * with a fixed ten-colour sequence. It also wraps the base factory so that window controllers come
 * from the DP factory.
 */
using System.Drawing;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Special;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard.Option.DP
{
    /// <summary>
    /// Depress向けの初期化クラス。
    /// </summary>
    internal sealed class M3DDPInitializer : M3DOptionInitializer
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_baseInitializer">元初期化クラス</param>
        public M3DDPInitializer(IM3DInitializer _baseInitializer) 
            : base(_baseInitializer)
        {
        }

        /// <summary>
        /// オプションが有効かどうか
        /// </summary>
        /// <returns>オプションが有効かどうか</returns>
        public override bool IsOptionEnable
        {
            get
            {
                return StandardProductInfo.HasOptionFile(StandardOptionFiles.DPLayout);
            }
        }

        /// <summary>
        /// 付加機能向けの初期化
        /// </summary>
        /// <param name="m3dConfig">M3DConfig</param>
        /// <param name="factory">IM3DFactory</param>
        public override void Initialize(IM3DConfig m3dConfig, IM3DFactory factory)
        {
            base.Initialize(m3dConfig, factory);

            // ChangeChartColor is called on the ProfileChartController type itself, so no chart
            // instance needs to exist yet; running after base.Initialize makes this the last
            // palette set during initialization.
            ProfileChartController.ChangeChartColor(
                new Color[]
                    {
                        Color.Red
                        ,Color.Navy
                        ,Color.Fuchsia
                        ,Color.Green
                        ,Color.Blue
                        ,Color.Lime
                        ,Color.Teal
                        ,Color.Olive
                        ,Color.Purple
                        ,Color.Aqua
                    }
            );
        }

        /// <summary>
        /// オプション拡張機能向けのIM3DFactory
        /// </summary>
        /// <returns>オプション拡張機能向けのIM3DFactory</returns>
        public override IM3DFactory CreateM3DFactory()
        {
            // Wrapping the base factory is what gives documents the DPWindowController layout.
            return new M3DDPOptionFactory(base.CreateM3DFactory());
        }
    }
}
