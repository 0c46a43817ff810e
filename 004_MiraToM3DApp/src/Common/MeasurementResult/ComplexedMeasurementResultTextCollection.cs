using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
	/// <summary>
	/// Pairs the 3D and 2D result text collections of one measurement: its text group for each is
	/// added to the collection, so texts are made for its results, and the groups are switched on
	/// and off together. Only the views shown in the form mode given to Initialize are switched.
	/// </summary>
	internal class ComplexedMeasurementResultTextCollection
	{
		private readonly IMeasurementResultTextGroup d3Group;
		private readonly IMeasurementResultTextGroup d2Group;
		private bool textGroupEnabled;

		public ComplexedMeasurementResultTextCollection(MeasurementResultTextCollection d3Texts, MeasurementResultTextCollection d2Texts, IMeasurementResultTextGroup d3Group, IMeasurementResultTextGroup d2Group)
		{
			D3Texts = d3Texts;
			D2Texts = d2Texts;
			this.d3Group = d3Group;
			this.d2Group = d2Group;
			D3Texts.AddTextGroup(d3Group);
			D2Texts.AddTextGroup(d2Group);
		}

		public MeasurementResultTextCollection D3Texts { get; private set; }
		public MeasurementResultTextCollection D2Texts { get; private set; }

		/// <summary>
		/// Shows or hides the texts of this measurement in the views of the form mode.
		/// </summary>
		public bool TextGroupEnabled
		{
			get { return textGroupEnabled; }
			set
			{
				textGroupEnabled = value;
				if (Initialized)
				{
					d3Group.Enabled = value && DocumentFormMode.IsShowD3();
					d2Group.Enabled = value && DocumentFormMode.IsShowD2();
				}
			}
		}

		private D3DocumentFormMode DocumentFormMode { get; set; }
		private bool Initialized { get; set; }

		public void Initialize(D3DocumentFormMode documentFormMode)
		{
			DocumentFormMode = documentFormMode;
			Initialized = true;
			TextGroupEnabled = textGroupEnabled;
		}

		/// <summary>
		/// Hides the texts of both views.
		/// </summary>
		public void Uninitialize()
		{
			Initialized = false;
			d3Group.Enabled = false;
			d2Group.Enabled = false;
		}
	}
}
