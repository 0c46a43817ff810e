/*
 * Main controller that keeps a profile measurement condition for the length of a session. The
 * constructor stores the startup value, SpecialSetup pushes it into the profile condition
 * controller, and Dispose pulls the current value back. The owner can then read the final
 * condition through ProfileMeasruementCondition even after disposal.
 */
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementCondition;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DStandard.ProductInfo;
using MiraTo.M3DUI;

namespace MiraTo.M3DStandard.Option.AlnoRo
{
    using MiraTo.M3DUI.Edit;

    /// <summary>
    /// プロファイル測定条件を保持するメインコントローラー。
    /// </summary>
    internal class AlnoRoMainController : StandardMainController
    {
        /// <summary>
        /// Holds the startup condition until Dispose, then the value captured there; null is
        /// allowed in both phases.
        /// </summary>
        private IMeasurementCondition profileMeasruementCondition;

        /// <summary>
        /// 生成。
        /// </summary>
        /// <param name="_args">コマンドライン引数。</param>
        /// <param name="_initDocViewCondition"></param>
        /// <param name="_initD3ViewCondition"></param>
        /// <param name="_initD2ViewCondition"></param>
        /// <param name="_avilableModeChecker"></param>
        /// <param name="_profileMeasruementCondition"></param>
        public AlnoRoMainController(CommandLineArgs _args, IDocumentCondition _initDocViewCondition, ID3ViewCondition _initD3ViewCondition, ID2ViewCondition _initD2ViewCondition, IAvailableModeChecker _avilableModeChecker, IMeasurementCondition _profileMeasruementCondition)
            :base(_args, _initDocViewCondition, _initD3ViewCondition, _initD2ViewCondition, _avilableModeChecker)
        {
            this.profileMeasruementCondition = _profileMeasruementCondition;
        }

        public override void Dispose()
        {
            // The value is read before base.Dispose is called, so it is the condition controller's
            // state at the moment disposal begins.
            this.profileMeasruementCondition = this.ProfileMeasurementConditionController.MeasurementCondition;

            base.Dispose();
        }

        /// <summary>
        /// The initializer reads this at exit to decide between deleting and saving the condition
        /// file.
        /// </summary>
        public IMeasurementCondition ProfileMeasruementCondition
        {
            get
            {
                return this.profileMeasruementCondition;
            }
        }

        /// <summary>
        /// 付加機能側の初期化。
        /// </summary>
        protected override void SpecialSetup()
        {
            base.SpecialSetup();

            // The condition controller is initialized first so that the assignment on the next
            // line goes to the controller this call sets up.
            this.InitializeProfileMeasurementConditionController();
            this.ProfileMeasurementConditionController.MeasurementCondition = this.profileMeasruementCondition;
        }
    }
}
