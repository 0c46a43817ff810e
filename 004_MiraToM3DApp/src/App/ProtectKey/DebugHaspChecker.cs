/*
 * Emulates the protect key check from command-line switches. "/hasp:" gives a comma-separated list
 * of hexadecimal app type numbers, and "/hasp_op:" gives decimal option numbers. The constructor
 * parses them once, and CheckHasp and CheckOption only look numbers up in the stored arrays.
 * Without "/hasp:" every app type passes, and without "/hasp_op:" no option passes.
 */
using System;
using System.Collections.Generic;

namespace MiraTo.M3DApp.App.ProtectKey {
	public class DebugHaspChecker : IM3DHaspChecker, IDisposable {
		private int[] haspNumbers;
		private int[] haspOptions;

		public DebugHaspChecker() {
			string[] args = Environment.GetCommandLineArgs();
			foreach ( string arg in args ) {
				if ( arg.StartsWith( "/hasp:" ) ) {
					// Entries that are not hexadecimal are dropped without error, e.g.
					// "/hasp:1A,zz" stores only 26. An empty "/hasp:" stores an empty array, so
					// every app type then fails instead of passing.
					string[] codes = arg.Substring( "/hasp:".Length ).Split( ',' );
					List<int> ns = new List<int>();
					foreach ( string code in codes ) {
						try {
							int n = Convert.ToInt32( code, 16 );
							ns.Add( n );
						}
						catch { }
					}
					haspNumbers = ns.ToArray();
				}
				else if ( arg.StartsWith( "/hasp_op:" ) ) {
					string[] codes = arg.Substring( "/hasp_op:".Length ).Split( ',' );
					List<int> ns = new List<int>();
					foreach ( string code in codes ) {
						int n;
						// Entries are trimmed and read as decimal, e.g. "/hasp_op: 3, x,5" stores
						// 3 and 5.
						if ( int.TryParse( code.Trim(), out n ) ) {
							ns.Add( n );
						}
					}
					haspOptions = ns.ToArray();
				}
				// Scanning stops once both switches are seen. Until then, a repeated switch
				// replaces the earlier list.
				if ( haspNumbers != null && haspOptions != null ) {
					break;
				}
			}
		}

		#region IDisposable メンバ

		public void Dispose() {
		}

		#endregion
		#region IM3DHaspChecker メンバ

		public bool CheckHasp( int number ) {
			// A missing "/hasp:" switch lets every app type through.
			if ( haspNumbers == null ) {
				return true;
			}
			return Array.IndexOf( haspNumbers, number ) >= 0;
		}

		public bool CheckOption( int number ) {
			if ( haspOptions == null ) {
				return false;
			}
			return Array.IndexOf( haspOptions, number ) >= 0;
		}

		#endregion
	}
}
