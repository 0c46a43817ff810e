using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.Particle {
	/// <summary>
	/// Information about the direction.
	/// </summary>
	public class ParticleFeaturesDirection {
		/// <summary>
		/// Pack = 1 with sequential layout has to match the native struct byte for byte, since the
		/// native call writes it through an out parameter.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiParticleFeaturesDirection {
			/// <summary>
			/// Value.
			/// </summary>
			public double Value;

			/// <summary>
			/// Center of gravity.
			/// </summary>
			public VsPointD CenterOfGravity;

			/// <summary>
			/// Boundaries.
			/// </summary>
			public VsPointD Bounds1;

			/// <summary>
			/// Boundaries.
			/// </summary>
			public VsPointD Bounds2;
		}

		/// <summary>
		/// Only Value is exposed; the centre of gravity and bounds are filled by the native call
		/// but not reachable from outside the assembly.
		/// </summary>
		internal VsiParticleFeaturesDirection value;

		/// <summary>
		/// Constructor.
		/// </summary>
		unsafe public ParticleFeaturesDirection() {
			// Zeroed so that a result the native call never writes reads as 0 rather than leftover
			// memory.
			fixed (VsiParticleFeaturesDirection* pValue = &value) {
				Kernel32.ZeroMemory(pValue, (uint)sizeof(VsiParticleFeaturesDirection));
			}
		}

		/// <summary>
		/// Get the value.
		/// </summary>
		/// <value>Value</value>
		public double Value {
			get { return value.Value; }
		}
	}
}
