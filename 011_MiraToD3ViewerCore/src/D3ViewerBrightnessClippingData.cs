/*
 * Holds a brightness clipping setting: a clip flag and two integer bounds, with Min and Max giving
 * the bounds in order. Each property setter and SetClipping raise Change after storing the new
 * value, even when the value is unchanged. Clone copies the three values into a fresh instance,
 * which has no subscribers.
 */
using System;
using System.Runtime.CompilerServices;

namespace MiraTo.D3Viewer.Core;

public class D3ViewerBrightnessClippingData : ICloneable, IDisposable
{
	private EventHandler m_change;

	private bool m_clip;

	private int m_value1;

	private int m_value2;

	public event EventHandler Change
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			m_change = (EventHandler)System.Delegate.Combine(m_change, (System.Delegate)(object)value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			m_change = (EventHandler)System.Delegate.Remove(m_change, (System.Delegate)(object)value);
		}
	}

	public bool Clip
	{
		get
		{
			return m_clip;
		}
		set
		{
			m_clip = value;
			m_change?.Invoke(this, EventArgs.Empty);
		}
	}

	public int Value1
	{
		get
		{
			return m_value1;
		}
		set
		{
			m_value1 = value;
			m_change?.Invoke(this, EventArgs.Empty);
		}
	}

	public int Value2
	{
		get
		{
			return m_value2;
		}
		set
		{
			m_value2 = value;
			m_change?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Value1 may exceed Value2, so both Min and Max reorder them: Value1 = 900 and Value2 = 100
	/// give Min 100 and Max 900.
	/// </summary>
	public int Min => Math.Min(m_value1, m_value2);

	public int Max => Math.Max(m_value1, m_value2);

	[SpecialName]
	protected void raise_Change(object value0, EventArgs value1)
	{
		m_change?.Invoke(value0, value1);
	}

	public D3ViewerBrightnessClippingData()
	{
		m_clip = false;
		m_value1 = 0;
		// Clipping starts off, with bounds spanning 0 to 65535.
		m_value2 = 65535;
	}

	private void ReleaseManaged()
	{
	}

	public virtual object Clone()
	{
		// The fields are written directly, so the new instance raises no Change.
		D3ViewerBrightnessClippingData d3ViewerBrightnessClippingData = new D3ViewerBrightnessClippingData();
		d3ViewerBrightnessClippingData.m_clip = m_clip;
		d3ViewerBrightnessClippingData.m_value1 = m_value1;
		d3ViewerBrightnessClippingData.m_value2 = m_value2;
		return d3ViewerBrightnessClippingData;
	}

	/// <summary>
	/// Stores both bounds and turns clipping on, raising Change once rather than three times as the
	/// separate setters would.
	/// </summary>
	public void SetClipping(int value1, int value2)
	{
		m_value1 = value1;
		m_value2 = value2;
		m_clip = true;
		m_change?.Invoke(this, EventArgs.Empty);
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			ReleaseManaged();
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}
}
