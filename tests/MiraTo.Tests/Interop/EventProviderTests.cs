/*
 * Builds the event provider that the ComEventInterface attribute names on an _Event interface,
 * passing it a fake connection point container. In these tests, each added handler shows up as one
 * advised sink, and each removed handler as one unadvised cookie. The tests then call the event
 * methods on every remaining sink directly. They check which interface GUID was asked for, which
 * cookies remain, and which handlers ran and in what order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using MIPPARAMLib;
using TorsaTro;
using Xunit;

namespace MiraTo.Tests
{
	/// <summary>
	/// The event providers of 002 and 003, reached as the runtime reaches them on a COM object:
	/// through the ComEventInterface of the _Event interface, over a connection point container.
	/// </summary>
	public class EventProviderTests
	{
		/// <summary>A connection point container with one connection point, holding the advised sinks.</summary>
		private sealed class ConnectionPoint : IConnectionPointContainer, IConnectionPoint
		{
			/// <summary>
			/// Records the interface GUID passed to FindConnectionPoint, so the tests can check
			/// that the provider asked for the events interface.
			/// </summary>
			public Guid Asked;
			public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
			/// <summary>
			/// Starts at 0 and is raised before each use, so advises get cookies 1, 2, 3 and so on.
			/// </summary>
			private int cookie;

			public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Asked = riid; ppCP = this; }
			public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();
			public void GetConnectionInterface(out Guid pIID) => pIID = Asked;
			public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = this;
			public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = ++cookie; Sinks.Add(pdwCookie, pUnkSink); }
			/// <summary>
			/// Removing a cookie that was never advised, or was already removed, fails the test.
			/// </summary>
			public void Unadvise(int dwCookie) => Assert.True(Sinks.Remove(dwCookie));
			public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();
		}

		private static T Provider<T>(ConnectionPoint point)
		{
			Type provider = typeof(T).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
			// The provider type's constructor takes the connection point container, which
			// Activator passes in as its one argument.
			return (T)Activator.CreateInstance(provider, point);
		}

		[Fact]
		public void MipParameterEventsRemoveOnlyTheHandlerOfThatEvent()
		{
			ConnectionPoint point = new ConnectionPoint();
			IMipParameterEvents_Event events = Provider<IMipParameterEvents_Event>(point);
			List<string> seen = new List<string>();
			IMipParameterEvents_OnValueChangedEventHandler first = () => seen.Add("value 1");
			events.OnInfoChanged += () => seen.Add("info");
			events.OnValueChanged += first;
			events.OnValueChanged += () => seen.Add("value 2");
			events.OnValueChanged -= first;

			foreach (IMipParameterEvents sink in point.Sinks.Values)
			{
				sink.OnValueChanged();
				sink.OnInfoChanged();
			}
			Assert.Equal(typeof(IMipParameterEvents).GUID, point.Asked);
			// OnInfoChanged got cookie 1, first got 2 and "value 2" got 3. Removing first
			// unadvises cookie 2 and leaves 1 and 3.
			Assert.Equal(new[] { 1, 3 }, point.Sinks.Keys);
			// Sinks are called in key order, 1 then 3: sink 1 adds "info" and sink 3 adds "value
			// 2".
			Assert.Equal(new[] { "info", "value 2" }, seen);
		}

		[Fact]
		public void DevicesEventsPassTheIndexAndRemoveTheFirstMatchingHandler()
		{
			ConnectionPoint point = new ConnectionPoint();
			_IDevicesEvents_Event events = Provider<_IDevicesEvents_Event>(point);
			List<string> seen = new List<string>();
			_IDevicesEvents_OnStatusChangedEventHandler handler = (index, status) => seen.Add(index + " " + status);
			events.OnStatusChanged += handler;
			// The same delegate added twice is advised twice, as cookies 1 and 2.
			events.OnStatusChanged += handler;
			events.OnStatusChanged -= handler;

			foreach (_IDevicesEvents sink in point.Sinks.Values)
				sink.OnStatusChanged(4, "open");
			Assert.Equal(typeof(_IDevicesEvents).GUID, point.Asked);
			// Removing the handler unadvised cookie 1, the first match, so only cookie 2 is left.
			Assert.Equal(new[] { 2 }, point.Sinks.Keys);
			// The one remaining sink passes its index and status through to the handler unchanged.
			Assert.Equal(new[] { "4 open" }, seen);
		}
	}
}
