/*
 * Gathers the circle, line intersection and relative point command sets under one object. The
 * constructor creates each set once, and the getter-only properties return those same instances
 * for the object's whole lifetime.
 */
using MiraTo.M3DUI.PointHeightEx.Circle;
using MiraTo.M3DUI.PointHeightEx.LineIntersection;
using MiraTo.M3DUI.PointHeightEx.RelativePoint;

namespace MiraTo.M3DUI.PointHeightEx
{
    public class PointHeightExCommandSet
    {
        /// <summary>
        /// All three sets are created here, and nothing else assigns these fields, so none of the
        /// getters returns null.
        /// </summary>
        public PointHeightExCommandSet()
        {
            this.circleCommands = new CircleCommandSet();
            this.lineIntersectionCommands = new LineIntersectionCommandSet();
            this.relativePointCommands = new RelativePointCommandSet();
        }

        private CircleCommandSet circleCommands;
        public CircleCommandSet CircleCommands
        {
            get { return this.circleCommands; }
        }

        private LineIntersectionCommandSet lineIntersectionCommands;
        public LineIntersectionCommandSet LineIntersectionCommands
        {
            get { return this.lineIntersectionCommands; }
        }

        private RelativePointCommandSet relativePointCommands;
        public RelativePointCommandSet RelativePointCommands
        {
            get { return this.relativePointCommands; }
        }
    }
}
