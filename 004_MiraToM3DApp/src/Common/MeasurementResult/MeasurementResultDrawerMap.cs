/*
 * Keeps registered drawers in registration order and finds those whose measurement-result type
 * matches a requested type.
 */
using System;
using System.Collections.Generic;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    public class MeasurementResultDrawerMap
    {
        public void Add(IMeasurementResultDrawer drawer)
        {
            // There is no duplicate check, so a drawer added twice is returned twice.
            this.drawers.Add(drawer);
        }

        /// <summary>
        /// For an interface, a drawer matches when its type is that interface or implements it,
        /// looked up by full name. For a class, a drawer matches when its type is that class or
        /// derives from it. Results keep registration order, and no match gives an empty array.
        /// </summary>
        public IMeasurementResultDrawer[] GetDrawers(Type resultType)
        {
            var result = new List<IMeasurementResultDrawer>();

            if (resultType.IsInterface)
            {
                foreach (var drawer in this.drawers)
                {
                    if (drawer.MeasurementResultType.Equals(resultType) ||
                        drawer.MeasurementResultType.GetInterface(resultType.FullName) != null)
                    {
                        result.Add(drawer);
                    }
                }
            }
            else
            {
                foreach (var drawer in this.drawers)
                {
                    if (drawer.MeasurementResultType.Equals(resultType) ||
                        drawer.MeasurementResultType.IsSubclassOf(resultType))
                    {
                        result.Add(drawer);
                    }
                }
            }

            return result.ToArray();
        }

        #region Private Member

        private List<IMeasurementResultDrawer> drawers = new List<IMeasurementResultDrawer>();

        #endregion // Private Member
    }
}
