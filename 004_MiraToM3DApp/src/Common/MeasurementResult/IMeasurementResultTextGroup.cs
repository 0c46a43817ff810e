/*
 * Decides membership by result Type, by result or by text object, creates the text for a result,
 * and exposes EnableChanged next to Enabled.
 */
using System;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
	public interface IMeasurementResultTextGroup
	{
		event EventHandler EnableChanged;

		bool Enabled { get; set; }

		bool Unclip { get; }
		bool SelectedResultUnclip { get; }

		bool IsMember(Type resultType);
		bool IsMember(IMeasurementResult result);
		bool IsMember(IMeasurementResultText text);

		IMeasurementResultText CreateText(IMeasurementResult result);
	}
}
