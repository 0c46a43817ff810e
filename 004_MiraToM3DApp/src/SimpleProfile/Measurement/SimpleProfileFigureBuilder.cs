/*
 * Holds the currently active figure builder, which callers share; the value may be null.
 */
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    class SimpleProfileFigureBuilder
    {
        /// <summary>
        /// アクティブなビルダー。
        /// </summary>
        public ISimpleProfileFigureBuilder ActiveBuilder { get; set; }
    }
}
