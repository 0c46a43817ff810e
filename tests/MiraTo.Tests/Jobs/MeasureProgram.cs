using System;
using System.Collections.Generic;
using System.Drawing;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Special;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;

namespace MiraTo.Tests
{
	/// <summary>
	/// The program as its demo start builds it (Program.Main and ApplicationStarter for
	/// "-WinROOF -Demo meas"), without the message loop: the main controller joins its commands
	/// (Setup) and the main window is shown. Message boxes are answered by <see cref="Answers"/>.
	/// </summary>
	public sealed class MeasureProgram : IDisposable, IMessageBoxWrapper
	{
		private readonly MainController controller;
		private readonly string folder = Path.Combine(Path.GetTempPath(), "p4ext-" + Guid.NewGuid().ToString("N"));

		public MeasureProgram() : this(false)
		{
		}

		/// <param name="outputData">
		/// Data output (CSV) as a start that is not the demo gives it; the demo start gives none.
		/// </param>
		internal MeasureProgram(bool outputData)
		{
			Directory.CreateDirectory(this.folder);
			Assembly program = Assembly.Load("MiraToM3DStandard");
			// Program's static set-up without the licence checker (which loads MiraTo.dll from
			// beside the program): the settings go to the test's own folder.
			program.GetType("MiraTo.M3DStandard.ProductInfo.ApplicationDataFolder", true).GetProperty("Path").SetValue(null, this.folder);
			program.GetType("MiraTo.M3DStandard.M3DSettingsIni", true).GetMethod("Initialize")
				.Invoke(null, new object[] { Path.Combine(this.folder, "3DMeasurement.ini"), Path.Combine(this.folder, "Setting.ini") });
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
			new XElement("configuration", defaults).Save(Path.Combine(this.folder, "user.config"));
			SettingsWrapperXml.Initialize(Path.Combine(this.folder, "user.config"));
			string[] arguments = { "-WinROOF", "-Demo", "meas" };
			var args = (CommandLineArgs)program.GetType("MiraTo.M3DStandard.CommandArgsFactory", true)
				.GetMethod("CreateCommandArgs").Invoke(null, new object[] { arguments });

			// Once a process, as Program.Main does (another started program may have done it).
			if (!(bool)typeof(M3DApplicationScale).GetProperty("Initialized", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
			{
				M3DApplicationScale.Initialize(Screen.PrimaryScreen, 1);
			}
			object checker = Activator.CreateInstance(program.GetType("MiraTo.M3DStandard.ProductInfo.StandardAvailableModeChecker", true), true);
			object loadSetting = Activator.CreateInstance(program.GetType("MiraTo.M3DStandard.M3DStandardFileLoadSetting", true), true);
			object initializer = Activator.CreateInstance(program.GetType("MiraTo.M3DStandard.M3DStandardInitializer", true), true);
			object options = Activator.CreateInstance(program.GetType("MiraTo.M3DStandard.Option.StandardOptions", true), true);
			initializer = Call(options, "CreateOptionInitializer", initializer);
			var factory = (IM3DFactory)Call(initializer, "CreateM3DFactory");
			object config = Call(initializer, "CreateM3DConfig", false, true, outputData,
				Call(initializer, "CreateD3ViewConfig"), Call(initializer, "CreateProfileConfig"), loadSetting, "Measure jobs", false);
			Call(initializer, "Initialize", config, factory);

			// ApplicationStarter: a WinROOF start hands its parameter file's conditions on.
			object parameter = Activator.CreateInstance(program.GetType("MiraTo.M3DStandard.WinROOFCommand.WinROOFCommandParameter", true), true);
			MainController.ChangeApplicationViewEnable = false;
			M3DMessageBox.Initialize(this);
			MainController.PrepareApplication(args);
			this.controller = (MainController)Call(initializer, "CreateMainController", args, parameter,
				Get(parameter, "D3Parameter"), Get(parameter, "D2Parameter"), checker);
			Call(this.controller, "Setup");
			Call(this.controller, "SpecialSetup");
			this.MainForm.Show();
			Application.DoEvents();
		}

		public Form MainForm
		{
			get { return (Form)Get(this.controller, "MainForm"); }
		}

		public ICommandSet Commands
		{
			get { return ((IMainForm)this.MainForm).CommandSet; }
		}

		public DocumentManager Documents
		{
			get { return (DocumentManager)typeof(MainController).GetField("documentManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.controller); }
		}

		/// <summary>Messages shown, and the answer each message box gets.</summary>
		public List<string> Messages { get; } = new List<string>();

		public DialogResult Answer { get; set; } = DialogResult.OK;

		/// <summary>
		/// Writes a BIN data set (1 µm per pixel, heights in µm) and opens it as File/Open does.
		/// </summary>
		public D3MeasurementDocument Open(string name, int width, int height, Func<int, int, float> z)
		{
			string dir = Path.Combine(this.folder, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(dir, name + "_height.dat"))))
			{
				writer.Write(Encoding.ASCII.GetBytes("BIN001"));
				writer.Write(width);
				writer.Write(height);
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						writer.Write(z(x, y));
					}
				}
			}
			File.WriteAllText(Path.Combine(dir, name + ".log"), "Origin=TopLeft\nXCalibration=1\nYCalibration=1\nXYUnit=um\nZUnit=um\n");
			string bin = Path.Combine(dir, name + ".bin");
			File.WriteAllBytes(bin, new byte[0]);
			Assert((bool)Call(this.controller, "OpenDocument", bin), "open " + bin);
			Application.DoEvents();
			this.Messages.Clear();
			this.Answer = DialogResult.OK;
			return this.Documents.CurrentDocument;
		}

