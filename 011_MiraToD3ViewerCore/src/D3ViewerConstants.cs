/*
 * Holds the layout numbers of the 3D viewer as static fields, set once by the static constructor.
 * The model space is the cube from -1 to 1 on each axis. The positions of the axis text, axis
 * ends, graduations and color guide are derived from that cube plus fixed offsets. The fields are
 * mutable statics rather than constants, so a later change to a base value such as ModelXMax does
 * not move the values already derived from it.
 */
namespace MiraTo.D3Viewer.Core
{
    internal class D3ViewerConstants
    {
        // モデル座標定数
        public static double ModelXMin;
        public static double ModelXMax;
        public static double ModelYMin;
        public static double ModelYMax;
        public static double ModelZMin;
        public static double ModelZMax;

        /// <summary>
        /// Stored in radians: 40 * pi / 180, about 0.698.
        /// </summary>
        public static double DefaultPerspectiveAngle;
        public static double ZNearLimit;

        // 座標軸メッシュ描画用
        public static double MeshOffset;

        // 3軸座標テキストの描画位置
        public static double AxisTextOffset;
        public static double AxisTextXMin;
        public static double AxisTextXMax;
        public static double AxisTextYMin;
        public static double AxisTextYMax;
        public static double AxisTextZMin;
        public static double AxisTextZMax;

        // 各軸線の末端位置
        public static double AxisTopOffset;
        public static double AxisXTop;
        public static double AxisYTop;
        public static double AxisZTop;

        // グラジュエーション数
        public static int GraduationXDivide;
        public static int GraduationYDivide;
        public static int GraduationZDivide;

        // グラジュエーション描画オフセット
        public static double GraduationZOffset;

        // カラーガイド描画
        public static double ColorGuideLeft;
        public static double ColorGuideRight;
        public static double ColorGuideY;
        public static double ColorGuideStep;

        // 矢印の長さ
        public static double ArrowLength;

        // 矢印の幅
        public static double ArrowWidth;

        // 軸テキスト
        public static double AxisXTextX;
        public static double AxisXTextY;
        public static double AxisXTextZ;
        public static double AxisYTextX;
        public static double AxisYTextY;
        public static double AxisYTextZ;
        public static double AxisZTextX;
        public static double AxisZTextY;
        public static double AxisZTextZOffset;

        // 原点グラジュエーション座標
        public static double OriginGraduationX;
        public static double OriginGraduationY;
        public static double OriginGraduationZ;
        public static double AxisXGraduationY;
        public static double AxisXGraduationZ;
        public static double AxisYGraduationX;
        public static double AxisYGraduationZ;
        public static double AxisZGraduationX;
        public static double AxisZGraduationY;
        public static double AxisZGraduationZOffset;

        // D2モデル描画時間
        public static int D2ModelDrawingTime;

        // その他汎用
        public static double DefaultZ;
        public static double TranslateRatio;
        public static double RotateXRatio;
        public static double RotateYRatio;
        public static double ContinueRotateXRatio;
        public static double ContinueRotateYRatio;
        /// <summary>
        /// One of the modes that PseudoColor.GetColor switches on; Rainbow by default.
        /// </summary>
        public static PseudoColors DefaultPseudoColor;
        public static int DefaultDivideCount;

