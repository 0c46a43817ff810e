/*
 * Picks the drawer that renders a given profile figure type from a fixed list built in the
 * constructor. Every shape drawer shares the one editing-mark drawer passed in, and the label
 * drawer is the first entry. Dispatch prefers an exact type match, then a base-class match, then
 * an implemented interface, and list order settles ties between base-class matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    internal class SimpleProfileFigureDrawerDispatcher
    {
        /// <summary>
        /// Order matters: among base-class matches, the last one in this list wins.
        /// </summary>
        private List<ISimpleProfileFigureDrawer> drawers;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="editingMarkDrawer">編集マークの描画処理。</param>
        /// <param name="labelDrawer">ラベルの描画処理。</param>
        public SimpleProfileFigureDrawerDispatcher(
            SimpleProfileFigureEditingMarkDrawer editingMarkDrawer,
            SimpleProfileLabelDrawer labelDrawer)
        {
            this.drawers = new List<ISimpleProfileFigureDrawer>();

            this.EditingMarkDrawer = editingMarkDrawer;
            this.LabelDrawer = labelDrawer;

            this.drawers.Add(this.LabelDrawer);
            this.drawers.Add(new SimpleProfileHorizontalLineDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfileVerticalLineDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfileSegmentDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfilePointDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfileAngleArcDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfileLineFigureDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfileHorizontalSectionDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfileCircleDrawer(this.EditingMarkDrawer));

            this.drawers.Add(new SimpleProfileRoughnessCurveDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfileWavinessCurveDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfileComparisonBaseCurveDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfileUpperAreaPolygonDrawer(this.EditingMarkDrawer));
            this.drawers.Add(new SimpleProfileLowerAreaPolygonDrawer(this.EditingMarkDrawer));
        }

        public IEnumerable<ISimpleProfileFigureDrawer> Drawers
        {
            get { return this.drawers; }
        }

        private SimpleProfileLabelDrawer LabelDrawer { get; }

        private SimpleProfileFigureEditingMarkDrawer EditingMarkDrawer { get; }

        /// <summary>
        /// ディスパッチを行います。
        /// </summary>
        /// <param name="figure">図形データ。</param>
        /// <returns>処理可能な描画処理クラス。</returns>
        public ISimpleProfileFigureDrawer Dispatch(ISimpleProfileFigure figure)
        {
            // A null figure throws at GetType.
            var figureType = figure.GetType();
            return this.Dispatch(figureType);
        }

        /// <summary>
        /// ディスパッチを行います。
        /// </summary>
        /// <param name="figureType">図形クラスの型。</param>
        /// <returns>処理可能な描画処理クラス。</returns>
        public ISimpleProfileFigureDrawer Dispatch(Type figureType)
        {
            // Stays null, and is returned as null, when no drawer's FigureType matches.
            ISimpleProfileFigureDrawer dispatched = null;

            foreach (var drawer in this.drawers)
            {
                var type = drawer.FigureType;

                // An exact type match ends the search at once, overriding any earlier looser
                // match.
                if (figureType == type)
                {
                    dispatched = drawer;
                    break;
                }

                if (type.IsInterface)
                {
                    // The figure's full interface list is checked, which includes interfaces
                    // inherited through base classes.
                    var interfaces = figureType.GetInterfaces();

                    if (interfaces.Contains(type))
                    {
                        // An interface match does not replace an earlier class match, nor an
                        // earlier interface that itself extends this one, since those are more
                        // specific.
                        if (dispatched != null)
                        {
                            var dispatchedType = dispatched.FigureType;

                            if (!dispatchedType.IsInterface ||
                                dispatchedType.GetInterfaces().Contains(type))
                            {
                                continue;
                            }
                        }

                        dispatched = drawer;
                    }
                }
                else
                {
                    // A base-class match replaces whatever was picked before, including an
                    // interface match, so a figure deriving from a drawn class and implementing a
                    // drawn interface goes to the class drawer.
                    if (figureType.IsSubclassOf(type))
                    {
                        dispatched = drawer;
                    }
                }
            }

            return dispatched;
        }
    }
}