		/// <summary>The pointer moves to the image pixel on the 2D view and clicks there.</summary>
		public void ClickOn2D(int x, int y)
		{
			var viewer = this.Documents.CurrentForm.D2ViewerControl;
			var operation = viewer.Operation;
			Point screen = viewer.InnerControl.ModelToScreen(new Point(x, y));
			operation.MouseMoveOnModel(this, new D2MouseEventArgs(new MouseEventArgs(MouseButtons.None, 0, screen.X, screen.Y, 0), x, y));
			var e = new D2MouseEventArgs(new MouseEventArgs(MouseButtons.Left, 1, screen.X, screen.Y, 0), x, y);
			operation.MouseDownOnModel(this, e);
			operation.MouseUpOnModel(this, e);
		}

		public void Dispose()
		{
			// What each document window's FormClosed does (Mono raises none for these windows
			// outside a message loop).
			foreach (IDocumentForm form in this.Documents.DocumentForms)
			{
				this.Documents.Remove(form);
			}
			this.controller.Dispose();
			this.MainForm.Dispose();
			Directory.Delete(this.folder, true);
		}

		private static void Assert(bool condition, string what)
		{
			if (!condition)
			{
				throw new InvalidOperationException(what);
			}
		}

		private static object Call(object target, string name, params object[] arguments)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (method != null)
				{
					try
					{
						return method.Invoke(target, arguments);
					}
					catch (TargetInvocationException e)
					{
						throw new InvalidOperationException(name + ": " + e.InnerException.Message, e.InnerException);
					}
				}
			}
			throw new MissingMethodException(target.GetType().Name, name);
		}

		private static object Get(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (property != null)
				{
					return property.GetValue(target);
				}
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		DialogResult IMessageBoxWrapper.Show(string text)
		{
			return this.Record(text);
		}

		DialogResult IMessageBoxWrapper.Show(string text, string caption)
		{
			return this.Record(text);
		}

		DialogResult IMessageBoxWrapper.Show(IWin32Window owner, string text)
		{
			return this.Record(text);
		}

		DialogResult IMessageBoxWrapper.Show(IWin32Window owner, string text, string caption)
		{
			return this.Record(text);
		}

		DialogResult IMessageBoxWrapper.Show(string text, string caption, MessageBoxButtons buttons)
		{
			return this.Record(text);
		}

		DialogResult IMessageBoxWrapper.Show(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
		{
			return this.Record(text);
		}

		private DialogResult Record(string text)
		{
			this.Messages.Add(text);
			return this.Answer;
		}
	}
}
