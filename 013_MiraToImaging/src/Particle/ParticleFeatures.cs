/*
 * Measures geometric features of one particle by calling a native library through one native
 * handle that is created on first use. Each measuring member first calls InitMeasure, which
 * obtains the handle on first use and keeps it in a field. It then passes the handle, plus the
 * particle's and the parameters' native structs by reference, to the matching export, and copies
 * the output into a fresh result wrapper. A false return from a native call becomes a VsiException
 * with Error_5003. The feature properties are shortcuts for the Get methods with parallelProc set
 * to true, and Dispose hands the handle back. The static GetMountOrValley works on images instead
 * of the particle and uses no handle.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.D2Figure;
using MiraTo.Win32;

namespace MiraTo.Imaging.Particle {
	/// <summary>
	/// Owns the native handle held in the handle field, and Dispose returns it through
	/// VsiReleaseParticleFeaturesHandle. No results are cached, so every feature read is a new
	/// native call with the current particle and parameter values.
	/// </summary>
	public class ParticleFeatures : IDisposable {
		/// <summary>
		/// Kept as a reference to the caller's object. The measuring calls pass its particle field
		/// by reference, so each call uses the particle's state at the moment of the call.
		/// </summary>
		private Particle particle;

		/// <summary>
		/// Assigned only by the constructor. Its parameter field is passed by reference to every
		/// measuring export, the 3D ones included.
		/// </summary>
		private ParticleFeaturesParameters parameters;
		/// <summary>
		/// Among the measuring methods here, only GetMaxHeight reads this, through its parameter
		/// field. It has to be assigned through the D3ParticleFeaturesParameters property before
		/// that method or the MaxHeight property is used.
		/// </summary>
		private D3ParticleFeaturesParameters d3Parameters;
		VsiCenterOfGravitySizes size;
		MiraTo.D2Figure.D2Rectangle roi;


		/// <summary>
		/// Creates the handle that every measuring export takes as its first argument. In this
		/// class it is called only from InitMeasure.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr VsiGetParticleFeaturesHandle();
		/// <summary>
		/// Frees a handle obtained from VsiGetParticleFeaturesHandle. Dispose calls it with
		/// whatever the handle field holds.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern void VsiReleaseParticleFeaturesHandle(IntPtr handle);
		/// <summary>
		/// Each measuring export takes the handle, the particle and the 2D parameters by reference,
		/// and writes its result into the out argument. It returns success as a bool, which default
		/// marshaling reads as a 4-byte Win32 BOOL. The exports in this first group take no
		/// parallelProc flag.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureStartPointOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue2.VsiParticleFeaturesValue2 pResult);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureOuterRectangleOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesOuterRectangle.VsiParticleFeaturesOuterRectangle pResult);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureOuterRectangleCenterOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue2.VsiParticleFeaturesValue2 pResult);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureFeretOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesFeret.VsiParticleFeaturesFeret pResult);
		/// <summary>
		/// From here most exports end with a parallelProc flag. The Get methods forward their own
		/// argument to it unchanged.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureAreaOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureArea1OfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureArea2OfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureDiameterOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesGravityValue.VsiParticleFeaturesGravityValue pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureVolumeOfGlobeOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
	   out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureCenterOfGravityOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue2.VsiParticleFeaturesValue2 pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasurePerimeterOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasurePerimeter2OfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		/// <summary>
		/// Scalar features like this one write a single double rather than a result struct. The
		/// method that wraps such an export returns the double directly.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureCirculFactorOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out double pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureCirculFactorOfParticleFeatures2(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out double pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureSizeOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureFluidDiameterOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureBumpyFactorOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out double pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureLinearFactorOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeatureLinearFactor.VsiParticleFeatureLinearFactor pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureMaxLengthOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesMaxLength.VsiParticleFeaturesMaxLength pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureBreadthOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesBreadth.VsiParticleFeaturesBreadth pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureMaxLengthPerBreadthOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesMaxLengthPerBreadth.VsiParticleFeaturesMaxLengthPerBreadth pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureDirectionOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesDirection.VsiParticleFeaturesDirection pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureNumOfHolesOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out double pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureHolesAreaOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureHolesAreaRatioOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out double pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureTotalAreaOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureTotalPerimeterOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out ParticleFeaturesValue.VsiParticleFeaturesValue pResult,
		bool parallelProc);
		/// <summary>
		/// The volume and surface-area exports take the 3D parameter struct by value, so the native
		/// side gets a copy. Volume keeps the parallelProc flag; the four surface-area variants do
		/// not have it.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureVolumeOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		D3ParticleFeaturesParameters.Vsi3DParticleFeaturesParameters p3DParameter,
		out double pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureSurfaceAreaOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		D3ParticleFeaturesParameters.Vsi3DParticleFeaturesParameters p3DParameter,
		out double pResult);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureSurfaceArea2OfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		 D3ParticleFeaturesParameters.Vsi3DParticleFeaturesParameters p3DParameter,
		out double pResult);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureSurfaceAreaOutOfSideOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		D3ParticleFeaturesParameters.Vsi3DParticleFeaturesParameters p3DParameter,
		out double pResult);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureSurfaceArea2OutOfSideOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		D3ParticleFeaturesParameters.Vsi3DParticleFeaturesParameters p3DParameter,
		out double pResult);
		/// <summary>
		/// This export takes the 3D parameters by reference, unlike the by-value 3D exports above.
		/// That is why GetMaxHeight passes the parameter field of d3Parameters with ref.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureMaxHeightOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		ref D3ParticleFeaturesParameters.Vsi3DParticleFeaturesParameters p3DParameter,
		out ParticleFeaturesHeight.VsiParticleFeaturesHeight pResult,
		bool parallelProc);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static extern bool VsiMeasureCirculalityOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		out double pResult,
		bool parallelProc);
		/// <summary>
		/// Takes a rectangle by reference in addition to the particle and parameters. It writes a
		/// double and has no parallelProc flag.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		unsafe static extern bool VsiMeasureAreaRatioOfParticleFeatures(IntPtr handle,
		ref Particle.VsiParticle pParticle,
		ref ParticleFeaturesParameters.VsiParticleFeaturesParameters pParameter,
		ref VsRect pRect,
		out double pResult);

		/// <summary>
		/// Works without a handle, on raw image data pointers and an ROI pointer, and returns its
		/// result struct by value. GetMountOrValley passes a null pointer here when it has no ROI.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		static unsafe extern VsiParticleFeaturesMountOrValley VsiGetParticleFeaturesMountOrValley(IntPtr pMaskImageData,
		IntPtr pHeightImageData,
		[In] VsRect* pRoi,
		int label);

		/// <summary>
		/// Zero means no native handle is held. InitMeasure fills this on the first measurement,
		/// and Dispose sets it back to Zero.
		/// </summary>
		private IntPtr handle = IntPtr.Zero;

		/// <summary>
		/// Only stores the two references, without checking them, and creates no native resource.
		/// The handle is obtained later, by the first measurement.
		/// </summary>
		public ParticleFeatures(Particle particle, ParticleFeaturesParameters parameters) {
			this.particle = particle;
			this.parameters = parameters;
		}

		/// <summary>
		/// Releases whatever handle is held, which is still IntPtr.Zero if nothing was measured.
		/// The field is then reset, so a later measurement creates a new handle.
		/// </summary>
		public void Dispose() {
			VsiReleaseParticleFeaturesHandle(handle);
			handle = IntPtr.Zero;
		}

		public VsiCenterOfGravitySizes CenterOfGravitySize {
			get { return size; }
			set { size = value; }
		}


		/// <summary>
		/// Get／Set D3ParticleFeaturesParameters.
		/// </summary>
		/// <value>D3ParticleFeaturesParameters</value>
		public D3ParticleFeaturesParameters D3ParticleFeaturesParameters {
			get { return d3Parameters; }
			set { d3Parameters = value; }
		}

		/// <summary>
		/// Get／Set Roi.
		/// </summary>
		/// <value>D2Rectangle</value>
		public MiraTo.D2Figure.D2Rectangle Roi {
			get { return roi; }
			set { roi = value; }
		}

		/// <summary>
		/// Every read makes a new native call. The underlying export has no parallelProc flag, so
		/// there is no Get method with that option for the start point.
		/// </summary>
		public ParticleFeaturesValue2 StartPoint {
			get {
				InitMeasure();

				// A new wrapper is made on each call, so results from earlier reads are never
				// overwritten. The native call fills its internal value field through the out
				// argument.
				ParticleFeaturesValue2 value = new ParticleFeaturesValue2();
				if (!VsiMeasureStartPointOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value)) {
					// Error_5003 is the one error raised for any failed feature measurement in
					// this class. The handle stays open and later calls reuse it.
					throw new VsiException(VsiException.Errors.Error_5003);
				}

				return value;
			}
		}
		/// <summary>
		/// Follows the same steps as StartPoint: get the handle if none is held, measure into a new
		/// wrapper, and throw Error_5003 on a false return.
		/// </summary>
		public ParticleFeaturesOuterRectangle OuterRectangle {
			get {
				InitMeasure();

				ParticleFeaturesOuterRectangle value = new ParticleFeaturesOuterRectangle();
				if (!VsiMeasureOuterRectangleOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value)) {
					throw new VsiException(VsiException.Errors.Error_5003);
				}

				return value;
			}
		}
		/// <summary>
		/// One native call fills the horizontal and vertical values and the ratio together. The
		/// wrapper's public members expose Horizontal and Vertical.
		/// </summary>
		public ParticleFeaturesFeret Feret {
			get {
				InitMeasure();

				ParticleFeaturesFeret value = new ParticleFeaturesFeret();
				if (!VsiMeasureFeretOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value)) {
					throw new VsiException(VsiException.Errors.Error_5003);
				}

				return value;
			}
		}



		/// <summary>
		/// Shortcut for GetArea(true), like the properties below it, so it always passes
		/// parallelProc true. For example, reading Area twice makes two native calls on the same
		/// handle.
		/// </summary>
		public ParticleFeaturesValue Area {
			get { return GetArea(true); }
		}
		public ParticleFeaturesValue Area1 {
			get { return GetArea1(true); }
		}
		public ParticleFeaturesValue Area2 {
			get { return GetArea2(true); }
		}

		/// <summary>
		/// Returns ParticleFeaturesGravityValue rather than ParticleFeaturesValue because the
		/// diameter export writes a VsiParticleFeaturesGravityValue.
		/// </summary>
		public ParticleFeaturesGravityValue Diameter {
			get { return GetDiameter(true); }
		}



		public ParticleFeaturesValue2 CenterOfGravity {
			get { return GetCenterOfGravity(true); }
		}

		public ParticleFeaturesValue Perimeter {
			get { return GetPerimeter(true); }
		}

		/// <summary>
		/// Returns the bare double written by the native call, not a wrapper object.
		/// </summary>
		public double CirculFactor {
			get { return GetCirculFactor(true); }
		}

		public ParticleFeaturesValue Size {
			get { return GetSize(true); }
		}

		public ParticleFeaturesMaxLength MaxLength {
			get { return GetMaxLength(true); }
		}

		public ParticleFeaturesBreadth Breadth {
			get { return GetBreadth(true); }
		}

		public ParticleFeaturesMaxLengthPerBreadth MaxLengthPerBreadth {
			get { return GetMaxLengthPerBreadth(true); }
		}

		public ParticleFeaturesDirection Direction {
			get { return GetDirection(true); }
		}

		public double Circulality {
			get { return GetCirculality(true); }
		}

		/// <summary>
		/// Calls GetMaxHeight(true), so the 3D parameters must already be set before this is read.
		/// </summary>
		public ParticleFeaturesHeight MaxHeight {
			get { return GetMaxHeight(true); }
		}

		/// <summary>
		/// Trace on a new instance: handle is Zero, so InitMeasure obtains one, then the export
		/// fills value.value. A false return throws Error_5003 and no value is returned. A later
		/// GetPerimeter call reuses the same handle.
		/// </summary>
		public ParticleFeaturesValue GetArea(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesValue value = new ParticleFeaturesValue();
			// The properties always pass true here, so a caller who wants parallelProc false has
			// to call this method directly.
			if (!VsiMeasureAreaOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		public ParticleFeaturesValue GetArea1(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesValue value = new ParticleFeaturesValue();
			if (!VsiMeasureArea1OfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		public ParticleFeaturesValue GetArea2(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesValue value = new ParticleFeaturesValue();
			if (!VsiMeasureArea2OfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		public ParticleFeaturesGravityValue GetDiameter(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesGravityValue value = new ParticleFeaturesGravityValue();
			if (!VsiMeasureDiameterOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		/// <summary>
		/// The center of gravity comes back in a ParticleFeaturesValue2, the same wrapper type
		/// StartPoint returns, but it is filled by a different export.
		/// </summary>
		public ParticleFeaturesValue2 GetCenterOfGravity(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesValue2 value = new ParticleFeaturesValue2();
			if (!VsiMeasureCenterOfGravityOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		public double GetCirculFactor(bool parallelProc) {
			InitMeasure();

			// The 0 is only a starting value: the out parameter overwrites it on success, and on
			// failure the exception stops it from being returned.
			double value = 0;
			if (!VsiMeasureCirculFactorOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}


		/// <summary>
		/// Maximum length, breadth and their ratio are three separate native calls. Reading all
		/// three means three calls; the ratio is not worked out here from the first two.
		/// </summary>
		public ParticleFeaturesMaxLength GetMaxLength(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesMaxLength value = new ParticleFeaturesMaxLength();
			if (!VsiMeasureMaxLengthOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		public ParticleFeaturesBreadth GetBreadth(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesBreadth value = new ParticleFeaturesBreadth();
			if (!VsiMeasureBreadthOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		public ParticleFeaturesMaxLengthPerBreadth GetMaxLengthPerBreadth(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesMaxLengthPerBreadth value = new ParticleFeaturesMaxLengthPerBreadth();
			if (!VsiMeasureMaxLengthPerBreadthOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		/// <summary>
		/// The native direction struct also holds a center of gravity and two bounds points, but
		/// the wrapper's public members expose only Value.
		/// </summary>
		public ParticleFeaturesDirection GetDirection(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesDirection value = new ParticleFeaturesDirection();
			if (!VsiMeasureDirectionOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		/// <summary>
		/// Calls a different export from GetCirculFactor, but follows the same pattern of a double
		/// with a 0 starting value.
		/// </summary>
		public double GetCirculality(bool parallelProc) {
			InitMeasure();

			double value = 0;
			if (!VsiMeasureCirculalityOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		/// <summary>
		/// Passes the 3D parameters by reference alongside the 2D ones, so d3Parameters must be
		/// assigned first. Both parameter structs belong to objects the caller still holds.
		/// </summary>
		public ParticleFeaturesHeight GetMaxHeight(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesHeight value = new ParticleFeaturesHeight();
			if (!VsiMeasureMaxHeightOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, ref d3Parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		public ParticleFeaturesValue GetSize(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesValue value = new ParticleFeaturesValue();
			if (!VsiMeasureSizeOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		/// <summary>
		/// The only measurement without a matching property, so callers always choose parallelProc
		/// themselves.
		/// </summary>
		public ParticleFeatureLinearFactor GetLinearFactor(bool parallelProc) {
			InitMeasure();

			ParticleFeatureLinearFactor value = new ParticleFeatureLinearFactor();
			if (!VsiMeasureLinearFactorOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}

		/// <summary>
		/// Uses the first perimeter export. Each call measures again, with the particle's state at
		/// that moment.
		/// </summary>
		public ParticleFeaturesValue GetPerimeter(bool parallelProc) {
			InitMeasure();

			ParticleFeaturesValue value = new ParticleFeaturesValue();
			if (!VsiMeasurePerimeterOfParticleFeatures(handle, ref particle.particle, ref parameters.parameter, out value.value, parallelProc)) {
				throw new VsiException(VsiException.Errors.Error_5003);
			}

			return value;
		}


		/// <summary>
		/// Static helper that needs no particle and no handle. It converts both images to native
		/// image data and turns the optional ROI into a rectangle. It then returns the native
		/// mount-or-valley result for the given label.
		/// </summary>
		public static unsafe VsiParticleFeaturesMountOrValley GetMountOrValley(IVsiImage maskImage, IVsiImage heightImage, IRoi pRoi, int label) {
			VsiImageData maskImageData = null;
			// GetVsiImageData reports failure by leaving the out value null, and this method turns
			// that into Error_4. The mask image is checked before the height image is converted.
			ImageDataUtil.GetVsiImageData(maskImage, out maskImageData);
			if (maskImageData == null) {
				throw new VsiException(VsiException.Errors.Error_4);
			}


			VsiImageData heightImageData = null;
			ImageDataUtil.GetVsiImageData(heightImage, out heightImageData);
			if (heightImageData == null) {
				throw new VsiException(VsiException.Errors.Error_4);
			}

			// Stays null when pRoi is null, and that null pointer is what the native call receives
			// as the ROI.
			VsRect* rect = null;
			if (pRoi != null) {
				// The ROI's outer rectangle is computed from the mask image's width and height,
				// not the height image's. The struct is a local, so taking its address needs no
				// fixed statement.
				VsRect value = pRoi.GetOuterRectangle(maskImage.Width, maskImage.Height).VsRect;
				rect = &value;
			}

			// Both images are passed as raw data pointers taken from the converted image data.
			return VsiGetParticleFeaturesMountOrValley(maskImageData.ImageDataPointer, heightImageData.ImageDataPointer, rect, label);
		}

		/// <summary>
		/// Asks for a handle only while none is held, so measurements share one handle until
		/// Dispose resets the field. If VsiGetParticleFeaturesHandle returns Zero, the next
		/// measurement asks again.
		/// </summary>
		private void InitMeasure() {
			if (handle == IntPtr.Zero) {
				handle = VsiGetParticleFeaturesHandle();
			}
		}
	}
}
