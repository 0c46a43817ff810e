/*
 * Runs queued commands one at a time from a background thread, taking high-priority commands
 * first, then normal, then low. Add enqueues a command and starts the worker if it is not running.
 * The worker empties the queues, pausing after each command, then polls until Quit clears the
 * watching flag. A command with an InvokingControl runs on that control's thread through
 * BeginInvoke, while others run on the worker. Exceptions from either kind are reported through
 * FailedCommand.
 */
using System.Collections.Generic;
using System.Threading;
using System;

namespace MiraTo
{
	public class SerialCommandQueue
	{
		/// <summary>
		/// All three queues are guarded by a lock on highQueue, so Add may run at the same time as
		/// the worker.
		/// </summary>
		Queue<ISerialCommand> highQueue = new Queue<ISerialCommand>();
		Queue<ISerialCommand> normalQueue = new Queue<ISerialCommand>();
		Queue<ISerialCommand> lowQueue = new Queue<ISerialCommand>();

		/// <summary>
		/// In milliseconds. The worker sleeps this long twice after each command, so the gap
		/// between commands is twice the value.
		/// </summary>
		int commandExecutionInterval;
		/// <summary>
		/// In milliseconds, default 50. Quit also waits at most ten of these for the worker to end.
		/// </summary>
		int watchingQueueInterval = 50;

		bool watching;
		Thread watchingThread;

		public SerialCommandQueue()
		{
		}

		public int CommandExecutionInterval
		{
			set{commandExecutionInterval = value;}
			get{return commandExecutionInterval;}
		}
		public int WatchingQueueInterval
		{
			set{watchingQueueInterval = value;}
			get{return watchingQueueInterval;}
		}

		public event EventHandler<ExceptionEventArgs> FailedCommand;

		public virtual void Add(ISerialCommand command)
		{
			lock(highQueue)
			switch(command.Priority){
				case SerialCommandPriority.High:
					highQueue.Enqueue(command);
					break;
				case SerialCommandPriority.Low:
					lowQueue.Enqueue(command);
					break;
				// Normal and any other priority value go to the normal queue.
				default:
					normalQueue.Enqueue(command);
					break;
			}

			// Called outside the lock on every Add.
			Start();
		}

		public void Start()
		{
			if(watchingThread != null) {
				// A live worker that is still watching is reused. A worker told to stop is joined
				// before the new one starts, so the two don't overlap.
				if(watching && watchingThread.IsAlive) {
					return;
				}
				watchingThread.Join();
			}
		
			watching = true;
			watchingThread = new Thread(new ThreadStart(ThreadMain));
			watchingThread.Start();
		}

		public void Quit()
		{
			if(watchingThread == null) {
				return;
			}
			watching = false;
			// Waits at most ten polling intervals; if the thread is still running after that, the
			// thread reference is kept so Start can wait for it to end.
			if(watchingThread.Join(watchingQueueInterval * 10)) {
				watchingThread = null;
			}
		}
		
		void ThreadMain()
		{
			// Any exception escaping the loop ends the thread without a report, for example one
			// thrown by a FailedCommand handler running on the worker.
			try{
				while(watching){
					ISerialCommand command = null;
					while((command = DequeueCommand()) != null){
						if(command.InvokingControl != null){
							ISerialCommand invokedCommand = command;
							// BeginInvoke returns at once, so the worker moves on without waiting.
							// The command runs later on the control's thread, and its exceptions
							// are caught there.
							command.InvokingControl.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate{
								try{
									invokedCommand.Execute();
								}
								catch(Exception ex) {
									OnFailedCommand(invokedCommand, ex);
								}
							}));
						}
						else{
							try{
								command.Execute();
							}
							catch(Exception ex) {
								OnFailedCommand(command, ex);
							}
						}

						// The flag is checked around each sleep so that Quit takes effect within
						// one interval.
						if (!watching) { break; }
                        Thread.Sleep(commandExecutionInterval);
                        if (!watching) { break; }
                        Thread.Sleep(commandExecutionInterval);
                        if (!watching) { break; }
					}

					if (!watching) { break; }
                    Thread.Sleep(watchingQueueInterval);
				}
			}
			catch(Exception) {
			}
		}

		ISerialCommand DequeueCommand()
		{
			// Takes from the highest-priority non-empty queue, so a steady stream of high commands
			// holds back the normal and low ones.
			lock(highQueue)
			if(highQueue.Count > 0) {
				return highQueue.Dequeue();
			}else
			if(normalQueue.Count > 0) {
				return normalQueue.Dequeue();
			}else
			if(lowQueue.Count > 0) {
				return lowQueue.Dequeue();
			}
			else {
				return null;
			}
		}

		void OnFailedCommand(ISerialCommand command, Exception ex)
		{
			// The failed command is passed as the sender.
			if(FailedCommand != null) {
				FailedCommand(command, new ExceptionEventArgs(ex));
			}
		}
	}
}
