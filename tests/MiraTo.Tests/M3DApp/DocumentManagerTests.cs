/*
 * Checks how the document manager drives each document's controllers. It keeps one controller set
 * per document form and a mode per document. On each change of current form, mode or form mode it
 * uninitializes the active set and initializes the next one. On removal it raises DocumentRemoving
 * first, then uninitializes and disposes the controllers and clears the document's data.
 */
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Browse;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Geometry;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DUI;
using Xunit;

namespace MiraTo.Tests
{
	public class DocumentManagerTests
	{
		/// <summary>
		/// Records the calls the manager makes on a document's controllers.
		/// </summary>
		private class RecordingControllers : IControllerSet
		{
			/// <summary>
			/// Each call is written to a list shared between sets, prefixed by this name, so the
			/// order of calls across documents can be compared. All controller properties return
			/// null.
			/// </summary>
			private readonly string name;
			private readonly List<string> calls;

			public RecordingControllers(string name, List<string> calls)
			{
				this.name = name;
				this.calls = calls;
			}

			public IController CurrentController { get { return null; } }
			public BrowseController BrowseController { get { return null; } }
			public IProfileController ProfileController { get { return null; } }
			public ProfileChartController ChartController { get { return null; } }
			public GeometryController GeometryController { get { return null; } }
			public IMeasurementResultListController MeasurementResultListController { get { return null; } }

			public void Initialize(D3MeasurementMode _mode, D3DocumentFormMode _documentMode, IControllerInitializeParameter _param)
			{
				// " param" is added only when a parameter comes in, which shows which
				// initialization received one.
				calls.Add(name + " init " + _mode + " " + _documentMode + (_param != null ? " param" : ""));
			}

			public void Uninitialize()
			{
				calls.Add(name + " uninit");
			}

			public void Dispose()
			{
				calls.Add(name + " dispose");
			}
		}

		/// <summary>
		/// An empty marker, used only to tell a passed parameter from null.
		/// </summary>
		private class Parameter : IControllerInitializeParameter
		{
		}

		/// <summary>
		/// A 2 x 2 document with default settings is enough, since only the calls matter.
		/// </summary>
		static D3MeasurementDocument Document()
		{
			var data = new D3ViewerData(new Size(2, 2));
			return D3MeasurementDocument.FromData(data, new ApplicationSetting(), null);
		}

		[Fact]
		public void TheCurrentDocumentsControllersFollowTheModeAndTheForm()
		{
			var calls = new List<string>();
			var manager = new DocumentManager();
			using (var form1 = new DocumentForm(new DocumentFormView()))
			using (var form2 = new DocumentForm(new DocumentFormView()))
			{
				form1.Mode = D3DocumentFormMode.ShowD3D2;
				form2.Mode = D3DocumentFormMode.ShowD2;
				var doc1 = Document();
				manager.AddDocument(doc1, form1, new RecordingControllers("a", calls), null);
				manager.AddDocument(Document(), form2, new RecordingControllers("b", calls), null);
				Assert.Equal(D3MeasurementMode.Browse, manager.CurrentMode);

				manager.CurrentForm = form1;
				Assert.Same(doc1, manager.CurrentDocument);
				var changing = new List<string>();
				manager.CurrentModeChanging += (s, e) => changing.Add(e.Old + ">" + e.New);
				// The mode change raises CurrentModeChanging with the old and new modes. The
				// repeated Profile call afterwards adds neither an event nor a call.
				manager.SetCurrentMode(D3MeasurementMode.Profile, new Parameter());
				// The same mode again changes nothing.
				manager.SetCurrentMode(D3MeasurementMode.Profile, null);
				manager.CurrentForm = form2;
				// Changing the form mode re-initializes b in its own kept mode, Browse, with
				// ShowD3.
				manager.SetDocumentFormMode(D3DocumentFormMode.ShowD3);
				Assert.Equal(D3MeasurementMode.Browse, manager.CurrentMode);
				// Each document keeps its own mode.
				manager.CurrentForm = form1;
				// Returning to form1 re-initializes a in Profile without the earlier parameter,
				// which is not kept.
				Assert.Equal(D3MeasurementMode.Profile, manager.CurrentMode);

				// CurrentModeChanging fires only for a real mode change, not for switching forms
				// or form modes.
				Assert.Equal(new[] { "Browse>Profile" }, changing);
				Assert.Equal(new[]
				{
					"a init Browse ShowD3D2",
					"a uninit", "a init Profile ShowD3D2 param",
					"a uninit", "b init Browse ShowD2",
					"b uninit", "b init Browse ShowD3",
					"b uninit", "a init Profile ShowD3D2",
				}, calls);
			}
		}

		[Fact]
		public void ARemovedDocumentIsAnnouncedFirstThenItsControllersAndDataAreDisposed()
		{
			var calls = new List<string>();
			var manager = new DocumentManager();
			using (var form = new DocumentForm(new DocumentFormView()))
			{
				var doc = Document();
				manager.AddDocument(doc, form, new RecordingControllers("a", calls), null);
				manager.DocumentRemoving += (s, e) =>
				{
					// Handlers still see the document whole.
					Assert.NotNull(e.Document.Data);
					calls.Add("removing");
				};

				// Removing by form raises DocumentRemoving before the controllers are
				// uninitialized and disposed.
				manager.Remove(form);

				Assert.Equal(new[] { "removing", "a uninit", "a dispose" }, calls);
				// Removal clears the document's data and drops the form from the manager's
				// lookups.
				Assert.Null(doc.Data);
				Assert.Equal(0, manager.DocumentCount);
				Assert.Null(manager.GetDocument(form));
				Assert.Null(manager.GetControllers(form));
			}
		}
	}
}
