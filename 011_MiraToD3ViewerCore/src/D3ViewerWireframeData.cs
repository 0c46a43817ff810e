/*
 * Holds two boolean visibility flags, both true on construction. Each setter raises Change after
 * storing its value, even when the value is unchanged. Clone copies both flags into a fresh
 * instance that has no subscribers.
 */
using System;
using System.Runtime.CompilerServices;

namespace MiraTo.D3Viewer.Core;

public class D3ViewerWireframeData : ICloneable, IDisposable
{
	private EventHandler m_change;

	private bool m_xVisible;

	private bool m_yVisible;

	public event EventHandler Change
	{
		// Synchronized accessors lock on the instance, so concurrent add and remove calls cannot
		// lose a handler while the delegate is rebuilt.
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

	public bool XVisible
	{
		get
		{
			return m_xVisible;
		}
		set
		{
			m_xVisible = value;
			m_change?.Invoke(this, EventArgs.Empty);
		}
	}

	public bool YVisible
	{
		get
		{
			return m_yVisible;
		}
		set
		{
			m_yVisible = value;
			m_change?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Lets a subclass raise Change with any sender and arguments.
	/// </summary>
	[SpecialName]
	protected void raise_Change(object value0, EventArgs value1)
	{
		m_change?.Invoke(value0, value1);
	}

	public D3ViewerWireframeData()
	{
		m_xVisible = true;
		m_yVisible = true;
	}

	private void ReleaseManaged()
	{
	}

	public virtual object Clone()
	{
		// Direct field writes keep the copy from raising Change.
		D3ViewerWireframeData d3ViewerWireframeData = new D3ViewerWireframeData();
		d3ViewerWireframeData.m_xVisible = m_xVisible;
		d3ViewerWireframeData.m_yVisible = m_yVisible;
		return d3ViewerWireframeData;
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
