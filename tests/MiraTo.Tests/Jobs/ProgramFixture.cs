using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;

namespace MiraTo.Tests
{
	/// <summary>
	/// The program as the demo start builds it (Program.Main and ApplicationStarter for
	/// "-WinROOF -Demo meas"), up to the message loop: the main controller's Run is the joins
	/// (Setup, SpecialSetup) and then Application.Run, so the joins are run and the main window
	/// shown without a loop. Message boxes go through the program's own seam
	/// (M3DMessageBox.Initialize) and are recorded, answering with Answer. Serves the File, Edit,
	/// Measure and Profile job tests.
	/// </summary>
	public sealed class ProgramFixture : IDisposable, IMessageBoxWrapper
	{
		private static readonly Assembly Standard = Assembly.Load("MiraToM3DStandard");

		public readonly string Folder = Path.Combine(Path.GetTempPath(), "job1-" + Guid.NewGuid().ToString("N"));
		public readonly List<string> Messages = new List<string>();
		public DialogResult Answer = DialogResult.OK;
		public readonly MainController Controller;

		public ProgramFixture() : this(false)
		{
		}

		/// <param name="outputData">
		/// Data output (CSV) as a start that is not the demo gives it; the demo start gives none.
		/// </param>
		internal ProgramFixture(bool outputData)
		{
			Directory.CreateDirectory(Folder);
			// Mono keeps the base settings store (user.config) under XDG_DATA_HOME; a fresh one gives
			// the settings' own defaults whatever earlier runs left in the user's store.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
			// Program's static constructor, with the settings under the test's folder (its protect-key
			// probe loads MiraTo.dll beside the runner, so it is left out).
			Standard.GetType("MiraTo.M3DStandard.ProductInfo.ApplicationDataFolder", true).GetProperty("Path").SetValue(null, Folder);
			Static("MiraTo.M3DStandard.M3DSettingsIni", "Initialize", new object[] { Path.Combine(Folder, "3DMeasurement.ini"), Path.Combine(Folder, "Setting.ini") });
			// A first start: the settings file holds the defaults the settings declare (not what
			// other runs left in the runner's shared settings).
			var defaults = new XElement("userSettings");
			foreach (PropertyInfo property in typeof(MiraTo.M3DApp.Properties.Settings).GetProperties())
			{
				var value = (DefaultSettingValueAttribute)Attribute.GetCustomAttribute(property, typeof(DefaultSettingValueAttribute));
				if (value != null && typeof(SettingsWrapperXml).GetProperty(property.Name) != null)
				{
					defaults.Add(new XElement(property.Name, value.Value));
				}
			}
			// The result list writes its CSV beside the data file without asking.
			defaults.Add(new XElement("MeasurementResultCsvAutoSave", true));
			new XElement("configuration", defaults).Save(Path.Combine(Folder, "user.config"));
			SettingsWrapperXml.Initialize(Path.Combine(Folder, "user.config"));
			object args = Static("MiraTo.M3DStandard.CommandArgsFactory", "CreateCommandArgs", new object[] { new[] { "-WinROOF", "-Demo", "meas" } });
			// The scale is set once per process.
			if (!(bool)typeof(M3DApplicationScale).GetProperty("Initialized", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null))
			{
				M3DApplicationScale.Initialize(Screen.PrimaryScreen, 1);
			}

			object initializer = New("MiraTo.M3DStandard.M3DStandardInitializer");
			initializer = Call(New("MiraTo.M3DStandard.Option.StandardOptions"), "CreateOptionInitializer", initializer);
			object factory = Call(initializer, "CreateM3DFactory");
			object d3ViewConfig = Call(initializer, "CreateD3ViewConfig");
			object profileConfig = Call(initializer, "CreateProfileConfig");
			object m3dConfig = Call(initializer, "CreateM3DConfig", false, true, outputData, d3ViewConfig, profileConfig,
				New("MiraTo.M3DStandard.M3DStandardFileLoadSetting"), "3D", false);
			Call(initializer, "Initialize", m3dConfig, factory);

			// ApplicationStarter: a WinROOF start without winroofcommand.xml takes the default parameters.
			object parameter = New("MiraTo.M3DStandard.WinROOFCommand.WinROOFCommandParameter");
			MainController.ChangeApplicationViewEnable = false;
			M3DMessageBox.Initialize(this);
			MainController.PrepareApplication((CommandLineArgs)args);
			Application.ThreadException += (sender, e) => Messages.Add(e.Exception.ToString());
			Controller = (MainController)Call(initializer, "CreateMainController", args, parameter,
				Get(parameter, "D3Parameter"), Get(parameter, "D2Parameter"), New("MiraTo.M3DStandard.ProductInfo.StandardAvailableModeChecker"));
			Call(Controller, "Setup");
			Call(Controller, "SpecialSetup");
			MainForm.Show();
			Application.DoEvents();
		}

		public Form MainForm
		{
			get { return (Form)Get(Controller, "MainForm"); }
		}

		public CommandSet Commands
		{
			get { return (CommandSet)Get(Controller, "commands"); }
		}

		public DocumentManager Documents
		{
			get { return (DocumentManager)Get(Controller, "documentManager"); }
		}

		public ApplicationSetting AppSetting
		{
			get { return (ApplicationSetting)Get(Controller, "appSetting"); }
		}

