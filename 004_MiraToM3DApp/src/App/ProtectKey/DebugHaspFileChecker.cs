/*
 * Emulates the protect key check from a "$Hasp" file in the application's startup folder, read
 * once in the constructor. It uses the same "/hasp:" (hexadecimal) and "/hasp_op:" (decimal) line
 * formats as the command-line checker. Unlike that checker, a missing file or a missing "/hasp:"
 * line makes every app type fail.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Windows.Forms;

namespace MiraTo.M3DApp.App.ProtectKey {
	public class DebugHaspFileChecker : IM3DHaspChecker, IDisposable {
		private int[] haspNumbers;
		private int[] haspOptions;

		public DebugHaspFileChecker() {

			string path = Path.Combine( Application.StartupPath, "$Hasp" );
			// Without the file, both arrays stay null, so every CheckHasp and CheckOption call
			// returns false.
			if ( File.Exists( path ) ) {
				using ( StreamReader sr = new StreamReader( path ) ) {
					while ( true ) {
						string line = sr.ReadLine();
						if ( line == null ) {
							break;
						}
						// A prefix only counts at the very start of a line, so a line with leading
						// spaces is ignored.
						if ( line.StartsWith( "/hasp:" ) ) {
							string[] codes = line.Substring( "/hasp:".Length ).Split( ',' );
							List<int> ns = new List<int>();
							foreach ( string code in codes ) {
								try {
									// Bad hexadecimal entries are skipped, e.g. "/hasp:10,q"
									// stores 16.
									int n = Convert.ToInt32( code, 16 );
									ns.Add( n );
								}
								catch { }
							}
							haspNumbers = ns.ToArray();
						}
						else if ( line.StartsWith( "/hasp_op:" ) ) {
							string[] codes = line.Substring( "/hasp_op:".Length ).Split( ',' );
							List<int> ns = new List<int>();
							foreach ( string code in codes ) {
								int n;
								if ( int.TryParse( code.Trim(), out n ) ) {
									ns.Add( n );
								}
							}
							haspOptions = ns.ToArray();
						}
						// Reading stops once both kinds of line are found, so later lines are
						// never read.
						if ( haspNumbers != null && haspOptions != null ) {
							break;
						}
					}
				}
			}
		}

		#region IDisposable メンバ

		public void Dispose() {
		}

		#endregion
		#region IM3DHaspChecker メンバ

		public bool CheckHasp( int number ) {
			// Here no "/hasp:" line means no app type is allowed.
			if ( haspNumbers == null ) {
				return false;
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
