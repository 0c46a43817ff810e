/*
 * Represents one extracted particle as a copy of the native particle struct, built either from a
 * pointer handed over during extraction or from a struct value. It also measures distances between
 * particles through a native call.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.Particle {
	/// <summary>
	/// 粒子を表すクラス
	/// </summary>
	public class Particle : ICloneable {
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool VsiGetDistanceBetweenParticles(ref VsiParticle pParticle1,
																ref VsiParticle pParticle2,
		                                                        ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
																ref Double pDistance,
																ref VsPoint pPoint1,
																ref VsPoint pPoint2);
		
		internal VsiParticle particle;

		internal unsafe Particle(IntPtr value) {
			// fixed pins the field, which lives inside a movable heap object, while CopyMemory
			// writes sizeof(VsiParticle) bytes from the native pointer into it.
			fixed (VsiParticle* p = &particle) {
				Win32.Kernel32.CopyMemory((System.IntPtr)p, value, (UInt32)sizeof(VsiParticle));
			}
		}

		public Particle(VsiParticle p) {
			particle = p;
		}
		
		public Object Clone() {
			// VsiParticle is a struct, so the clone gets its own copy and later Label changes on
			// one do not affect the other.
			return new Particle(particle);
		}
		
		/// <summary>
		/// 粒子の大きさ
		/// </summary>
		public VsBounds Bounds {
			get { return particle.Bounds; }
		}

		/// <summary>
		/// 粒子検出地点。
		/// </summary>
		/// <remarks>
		/// このメソッドが返す座標は、画像座標系に従って返されるため、座標の Y 値は、上位ビットから下位ビットに向かって値が増加します。
		/// </remarks>
		public VsPoint StartPoint {
			get { return particle.StartPoint; }
		}

		
		/// <summary>
		/// ラベル
		/// </summary>
		public int Label {
			get { return particle.Label; }
			// Changes only this managed copy; the native particle it came from is untouched.
			set { particle.Label = value; }
		}

		/// <summary>
		/// 連結方式
		/// </summary>
		public VsiConnection Connection{
			get { return particle.Connection; }
		}

		public Double GetDistance(Particle p, ParticleFeaturesParameters parameter, D2Figure.D2Point point1, D2Figure.D2Point point2) {
			var distance = 0.0;
			var p1 = new VsPoint();
			var p2 = new VsPoint();

			// On success the native call fills the distance and two points, which are written into
			// the caller's point1 and point2 objects. On failure InvalidParticle is thrown and
			// those objects are left unchanged.
			if (VsiGetDistanceBetweenParticles(ref this.particle, 
												ref p.particle,
												ref parameter.parameter, 
												ref distance,
												ref p1, 
												ref p2)) {
				point1.VsPoint = p1;
				point2.VsPoint = p2;

				return distance;
			}
			else {
				throw new VsiException(VsiException.Errors.InvalidParticle);
			}
		}

		/// <summary>
		/// 粒子の一単位分の情報
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct VsiParticle {
			public VsBounds Bounds;
			public VsPoint StartPoint;
			public Int32 Label;
			public VsiConnection Connection;
		};
	}
}
