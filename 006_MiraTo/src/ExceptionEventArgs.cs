/*
 * Wraps one exception so an event handler can receive it.
 */
using System;

namespace MiraTo
{
	public class ExceptionEventArgs : EventArgs
	{
		Exception exception;

		public ExceptionEventArgs(Exception ex)
		{
			exception = ex;
		}

		public Exception Exception
		{
			get{return exception;}
		}
	}
}
