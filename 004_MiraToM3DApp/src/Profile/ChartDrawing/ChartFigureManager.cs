/*
 * Keeps measurement results paired with the figures drawn for them, in three collections that Add
 * and Remove update together: an ordered result list, a result-to-figures map and a flat figure
 * list in insertion order. Callers read copies of both lists through the properties and look up
 * one result's figure array through the indexer.
 */
using System.Collections.Generic;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    class ChartFigureManager
    {
        Dictionary<IMeasurementResult, IMeasurementValueFigure[]> map = new Dictionary<IMeasurementResult, IMeasurementValueFigure[]>();
        List<IMeasurementValueFigure> figures = new List<IMeasurementValueFigure>();
        List<IMeasurementResult> results = new List<IMeasurementResult>();

        
        public IMeasurementValueFigure[] MeasurementValueFigures
        {
            get { return this.figures.ToArray(); }
        }
        public IMeasurementResult[] MeasurementResults
        {
            get { return this.results.ToArray(); }
        }

        public IMeasurementValueFigure[] this[IMeasurementResult result]
        {
            get { return this.map[result]; }
        }


        /// <summary>
        /// Looking up a result that was never added throws KeyNotFoundException from the
        /// dictionary.
        /// </summary>
        public void Remove(IMeasurementResult result)
        {
            this.results.Remove(result);
            foreach (var figure in this.map[result])
            {
                this.figures.Remove(figure);
            }
            this.map.Remove(result);
        }

        public void Add(IMeasurementResult result, IMeasurementValueFigure figure)
        {
            Add(result, new IMeasurementValueFigure[] { figure });
        }
        /// <summary>
        /// Adding the same result twice lists it twice and appends its figures again, while the map
        /// keeps only the last array.
        /// </summary>
        public void Add(IMeasurementResult result, IMeasurementValueFigure[] figure)
        {
            this.results.Add(result);
            this.map[result] = figure;
            this.figures.AddRange(figure);
        }
    }
}
