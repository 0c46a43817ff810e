using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard.Option.ScopemanView
{
    /// <summary>
    /// Scopmanビュー向けの初期化クラス
    /// </summary>
    internal sealed class M3DScopemanViewInitializer:M3DOptionInitializer
    {
        /// <summary>
        /// Used for both the config title and the version info name, so the caller's title never
        /// reaches either.
        /// </summary>
        private const string ApplicationTitle = "SCOPEMAN VIEW 3D";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_baseInitializer">元初期化クラス</param>
        public M3DScopemanViewInitializer(IM3DInitializer _baseInitializer) 
            : base(_baseInitializer)
        {
        }

        /// <summary>
        /// オプションが有効がどうか
        /// </summary>
        /// <returns>オプションが有効かどうか</returns>
        public override bool IsOptionEnable
        {
            get
            {
                return StandardProductInfo.HasOptionFile(StandardOptionFiles.ScopemanView);
            }
        }

        /// <summary>
        /// M3DConfig生成
        /// </summary>
        /// <param name="_browseOnly">設定がブラウズ専用かどうか</param>
        /// <param name="_dataTransferOnly">設定がデータ転送限定かどうか</param>
        /// <param name="_outputDataEnable">測定データ出力が有効かどうか</param>
        /// <param name="_d3ViewConfig">3次元ビュー設定</param>
        /// <param name="_profileConfig">プロファイル設定</param>
        /// <param name="_fileLoadSetting">ファイル読み込み設定</param>
        /// <param name="_winROOFisCloud">mgファイルをwinROOFのクラウドモードで解析できる機能を無反映にするフラグ</param>
        /// <returns>生成したM3DConfig</returns>
        public override IM3DConfig CreateM3DConfig(bool _browseOnly, bool _dataTransferOnly, bool _outputDataEnable, D3ViewConfig _d3ViewConfig,
                                    IProfileConfig _profileConfig, IFileLoadSetting _fileLoadSetting, string _applicationTitle, bool _winROOFisCloud)
        {
            // The caller's _applicationTitle is not passed on; ApplicationTitle takes its place,
            // and every other argument goes through unchanged.
            var baseConfig = base.CreateM3DConfig(_browseOnly, _dataTransferOnly, _outputDataEnable, _d3ViewConfig, _profileConfig, _fileLoadSetting, ApplicationTitle, _winROOFisCloud);
            baseConfig.ApplicationVersionInfo.ApplicationName = ApplicationTitle;
            baseConfig.ApplicationVersionInfo.Copyright = null;
            return baseConfig;
        }

    }
}
