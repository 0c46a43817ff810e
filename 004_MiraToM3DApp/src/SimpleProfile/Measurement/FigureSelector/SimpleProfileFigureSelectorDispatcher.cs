/*
 * Maps a figure to the selector that hit-tests it by checking a fixed, ordered list of selectors
 * against the figure's runtime type. A selector matches when its FigureType equals that type, is
 * an interface the type implements, or is a base class of it. The first selector that matches
 * wins.
 */
using System.Collections.Generic;
using System.Linq;

using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector {
    /// <summary>
    /// オブジェクトセレクタークラスのディスパッチャーです。
    /// </summary>
    class SimpleProfileFigureSelectorDispatcher {

        List<ISimpleProfileFigureSelector> selectors;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SimpleProfileFigureSelectorDispatcher() {
            // Order matters. Dispatch returns the first match, so a more specific selector must
            // come before a more general one that would also accept the same figure.
            this.selectors = new List<ISimpleProfileFigureSelector>();
            this.selectors.Add(new SimpleProfilePointSelector());
            this.selectors.Add(new SimpleProfileSegmentSelector());
            this.selectors.Add(new SimpleProfileLineFigureSelector());
            this.selectors.Add(new SimpleProfileAngleArcSelector());
            this.selectors.Add(new SimpleProfileCircleSelector());
            this.selectors.Add(new SimpleProfileCurveSelector());
            this.selectors.Add(new SimpleProfileResultLabelSelector());
        }

        /// <summary>
        /// セレクターの列挙型を取得します。
        /// </summary>
        public IEnumerable<ISimpleProfileFigureSelector> Selectors => this.selectors;

        /// <summary>
        /// オブジェクトに対応するセレクターを取得します。
        /// </summary>
        /// <param name="figure">オブジェクト</param>
        /// <returns>セレクターオブジェクト</returns>
        public ISimpleProfileFigureSelector Dispatch(ISimpleProfileFigure figure) {
            // The figure must not be null, since GetType is called on it directly.
            var figuretype = figure.GetType();
            foreach (var selector in this.selectors) {
                var selectorType = selector.FigureType;
                if (figuretype == selectorType) {
                    return selector;
                }
                else if (selectorType.IsInterface) {
                    // GetInterfaces also returns interfaces inherited through base classes, so an
                    // interface selector accepts any figure class below an implementer too.
                    var figureInterfacies = figuretype.GetInterfaces();
                    if (!figureInterfacies.Contains(selectorType)) {
                        continue;
                    }
                    return selector;
                }
                else if (figuretype.IsSubclassOf(selectorType)) {
                    return selector;
                }
            }
            // When no selector fits the figure, the result is null.
            return null;
        }
    }
}
