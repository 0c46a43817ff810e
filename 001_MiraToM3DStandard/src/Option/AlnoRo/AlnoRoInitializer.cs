/*
 * Startup and shutdown handling for the AlnoRo option, which keeps a profile measurement condition
 * in a file in the application data folder between sessions. CreateMainController tries to read
 * that file, using condition types from M3DApp.dll in the startup folder. It passes the result, or
 * null, to a new AlnoRoMainController and keeps a reference to it. Uninitialize later reads the
 * condition back from that controller and deletes the file when the condition is null, or saves
 * it, creating the folder first. Uninitialize dereferences the stored controller, so
 * CreateMainController must have run earlier in the same session.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Logging;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementCondition;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Special;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard.Option.AlnoRo
{
    /// <summary>
    /// オプション用初期化クラス
    /// </summary>
    internal sealed class AlnoRoInitializer:M3DOptionInitializer
    {
        /// <summary>
        /// Full path of the condition file, fixed at construction; loading at startup and the
        /// delete-or-save at exit both use this one path.
        /// </summary>
        private readonly string measurementConditionFile;

        /// <summary>
        /// Set by CreateMainController and read by Uninitialize for the final condition; null until
        /// CreateMainController has run.
        /// </summary>
        private AlnoRoMainController mainController = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_baseInitializer">元初期化クラス</param>
        public AlnoRoInitializer(IM3DInitializer _baseInitializer) : base(_baseInitializer)
        {
            var applicationDataFolder = ApplicationDataFolder.Path;
            this.measurementConditionFile = Path.Combine(applicationDataFolder, "MeasurementCondition.mcd");
        }

        /// <summary>
        /// オプションが有効かどうか
        /// </summary>
        /// <returns>オプションが有効かどうか</returns>
        public override bool IsOptionEnable
        {
            get
            {
                // The option is enabled by an option number in the product info, whereas the DP
                // and ScopemanView initializers check for an option file instead.
                return StandardProductInfo.HasOption(StandardOptionNumber.AlnoRo);
            }
        }

        /// <summary>
        /// メイン制御クラス生成。
        /// </summary>
        /// <param name="_args">コマンドライン引数。</param>
        /// <param name="_initDocViewCondition"></param>
        /// <param name="_initD3ViewCondition"></param>
        /// <param name="_initD2ViewCondition"></param>
        /// <param name="_avilableModeChecker"></param>
        /// <returns>標準付加機能向けメイン制御クラス</returns>
        public override IStandardMainController CreateMainController(CommandLineArgs _args, IDocumentCondition _initDocViewCondition, ID3ViewCondition _initD3ViewCondition, ID2ViewCondition _initD2ViewCondition, IAvailableModeChecker _avilableModeChecker)
        {
            IMeasurementCondition measurementCondition = null;

            // A missing file is not an error; the condition stays null and the controller starts
            // without one.
            if (File.Exists(this.measurementConditionFile))
            {
                try
                {
                    // The type map is filled from M3DApp.dll next to the executable and passed to
                    // the persister, which reads the file with it.
                    var mapping = new MeasurementConditionTypeMap();

                    var path = Path.Combine(Application.StartupPath, "M3DApp.dll");
                    mapping.LoadAssembly(Assembly.LoadFrom(path));

                    var persister = new MeasurementConditionPersister();
                    measurementCondition = persister.Load(this.measurementConditionFile,mapping);
                }
                catch (Exception ex)
                {
                    TraceLog.WriteExceptionInfo(ex);
                    // The failure is logged and the controller starts with a null condition, so
                    // the corrupt or unreadable condition file is removed or replaced at exit.
                }
            }
            // The condition may be null here; the controller does not apply it until its
            // SpecialSetup runs.
            this.mainController = new AlnoRoMainController(_args, _initDocViewCondition, _initD3ViewCondition, _initD2ViewCondition, _avilableModeChecker, measurementCondition);
            return this.mainController;
        }

        /// <summary>
        /// 終了時の処理
        /// </summary>
        public override void Uninitialize()
        {
            base.Uninitialize();
            // The property returns the value given at construction, or, once the controller's
            // Dispose has run, the value its condition controller held at that moment.
            if (this.mainController.ProfileMeasruementCondition == null)
            {
                if (File.Exists(this.measurementConditionFile))
                {
                    File.Delete(this.measurementConditionFile);
                }
            }
            else
            {
                // 保存フォルダが見つからなかったら作成する
                var profileConditionFolder = Path.GetDirectoryName(this.measurementConditionFile);
                if (!Directory.Exists(profileConditionFolder))
                {
                    Directory.CreateDirectory(profileConditionFolder);
                }
                // Save writes to the same path that was read at startup, so the next session loads
                // this condition.
                new MeasurementConditionPersister().Save(this.measurementConditionFile, this.mainController.ProfileMeasruementCondition);
            }
        }
    }
}
