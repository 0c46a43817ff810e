using MiraTo.D3Measurement.Profile;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイルチャートの計測モード（幅、半径、角度、段差、拡張プロファイル）ごとのコントローラです。
    /// 選ばれているモードのものだけが初期化され、チャートの描画と結果の更新を受けます。
    /// </summary>
    public interface ISubProfileController
    {
        /// <summary>表示中の断面情報</summary>
        ProfileResult CurrentProfileResult { get; set; }

        /// <summary>プロファイル線の変更中かどうか（変更中は計測の更新を控えます）</summary>
        bool ProfileLineChanging { set; }

        /// <summary>計測条件を保持するかどうか</summary>
        bool IsMeasurementConditionHolding { set; }

        /// <summary>このモードを開始する。</summary>
        void Initialize(IControllerInitializeParameter param);

        /// <summary>このモードを終了する。</summary>
        void Uninitialize();

        /// <summary>チャートにこのモードの図形を描画する。</summary>
        void DrawChart(Graphics3D g);

        /// <summary>作業中のデータを破棄する。</summary>
        void ClearWorkData();

        /// <summary>計測結果を更新する。</summary>
        void UpdateResult();

        /// <summary>断面情報の更新を開始する。</summary>
        void BeginUpdateCurrentProfileResult();

        /// <summary>断面情報の更新を終了する。</summary>
        void EndUpdateCurrentProfileResult();

        /// <summary>チャートの表示が初期化された。</summary>
        void ChartViewInitialized();

        /// <summary>現在の計測を保持する。</summary>
        void Memory();

        /// <summary>保持した計測に戻す。</summary>
        void Restore();
    }
}
