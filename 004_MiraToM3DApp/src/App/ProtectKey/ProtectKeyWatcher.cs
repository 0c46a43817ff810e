/*
 * Watches for the protect key in two stages, driven by Application.Idle and a Stopwatch, with both
 * times in milliseconds. Once availableTime has elapsed, the key is checked. If the key is
 * present, the timer restarts. If it is missing, NoProtectKeyWarning fires and a grace period of
 * availableExtensionTime begins. A key still missing at the end of the grace period stops the
 * timer and raises NoProtectKeyError. From then on, the error is raised again on every idle event
 * while watching.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace MiraTo.M3DApp.App.ProtectKey {
	public class ProtectKeyWatcher : IDisposable {

		public event EventHandler NoProtectKeyWarning;
		public event EventHandler NoProtectKeyError;

		private readonly IProtectKeyChecker checker;
		/// <summary>
		/// Both durations are compared with ElapsedMilliseconds, so they are in milliseconds.
		/// </summary>
		private int availableTime;
		private int availableExtensionTime;
		private bool isWatching;
		private Stopwatch stopwatch;
		/// <summary>
		/// True during the grace period that follows a warning.
		/// </summary>
		private bool isWarning;

		public ProtectKeyWatcher( IProtectKeyChecker checker ) {
			this.checker = checker;
			this.stopwatch = new Stopwatch();
		}

		public void Dispose() {
			this.EndWatch();
		}

		/// <summary>
		/// availableTime 経過時点で鍵がなければ警告。
		/// その後availableExtensionTime 経過時点でも鍵がない場合はエラー
		/// </summary>
		/// <param name="availableTime"></param>
		/// <param name="availableExtensionTime"></param>
		public void BeginWatch( int availableTime, int availableExtensionTime ) {
			this.availableTime = availableTime;
			this.availableExtensionTime = availableExtensionTime;

			// Checks run only when the UI message loop goes idle, so a busy UI delays them.
			Application.Idle += this.Application_Idle;

			this.stopwatch.Reset();
			this.stopwatch.Start();

			this.isWatching = true;
		}

		public void EndWatch() {
			// Unsubscribing from Idle and resetting the stopwatch ends all checks until BeginWatch
			// is called again.
			this.isWatching = false;
			Application.Idle -= this.Application_Idle;
			this.stopwatch.Reset();
		}


		public void SuspendWatch() {
			// The stopwatch keeps running while suspended, so a check can fall due on the first
			// idle event after ResumeWatch.
			this.isWatching = false;
		}
		public void ResumeWatch() {
			this.isWatching = true;
		}

		private void Application_Idle( object sender, EventArgs e ) {
			if ( !this.isWatching ) {
				return;
			}
			// The stopwatch is only stopped here after the final failed check, which makes the
			// error repeat on every later idle event.
			if ( !this.stopwatch.IsRunning ) {
				if ( this.NoProtectKeyError != null ) {
					this.NoProtectKeyError( this, EventArgs.Empty );
				}
			}
			else {

				if ( !this.isWarning ) {

					// Example with BeginWatch(60000, 30000): the first check runs at 60 s. If the
					// key is missing, a warning fires and the error check runs 30 s later.
					if ( this.stopwatch.ElapsedMilliseconds >= this.availableTime ) {
						// Resetting first makes the next interval start after this check, so later
						// checks run one availableTime apart.
						this.stopwatch.Reset();
						if ( !this.checker.CheckProtectKey() ) {
							this.isWarning = true;
							if ( this.NoProtectKeyWarning != null ) {
								this.NoProtectKeyWarning( this, EventArgs.Empty );
							}
						}
						this.stopwatch.Start();
					}

				}
				else {
					if ( this.stopwatch.ElapsedMilliseconds >= this.availableExtensionTime ) {
						if ( !this.checker.CheckProtectKey() ) {
							this.stopwatch.Stop();
							if ( this.NoProtectKeyError != null ) {
								this.NoProtectKeyError( this, EventArgs.Empty );
							}
						}
						else {
							// The key came back during the grace period, so the watcher returns to
							// normal checks with a fresh interval.
							this.isWarning = false;
							this.stopwatch.Reset();
							this.stopwatch.Start();
						}
					}
				}
			}
		}
	}
}
