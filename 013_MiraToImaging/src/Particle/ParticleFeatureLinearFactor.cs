/*
 * Exposes a read-only value and segment pair, kept in an internal struct used for transfer with
 * native code.
 */
using System;

namespace MiraTo.Imaging.Particle {
	/// <summary>
	/// VsiParticleFeatureLinearFactor
	/// </summary>
	public class ParticleFeatureLinearFactor {
		#region internal struct
		/// <summary>
		/// ネイティブライブラリ転送用
		/// </summary>
		internal struct VsiParticleFeatureLinearFactor {
			public Double Value;
			public VsSegment Segment;
		}
		#endregion

		internal VsiParticleFeatureLinearFactor value;

		public Double Value {
			get { return value.Value; }
		}

		public VsSegment Segment {
			get { return value.Segment; }
		}
	}
}
