/*
 * Loads a native library once and builds delegates that call its exports by address. MethodGen
 * reads the delegate type's Invoke signature and emits an instance method that pushes the
 * arguments and makes a stdcall indirect call. It then binds a delegate to a new object of that
 * emitted type. Dispose frees the library, so delegates made from it must not be called
 * afterwards.
 */
using System;
using System.Reflection.Emit;
using System.Reflection;
using System.Threading;
using System.Runtime.InteropServices;

namespace MiraTo
{
	/// <summary>
	/// 動的にメソッドを定義して、
	/// 遅延的な P/Invoke メソッド定義をライブラリの先頭で行う
	/// </summary>
	public class PInvokeMethodGen : IDisposable 
	{
		bool blnDisposed = false;
		IntPtr ipLib = IntPtr.Zero;

		public PInvokeMethodGen(String libName)
		{
			ipLib = MiraTo.Win32.Kernel32.LoadLibrary(libName);
		}

		public void Dispose()
		{
			if(blnDisposed == false){
				MiraTo.Win32.Kernel32.FreeLibrary(ipLib);
				blnDisposed = true;
			}
		}
		/// <summary>
		/// 動的にメソッドを定義する。
		/// </summary>
		/// <param name="methodType">定義するメソッドの型</param>
		/// <param name="methodName">定義するメソッドの名前</param>
		/// <returns>定義したメソッドオブジェクト</returns>
		public Delegate MethodGen(Type methodType, String methodName) {
			// アセンブリ作成
			AppDomain appDom = Thread.GetDomain();
			// Every call defines a new dynamic assembly, module and type, all with the same names.
			AssemblyName assemblyName = new AssemblyName();
			assemblyName.Name = "MyAsm";
			AssemblyBuilder asmBld = appDom.DefineDynamicAssembly(assemblyName, 
				AssemblyBuilderAccess.Run);

			// モジュール作成
			ModuleBuilder modBld = asmBld.DefineDynamicModule("MyMod");

			// クラス作成
			TypeBuilder typeBld = modBld.DefineType("MyTyp", 
				TypeAttributes.Public);

			// 定義するメソッドの情報を取得
			MethodInfo mi = methodType.GetMethod("Invoke");
			ParameterInfo[] pis = mi.GetParameters();
			Type[] pts = new Type[pis.Length];

			for(int i=0; i < pis.Length; i++) {
				pts[i] = pis[i].ParameterType;
			}

			// メソッド作成
			MethodBuilder medhBld = typeBld.DefineMethod("MyMethod", 
				MethodAttributes.Public, 
				mi.ReturnType, 
				pts);
			ILGenerator il = medhBld.GetILGenerator();

			// IL 作成
			for(int i=1; i <= pts.Length; i++){
				// Arguments start at 1 because argument 0 is the emitted object, and the native
				// function gets only the delegate's arguments.
				il.Emit(OpCodes.Ldarg, i);
			}
			// The export address is looked up now and embedded in the IL as a 32-bit constant.
			il.Emit(OpCodes.Ldc_I4, (int)Win32.Kernel32.GetProcAddress(ipLib, methodName));
			il.EmitCalli(OpCodes.Calli, CallingConvention.StdCall, 
				mi.ReturnType, pts);
			il.Emit(OpCodes.Ret);

			// インスタンスを生成する。
			object obj = Activator.CreateInstance(typeBld.CreateType());

			return Delegate.CreateDelegate(methodType, obj, "MyMethod");
    	}
	}
}