		/// <summary>
		/// Writes a small ramp in the format of the extension (through the viewer's own persister).
		/// </summary>
		public string WriteHeightFile(string name)
		{
			D3ViewerData data = new D3ViewerData(new Size(16, 12));
			for (int y = 0; y < 12; y++)
			{
				for (int x = 0; x < 16; x++)
				{
					data.ModelData.HeightData.SetHeight(1000 * y + 50 * x, x, y);
				}
			}
			data.ModelData.Calibration = 0.5;
			data.ModelData.GCalibration = 0.01;
			string fileName = Path.Combine(Folder, name);
			if (Path.GetExtension(name) == ".hrx")
			{
				// The viewer writes no HRX: it is a TDV file behind its own header.
				string tdv = WriteHeightFile(Path.ChangeExtension(name, ".tdv"));
				byte[] bytes = File.ReadAllBytes(tdv);
				File.WriteAllBytes(fileName, System.Text.Encoding.ASCII.GetBytes("WELLATEC001").Concat(bytes).ToArray());
				return fileName;
			}
			FilePersisterFactory.GetInstance(fileName).Save(fileName, data);
			return fileName;
		}

		/// <summary>
		/// Opens the file as the open command does for each chosen file.
		/// </summary>
		public bool Open(string fileName)
		{
			return (bool)Call(Controller, "OpenDocument", fileName);
		}

		/// <summary>
		/// Writes a BIN data set (1 µm per pixel, heights in mm, with its light data) and opens it as File/Open does.
		/// </summary>
		public D3MeasurementDocument Open(string name, int width, int height, Func<int, int, float> z)
		{
			string dir = Path.Combine(Folder, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// The light file beside it (the opto comb filters weigh by it): 50 everywhere.
			foreach (string file in new[] { "_height.dat", "_light.dat" })
			{
				using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(dir, name + file))))
				{
					writer.Write(Encoding.ASCII.GetBytes("BIN001"));
					writer.Write(width);
					writer.Write(height);
					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x++)
						{
							writer.Write(file == "_light.dat" ? 50f : z(x, y));
						}
					}
				}
			}
			File.WriteAllText(Path.Combine(dir, name + ".log"), "Origin=TopLeft\nXCalibration=1\nYCalibration=1\nXYUnit=um\nZUnit=um\n");
			string bin = Path.Combine(dir, name + ".bin");
			File.WriteAllBytes(bin, new byte[0]);
			if (!Open(bin))
			{
				throw new InvalidOperationException("open " + bin);
			}
			Application.DoEvents();
			Messages.Clear();
			Answer = DialogResult.OK;
			return Documents.CurrentDocument;
		}

		/// <summary>The pointer moves to the image pixel on the 2D view and clicks there.</summary>
		public void ClickOn2D(int x, int y)
		{
			var viewer = Documents.CurrentForm.D2ViewerControl;
			var operation = viewer.Operation;
			Point screen = viewer.InnerControl.ModelToScreen(new Point(x, y));
			operation.MouseMoveOnModel(this, new D2MouseEventArgs(new MouseEventArgs(MouseButtons.None, 0, screen.X, screen.Y, 0), x, y));
			var e = new D2MouseEventArgs(new MouseEventArgs(MouseButtons.Left, 1, screen.X, screen.Y, 0), x, y);
			operation.MouseDownOnModel(this, e);
			operation.MouseUpOnModel(this, e);
		}

		public void CloseAll()
		{
			foreach (IDocumentForm form in Documents.DocumentForms)
			{
				form.AsForm.Close();
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Runs the action when the next modal window is up (from a timer of the loop it runs).
		/// </summary>
		public static void OnNextDialog(Action<Form> action)
		{
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (sender, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
				if (dialog != null)
				{
					timer.Dispose();
					action(dialog);
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Runs the body on the modal dialog of type T once the message loop shows it.
		/// </summary>
		public static void WhenShown<T>(Action<T> body) where T : Form
		{
			EventHandler answer = null;
			answer = (sender, e) =>
			{
				T form = Application.OpenForms.OfType<T>().FirstOrDefault();
				if (form != null && form.Visible)
				{
					Application.Idle -= answer;
					body(form);
				}
			};
			Application.Idle += answer;
		}

		public void Dispose()
		{
			Answer = DialogResult.No;
			// What each document window's FormClosed does (Mono raises none for these windows
			// outside a message loop).
			foreach (IDocumentForm form in Documents.DocumentForms)
			{
				Documents.Remove(form);
			}
			Controller.Dispose();
			MainForm.Dispose();
			try
			{
				Directory.Delete(Folder, true);
			}
			catch (IOException)
			{
			}
		}

		public static object Get(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null)
				{
					return field.GetValue(target);
				}
				PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (property != null)
				{
					return property.GetValue(target);
				}
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		public static object Call(object target, string name, params object[] args)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				if (method != null)
				{
					return Invoke(method, target, args);
				}
			}
			throw new MissingMethodException(target.GetType().Name, name);
		}

		private static object Static(string typeName, string name, object[] args)
		{
			return Invoke(Standard.GetType(typeName, true).GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic), null, args);
		}

		private static object New(string typeName, params object[] args)
		{
			return Activator.CreateInstance(Standard.GetType(typeName, true), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
		}

		private static object Invoke(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		#region IMessageBoxWrapper

		private DialogResult Record(string text)
		{
			Messages.Add(text);
			return Answer;
		}

		public DialogResult Show(string text) { return Record(text); }
		public DialogResult Show(string text, string caption) { return Record(text); }
		public DialogResult Show(IWin32Window owner, string text) { return Record(text); }
		public DialogResult Show(IWin32Window owner, string text, string caption) { return Record(text); }
		public DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return Record(text); }
		public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton) { return Record(text); }

		#endregion
	}
}