        /// <summary>
        /// The assignments run top to bottom, so each base value is set before anything derived
        /// from it. A derived line moved above its base would read that field's default of 0; for
        /// example, AxisTextXMin would become -0.2 instead of -1.2.
        /// </summary>
        static D3ViewerConstants()
        {
            DefaultDivideCount = 100;
            D2ModelDrawingTime = 500;
            GraduationZDivide = 2;
            GraduationYDivide = 4;
            GraduationXDivide = 5;
            ModelXMin = -1;
            ModelXMax = 1;
            ModelYMin = -1;
            ModelYMax = 1;
            ModelZMin = -1;
            ModelZMax = 1;
            DefaultPerspectiveAngle = 40.0 * System.Math.PI / 180.0;
            ZNearLimit = 0.0001;
            MeshOffset = 0.02;
            AxisTextOffset = 0.2;
            // The text bounds sit AxisTextOffset outside the cube on both sides: -1 - 0.2 = -1.2
            // and 0.2 + 1 = 1.2 on each axis.
            AxisTextXMin = D3ViewerConstants.ModelXMin - D3ViewerConstants.AxisTextOffset;
            AxisTextXMax = D3ViewerConstants.AxisTextOffset + D3ViewerConstants.ModelXMax;
            AxisTextYMin = D3ViewerConstants.ModelYMin - D3ViewerConstants.AxisTextOffset;
            AxisTextYMax = D3ViewerConstants.AxisTextOffset + D3ViewerConstants.ModelYMax;
            AxisTextZMin = D3ViewerConstants.ModelZMin - D3ViewerConstants.AxisTextOffset;
            AxisTextZMax = D3ViewerConstants.AxisTextOffset + D3ViewerConstants.ModelZMax;
            AxisTopOffset = 0.3;
            // Each axis line ends 0.3 past the cube's maximum, at 1.3.
            AxisXTop = D3ViewerConstants.AxisTopOffset + D3ViewerConstants.ModelXMax;
            AxisYTop = D3ViewerConstants.AxisTopOffset + D3ViewerConstants.ModelYMax;
            AxisZTop = D3ViewerConstants.AxisTopOffset + D3ViewerConstants.ModelZMax;
            GraduationZOffset = -0.004;
            // The color guide lies just left of the cube, between x = -1.2 and x = -1.1, and
            // starts at the bottom edge, y = -1.
            ColorGuideLeft = D3ViewerConstants.ModelXMin - 0.2;
            ColorGuideRight = D3ViewerConstants.ModelXMin - 0.1;
            ColorGuideY = D3ViewerConstants.ModelYMin;
            ColorGuideStep = 0.05;
            ArrowLength = 0.1;
            ArrowWidth = 0.03;
            // The X label is 0.35 past the X maximum, at 1.35, and the Y label is 0.4 past the Y
            // maximum, at 1.4; both sit on the cube's minimum edges for the other two axes.
            AxisXTextX = D3ViewerConstants.ModelXMax + 0.35;
            AxisXTextY = D3ViewerConstants.ModelYMin;
            AxisXTextZ = D3ViewerConstants.ModelZMin;
            AxisYTextX = D3ViewerConstants.ModelXMin;
            AxisYTextY = D3ViewerConstants.ModelYMax + 0.4;
            AxisYTextZ = D3ViewerConstants.ModelZMin;
            AxisZTextX = D3ViewerConstants.ModelXMin;
            AxisZTextY = D3ViewerConstants.ModelYMin;
            AxisZTextZOffset = 0.05;
            // The origin graduation is 0.2 outside the cube in x and y, at (-1.2, -1.2, -1).
            OriginGraduationX = D3ViewerConstants.ModelXMin - 0.2;
            OriginGraduationY = D3ViewerConstants.ModelYMin - 0.2;
            OriginGraduationZ = D3ViewerConstants.ModelZMin;
            // Graduations for the X axis sit at y = -1.5 and z = -1.3; those for the Y and Z axes
            // sit at x = -1.5.
            AxisXGraduationY = D3ViewerConstants.ModelYMin - 0.5;
            AxisXGraduationZ = D3ViewerConstants.ModelZMin - 0.3;
            AxisYGraduationX = D3ViewerConstants.ModelXMin - 0.5;
            AxisYGraduationZ = D3ViewerConstants.ModelZMin;
            AxisZGraduationX = D3ViewerConstants.ModelXMin - 0.5;
            AxisZGraduationY = D3ViewerConstants.ModelYMin;
            AxisZGraduationZOffset = 0.1;

            DefaultZ = -5.0;
            TranslateRatio = 6.0;
            RotateXRatio = 2.4;
            RotateYRatio = 2.4;
            ContinueRotateXRatio = 3.0;
            ContinueRotateYRatio = 3.0;
            DefaultPseudoColor = PseudoColors.Rainbow;
        }
    }
}
