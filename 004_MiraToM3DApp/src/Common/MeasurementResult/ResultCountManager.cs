/*
 * Enforces per-type limits on how many measurement results may exist across all documents added to
 * it. Each check walks every registered document and counts the results that are instances of the
 * given type, so subclasses count toward their base type's limit. Nine result kinds have dedicated
 * CanAdd properties, each with a matching static message property. Three more kinds are handled
 * generically through resultTypeMap with CanAddResult and GetMaximumDataReachedMessage. The caller
 * must add and remove documents, because counts reflect only what is currently registered.
 */
using System;
using System.Collections.Generic;
using MiraTo.M3DUI.Resources;
using MiraTo.D3Measurement.Angle;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.D3Measurement.Geometry;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.Radius;
using MiraTo.D3Measurement.StepHigh;
using MiraTo.D3Measurement.SurfaceRoughness;
using MiraTo.D3Measurement.Width;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
	public class ResultCountManager
	{
        /// <summary>
        /// Each CanAdd check is true while fewer results than the limit exist. With 512, adding is
        /// allowed at 511 existing results and refused at 512.
        /// </summary>
        private const int MaxProfileCountApp = 512;
        private const int MaxAngleCountApp = 512;
        private const int MaxRadiusCountApp = 512;
        private const int MaxStepHighCountApp = 512;
        private const int MaxPointHeightCountApp = 512;
        private const int MaxWidthCountApp = 512;
        private const int MaxAreaHeightCountApp = 512;
        private const int MaxSurfaceRoughnessCountApp = 512;
        private const int MaxCircleDataCountApp = 512;
        private const int MaxLineIntersectionDataCountApp = 512;
        private const int MaxRelativePointDataCountApp = 512;

        /// <summary>
        /// The geometry limit depends on process bitness: 512 when pointers are 8 bytes, and 80 in
        /// a 32-bit process.
        /// </summary>
        private static readonly int MaxGeometryCountApp = IntPtr.Size == 8 ? 512 : 80;

        /// <summary>
        /// List.Add accepts the same document twice, which would count its results twice; Remove
        /// drops only the first occurrence.
        /// </summary>
        private List<D3MeasurementDocument> documents = new List<D3MeasurementDocument>();
        /// <summary>
        /// Limits and display names for the result types that use the generic path, keyed by the
        /// exact Type passed in.
        /// </summary>
        private Dictionary<Type, MappingData> resultTypeMap = new Dictionary<Type, MappingData>();

        public ResultCountManager()
		{
            // Only these three PointHeightEx result types are registered; any other type passed to
            // CanAddResult or GetMaximumDataReachedMessage throws.
            resultTypeMap.Add(typeof(MiraTo.D3Measurement.PointHeightEx.CircleResult), new MappingData(typeof(MiraTo.D3Measurement.PointHeightEx.CircleResult), MiraTo.M3DUI.Resources.MeasurementResultNames.Circle, MaxCircleDataCountApp));
            resultTypeMap.Add(typeof(MiraTo.D3Measurement.PointHeightEx.LineIntersectionResult), new MappingData(typeof(MiraTo.D3Measurement.PointHeightEx.LineIntersectionResult), MiraTo.M3DUI.Resources.MeasurementResultNames.LineIntersection, MaxLineIntersectionDataCountApp));
            resultTypeMap.Add(typeof(MiraTo.D3Measurement.PointHeightEx.RelativePointResult), new MappingData(typeof(MiraTo.D3Measurement.PointHeightEx.RelativePointResult), MiraTo.M3DUI.Resources.MeasurementResultNames.RelativePoint, MaxRelativePointDataCountApp));
        }

		/// <summary>
		/// True while the number of profile results across all documents is below the limit.
		/// </summary>
		public bool CanAddProfileResult
		{
			get { return (ProfileCountApp < MaxProfileCountApp); }
		}

		public static string MaximumProfileDataReachedMessage
		{
			get 
			{
				// Inserts the limit into the localized resource text; being static, it needs no
				// instance or documents.
				return string.Format(MiraTo.M3DUI.Resources.MessageResource.ProfileMaxAppAdded, MaxProfileCountApp); 
			}
		}

		public bool CanAddAngleResult
		{
			get { return (AngleCountApp < MaxAngleCountApp); }
		}

		public static string MaximumAngleDataReachedMessage
		{
			get
			{
				return string.Format(MiraTo.M3DUI.Resources.MessageResource.AngleMaxAppAdded, MaxAngleCountApp);
			}
		}

		public bool CanAddRadiusResult
		{
			get { return (RadiusCountApp < MaxRadiusCountApp); }
		}

		public static string MaximumRadiusDataReachedMessage
		{
			get
			{
				return string.Format(MiraTo.M3DUI.Resources.MessageResource.RadiusMaxAppAdded, MaxRadiusCountApp);
			}
		}

		public bool CanAddStepHighResult
		{
			get { return (StepHighCountApp < MaxStepHighCountApp); }
		}

		public static string MaximumStepHighDataReachedMessage
		{
			get
			{
				return string.Format(MiraTo.M3DUI.Resources.MessageResource.StepHighMaxAppAdded, MaxStepHighCountApp);
			}
		}

		public bool CanAddWidthResult
		{
			get { return (WidthCountApp < MaxWidthCountApp); }
		}

		public static string MaximumWidthDataReachedMessage
		{
			get
			{
				return string.Format(MiraTo.M3DUI.Resources.MessageResource.WidthMaxAppAdded, MaxWidthCountApp);
			}
		}

		public bool CanAddPointHeightResult
		{
			get { return (PointHeightCountApp < MaxPointHeightCountApp); }
		}

		public static string MaximumPointHeightDataReachedMessage
		{
			get 
            {
                return string.Format(MiraTo.M3DUI.Resources.MessageResource.PointHeightMaxAppAdded, MaxPointHeightCountApp);
            }
		}

		public bool CanAddGeometryResult
		{
			// Uses MaxGeometryCountApp, so the same set of documents can be accepted in a 64-bit
			// process and refused in a 32-bit one.
			get { return (GeometryCountApp < MaxGeometryCountApp); }
		}

		public static string MaximumGeometryDataReachedMessage
		{
			get
			{
				return string.Format(MiraTo.M3DUI.Resources.MessageResource.GeometryMaxAppAdded, MaxGeometryCountApp);
			}
		}

		public bool CanAddAreaHeightResult
		{
			get { return (AreaHeightCountApp < MaxAreaHeightCountApp); }
		}

		public static string MaximumAreaHeightDataReachedMessage
		{
			get
			{
				return string.Format(MiraTo.M3DUI.Resources.MessageResource.AreaHeightMaxAppAdded, MaxAreaHeightCountApp);
			}
		}

		public bool CanAddSurfaceRoughnessResult
		{
			get { return (SurfaceRoughnessCountApp < MaxSurfaceRoughnessCountApp); }
		}

		public static string MaximumSurfaceRoughnessDataReachedMessage
		{
			get
			{
				return string.Format(MiraTo.M3DUI.Resources.MessageResource.SurfaceRoughnessMaxAppAdded, MaxSurfaceRoughnessCountApp);
			}
		}

		private int ProfileCountApp
		{
			get { return GetResultCountApp(typeof(ProfileResult)); }
		}

		private int AngleCountApp
		{
			get { return GetResultCountApp(typeof(AngleResult)); }
		}

		private int RadiusCountApp
		{
			get { return GetResultCountApp(typeof(RadiusResult)); }
		}

		private int StepHighCountApp
		{
			get { return GetResultCountApp(typeof(StepHighResult)); }
		}

		private int WidthCountApp
		{
			get { return GetResultCountApp(typeof(WidthResult)); }
		}

		private int PointHeightCountApp
		{
			get { return GetResultCountApp(typeof(PointHeightResult)); }
		}

		private int GeometryCountApp
		{
			get { return GetResultCountApp(typeof(GeometryResult)); }
		}

		private int AreaHeightCountApp
		{
			get { return GetResultCountApp(typeof(AreaHeightResult)); }
		}

		private int SurfaceRoughnessCountApp
		{
			get { return GetResultCountApp(typeof(SurfaceRoughnessResult)); }
		}

		public void AddDocument(D3MeasurementDocument _document)
		{
			documents.Add(_document);
		}

		public void RemoveDocument(D3MeasurementDocument _document)
		{
			documents.Remove(_document);
		}

        /// <summary>
        /// Lookup uses the exact Type key, while counting uses IsInstanceOfType. An unregistered
        /// type throws a plain Exception instead of returning false.
        /// </summary>
        public bool CanAddResult(Type type)
        {
            if (resultTypeMap.ContainsKey(type))
            {
                return GetResultCountApp(type) < resultTypeMap[type].MaxCountApp;
            }
            throw new Exception();
        }

        public string GetMaximumDataReachedMessage(Type type)
        {
            if (resultTypeMap.ContainsKey(type))
            {
                var mapData = resultTypeMap[type];
                // The display name and the limit are passed as the format's first and second
                // arguments.
                return string.Format(MiraTo.M3DUI.Resources.MessageResource.DataMaxAppAdded, mapData.ResultName, mapData.MaxCountApp);
            }
            throw new Exception();
        }

        /// <summary>
        /// Recounts from scratch on every call, so the cost grows with the total number of results
        /// in all documents; no count is cached between calls.
        /// </summary>
        private int GetResultCountApp(Type _type)
		{
			int ret = 0;
			foreach (var doc in documents)
			{
				foreach (MiraTo.D3Measurement.IMeasurementResult result in doc.Results)
				{
					if (_type.IsInstanceOfType(result))
						ret++;
				}
			}

			return ret;
		}

        /// <summary>
        /// Pairs a result type with its display name and limit for resultTypeMap.
        /// </summary>
        private struct MappingData
        {
            public Type ResultType;
            public string ResultName;
            public int MaxCountApp;

            public MappingData(Type type, string resultName, int maxCountApp)
            {
                this.ResultType = type;
                this.ResultName = resultName;
                this.MaxCountApp = maxCountApp;
            }
        }
    }
}
