/*
 * A singleton marker for the step-measurement option. The private constructor and the static
 * Instance give one object, which serves as the key for registering the option's command set and
 * tool.
 */
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex
{
    /// <summary>
    /// オプション区分の種類を表します。
    /// </summary>
    public class ExtendSyteVexOptionType : IExtendProfileType
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        private ExtendSyteVexOptionType()
        {
        }

        /// <summary>
        /// 唯一のインスタンスを取得します。
        /// </summary>
        public static IExtendProfileType Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 唯一のインスタンスです。
        /// </summary>
        private static readonly ExtendSyteVexOptionType instance = new ExtendSyteVexOptionType();
    }
}
