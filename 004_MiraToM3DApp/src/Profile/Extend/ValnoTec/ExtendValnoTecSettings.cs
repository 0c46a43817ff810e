/*
 * Groups the settings of the two sub-tools, VSI and Valve, and stores them as two child elements
 * of one XML element. Load and Save hand each child element to its own settings object, so this
 * class decides only the element names and the order in which they are written.
 */
using System.Xml;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{
	using VSI;
	using Valve;

	public class ExtendValnoTecSettings
	{
		private const string ElementVsi = "VSI";
		private const string ElementValve = "Valve";

		private readonly ExtendValnoTecVsiSettings vsiSettings;
		private readonly ExtendValnoTecValveSettings valveSettings;

		public ExtendValnoTecSettings()
		{
			valveSettings = new ExtendValnoTecValveSettings();
			vsiSettings = new ExtendValnoTecVsiSettings();
		}

		/// <summary>
		/// Only the VSI settings take the caller's default original size and unit. The valve
		/// settings are built the same way in both constructors.
		/// </summary>
		public ExtendValnoTecSettings(double vsiDefaultOriginalSize, CalibrationUnit vsiDefaultOriginalSizeUnit)
		{
			valveSettings = new ExtendValnoTecValveSettings();
			vsiSettings = new ExtendValnoTecVsiSettings(vsiDefaultOriginalSize, vsiDefaultOriginalSizeUnit);
		}

		internal ExtendValnoTecVsiSettings VsiSettings
		{
			get { return vsiSettings; }
		}

		internal ExtendValnoTecValveSettings ValveSettings
		{
			get { return valveSettings; }
		}

		public void Load(XmlElement xmlElement)
		{
			// A bare name in SelectSingleNode matches only a direct child. When the child is
			// absent, null is what gets passed on to the sub-settings Load.
			XmlElement element = xmlElement.SelectSingleNode(ElementVsi) as XmlElement;
			vsiSettings.Load(element);
			element = xmlElement.SelectSingleNode(ElementValve) as XmlElement;
			valveSettings.Load(element);
		}

		public void Save(XmlElement xmlElement)
		{
			// Both children are created through the owner document and appended before the
			// sub-settings fill them, VSI first and then Valve.
			XmlDocument document = xmlElement.OwnerDocument;
			XmlElement element = document.CreateElement(ElementVsi);
			xmlElement.AppendChild(element);
			vsiSettings.Save(element);

			element = document.CreateElement(ElementValve);
			xmlElement.AppendChild(element);
			valveSettings.Save(element);
		}
	}
}
