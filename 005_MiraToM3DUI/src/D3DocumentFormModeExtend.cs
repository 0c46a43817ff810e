namespace MiraTo.M3DUI
{
    /// <summary>
    /// Tests of the viewer flags of a D3DocumentFormMode.
    /// </summary>
    public static class D3DocumentFormModeExtend
    {
        /// <summary>
        /// True when the mode shows the 3D viewer (ShowD3 or ShowD3D2).
        /// </summary>
        public static bool IsShowD3(this D3DocumentFormMode mode)
        {
            return (mode & D3DocumentFormMode.ShowD3) != 0;
        }

        /// <summary>
        /// True when the mode shows the 2D viewer (ShowD2 or ShowD3D2).
        /// </summary>
        public static bool IsShowD2(this D3DocumentFormMode mode)
        {
            return (mode & D3DocumentFormMode.ShowD2) != 0;
        }

        /// <summary>
        /// True when the mode shows both viewers (ShowD3D2).
        /// </summary>
        public static bool IsShowD3AndD2(this D3DocumentFormMode mode)
        {
            return (mode & D3DocumentFormMode.ShowD3D2) == D3DocumentFormMode.ShowD3D2;
        }

        /// <summary>
        /// True when the mode shows the 3D viewer alone (ShowD3).
        /// </summary>
        public static bool IsShowD3Only(this D3DocumentFormMode mode)
        {
            return (mode & D3DocumentFormMode.ShowD3D2) == D3DocumentFormMode.ShowD3;
        }

        /// <summary>
        /// True when the mode shows the 2D viewer alone (ShowD2).
        /// </summary>
        public static bool IsShowD2Only(this D3DocumentFormMode mode)
        {
            return (mode & D3DocumentFormMode.ShowD3D2) == D3DocumentFormMode.ShowD2;
        }
    }
}
