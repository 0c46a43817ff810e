using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MiraTo.Tests
{
	public class SerialCommandQueueTests
	{
		class Command : ISerialCommand
		{
			public SerialCommandPriority Priority { get; set; }
			public Control InvokingControl { get; set; }
			public Action Action;
			public void Execute() { Action(); }
		}

		[Fact]
		public void RunsHighThenNormalThenLowAndReportsFailures()
		{
			var order = new List<string>();
			var gate = new ManualResetEvent(false);
			var done = new ManualResetEvent(false);
			object failedSender = null;
			var queue = new SerialCommandQueue();
			// A short watching interval keeps the waits in this test short.
			queue.WatchingQueueInterval = 10;
			queue.FailedCommand += (s, e) => { failedSender = s; };

			// This first command holds the worker on the gate, so the four added after it wait in
			// the queue and are taken by priority.
			queue.Add(new Command { Priority = SerialCommandPriority.Normal, Action = () => gate.WaitOne() });
			queue.Add(new Command { Priority = SerialCommandPriority.Low, Action = () => { order.Add("low"); done.Set(); } });
			var failing = new Command { Priority = SerialCommandPriority.Normal, Action = () => { throw new InvalidOperationException(); } };
			// The throwing command is reported through FailedCommand with itself as sender, and
			// the queue carries on.
			queue.Add(failing);
			queue.Add(new Command { Priority = SerialCommandPriority.Normal, Action = () => order.Add("normal") });
			queue.Add(new Command { Priority = SerialCommandPriority.High, Action = () => order.Add("high") });
			// Released only after all commands are queued.
			gate.Set();

			// Low runs last, so its signal means the queue has drained.
			Assert.True(done.WaitOne(5000));
			queue.Quit();
			// High runs first although added last; the gate and failing commands add no entry.
			Assert.Equal(new[] { "high", "normal", "low" }, order);
			Assert.Same(failing, failedSender);
		}

		[Fact]
		public void ACommandForAClosedWindowDoesNotStopTheCommandsAddedAfterIt()
		{
			var done = new ManualResetEvent(false);
			var queue = new SerialCommandQueue();
			queue.WatchingQueueInterval = 10;
			// A disposed control as the invoking window.
			var closedWindow = new Control();
			closedWindow.Dispose();

			queue.Add(new Command { Priority = SerialCommandPriority.Normal, InvokingControl = closedWindow, Action = () => { } });
			// Gives the worker time to take the command for the disposed control before the next
			// one is added.
			Thread.Sleep(300);
			queue.Add(new Command { Priority = SerialCommandPriority.Normal, Action = () => done.Set() });

			Assert.True(done.WaitOne(5000));
			queue.Quit();
		}
	}
}
