using System;
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Win32
{
    //  =================================================================================
    /// <summary>
    /// Unmanaged 라이브러리 불러오기 클래스
    /// </summary>
    public static class User32
    {
        /// <summary>
        /// FillRect binds to this module name.
        /// </summary>
        private const string DllName = "User32.dll";

        /// <summary>
        /// The rectangle is passed by ref because the native function takes a pointer to it. The
        /// fill covers the left and top edges but excludes the right and bottom edges. A return of
        /// zero means the fill failed.
        /// </summary>
        [DllImport(DllName, EntryPoint = "FillRect")]
        public static extern int FillRect(IntPtr hDC, ref Windef.RECT lprc, IntPtr hbr);

        #region Using enum

        /// <summary>
        /// Defines the scroll bar command ids.
        /// </summary>
        internal enum ScrollBarCommands : uint
        {
            /// <summary>
            /// The SB_LINEUP constant indicates that the user clicked
            /// the top arrow of the scroll bar with the mouse and
            /// the scroller should scroll in up direction by one line.
            /// </summary>
            SB_LINEUP = 0,

            /// <summary>
            /// The SB_LINELEFT constant indicates that the user clicked
            /// the left arrow of the scroll bar with the mouse and
            /// the scroller should scroll in left direction by one line.
            /// </summary>
            SB_LINELEFT = 0,

            /// <summary>
            /// The SB_LINEDOWN constant indicates that the user clicked
            /// the down arrow of the scroll bar with the mouse and
            /// the scroller should scroll in down direction by one line.
            /// </summary>
            SB_LINEDOWN = 1,

            /// <summary>
            /// The SB_LINERIGHT constant indicates that the user clicked
            /// the right arrow of the scroll bar with the mouse and
            /// the scroller should scroll in right direction by one line.
            /// </summary>
            SB_LINERIGHT = 1,

            /// <summary>
            /// The SB_PAGEUP constant indicates that the user clicked
            /// the scroll bar shaft above the scroll box with the mouse and
            /// the scroller should scroll in up direction by one page.
            /// </summary>
            SB_PAGEUP = 2,

            /// <summary>
            /// The SB_PAGELEFT constant indicates that the user clicked
            /// the scroll bar shaft left of the scroll box with the mouse and
            /// the scroller should scroll in left direction by one page.
            /// </summary>
            SB_PAGELEFT = 2,

            /// <summary>
            /// The SB_PAGEDOWN constant indicates that the user clicked
            /// the scroll bar shaft below the scroll box with the mouse and
            /// the scroller should scroll in down direction by one page.
            /// </summary>
            SB_PAGEDOWN = 3,

            /// <summary>
            /// The SB_PAGERIGHT constant indicates that the user clicked
            /// the scroll bar shaft right of the scroll box with the mouse and
            /// the scroller should scroll in right direction by one page.
            /// </summary>
            SB_PAGERIGHT = 3,

            /// <summary>
            /// The SB_THUMBPOSITION constant indicates that the user dragged the
            /// scroll box (thumb) and released it.
            /// </summary>
            SB_THUMBPOSITION = 4,

            /// <summary>
            /// The SB_THUMBTRACK constant indicates that the user is dragging the
            /// scroll box (thumb).
            /// </summary>
            SB_THUMBTRACK = 5,

            /// <summary>
            /// The SB_TOP constant indicates that the user pressed the HOME key.
            /// Using this value causes the window to scroll to the top.
            /// </summary>
            SB_TOP = 6,

            /// <summary>
            /// The SB_LEFT constant indicates that the user pressed the HOME key.
            /// Using this value causes the window to scroll to the left.
            /// </summary>
            SB_LEFT = 6,

            /// <summary>
            /// The SB_BOTTOM constant indicates that the user pressed the END
            /// key. Using this value causes the window to scroll to the bottom.
            /// </summary>
            SB_BOTTOM = 7,

            /// <summary>
            /// The SB_RIGHT constant indicates that the user pressed the END
            /// key. Using this value causes the window to scroll to the right.
            /// </summary>
            SB_RIGHT = 7,

            /// <summary>
            /// The SB_ENDSCROLL constant indicates that the user has released
            /// the scroll bar.
            /// </summary>
            SB_ENDSCROLL = 8,
        }

        #endregion
    }
}
