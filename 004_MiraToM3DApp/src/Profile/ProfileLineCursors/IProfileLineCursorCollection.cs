using System;
using System.Collections.Generic;

namespace MiraTo.M3DApp.Profile.ProfileLineCursors
{
    /// <summary>
    /// プロファイルチャートのカーソルの一覧です。2D・3D ビューのプロファイル線はここからカーソル位置を読みます。
    /// </summary>
    public interface IProfileLineCursorCollection
    {
        /// <summary>垂直カーソル</summary>
        IEnumerable<ProfileLineVerticalCursor> VerticalCursors { get; }

        /// <summary>水平カーソル</summary>
        IEnumerable<ProfileLineHorizontalCursor> HorizontalCursors { get; }

        /// <summary>
        /// 更新を開始する。返されたオブジェクトを Dispose すると更新を終え、変更をまとめて通知する。
        /// </summary>
        IDisposable BeginUpdate();

        /// <summary>カーソルを追加する（追加したカーソルは呼び出し元が破棄する）。</summary>
        void AddCursor(IProfileLineCursor cursor);

        /// <summary>カーソルを取り除く。</summary>
        void RemoveCursor(IProfileLineCursor cursor);
    }
}
