using System;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Profile.ProfileLineCursors;

namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// 2Dビューでプロファイル線を描いて計測する操作です（平行線、非平行線、円の中心、割り込み操作）。
    /// </summary>
    internal interface ID2ProfileOperation : ID2ViewerControlOperation
    {
        /// <summary>測定操作のサブモード</summary>
        ProfileEditMode Mode { get; set; }

        /// <summary>結果を自動で追加するかどうか</summary>
        bool AutoAdd { set; }

        /// <summary>現在の計測結果</summary>
        ProfileResult CurrentResult { get; set; }

        /// <summary>描画中のプロファイル線</summary>
        ProfileLineRoi CurrentRoi { get; set; }

        /// <summary>描画中のプロファイル線（平行線のときは全ての線）</summary>
        ProfileLineRoi[] CurrentRois { get; }

        /// <summary>描画中の線を表示するかどうか</summary>
        bool VisibleDrawingRoi { get; set; }

        /// <summary>描画中の線を選択状態で表示するかどうか</summary>
        bool SelectDrawingRoi { get; set; }

        /// <summary>選択されている計測結果</summary>
        ProfileResult SelectedProfileResult { get; }

        /// <summary>計測中の結果</summary>
        ProfileResult[] MeasuringResults { get; }

        /// <summary>線の本数</summary>
        int LineCount { set; }

        /// <summary>計測結果を追加する。</summary>
        bool AddResult(ProfileResult result);

        /// <summary>計測結果を追加できるかどうか。</summary>
        bool CanAddResult();

        /// <summary>計測結果を取り除く。</summary>
        void RemoveResult(ProfileResult result);

        /// <summary>新しい基準線を引く。</summary>
        void NewBaseLine();

        /// <summary>カーソル線を消す。</summary>
        void EraseCursorLine();
    }
}
