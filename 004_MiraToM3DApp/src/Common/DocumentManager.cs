/*
 * Keeps every open measurement document keyed by its form, together with that form's controller
 * set, measurement mode and data edit controller, and tracks which form is current. Switching the
 * current form, the form's display mode or the measurement mode runs the same sequence:
 * uninitialize the current controller set, change the state, reinitialize it with the current
 * measurement mode and form mode, then raise an event. Documents enter through AddDocument, which
 * also registers them for result counting, and leave through Remove, which disposes them. The
 * measurement condition members save and restore the form mode together with the active
 * controller's own condition. A separate helper blocks mouse messages on a form and its visible
 * windows while it is alive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.DataSerialization;
using MiraTo.M3DApp.Common.MeasurementCondition;
using MiraTo.M3DApp.Edit;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Common
{
	#region Documentマネージャ
	/// <summary>
	/// ドキュメント管理クラス
	/// </summary>
	public class DocumentManager : IMeasurementConditionMemory
	{
		/// <summary>
		/// Forms in the order they were added; the dictionaries below hold per-form data keyed by
		/// the same form objects, and AddDocument and Remove update all of them together.
		/// </summary>
		private readonly List<IDocumentForm> documentForms;
		private readonly Dictionary<IDocumentForm, D3MeasurementDocument> documents;
		private readonly Dictionary<IDocumentForm, IControllerSet> controllers;
		/// <summary>
		/// Measurement mode of each form; every form starts in Browse when added.
		/// </summary>
		private readonly Dictionary<IDocumentForm, D3MeasurementMode> modes;
		private readonly Dictionary<IDocumentForm, DataEditController> dataEditController;
		/// <summary>
		/// Null when no form is selected; InitializeController and UninitializeController then do
		/// nothing and CurrentMode reports Browse.
		/// </summary>
		private IDocumentForm currentForm;
		private readonly Common.MeasurementResult.ResultCountManager resultCountManager;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DocumentManager()
		{
			documentForms = new List<IDocumentForm>();
			documents = new Dictionary<IDocumentForm, D3MeasurementDocument>();
			controllers = new Dictionary<IDocumentForm, IControllerSet>();
			modes = new Dictionary<IDocumentForm, D3MeasurementMode>();
			dataEditController = new Dictionary<IDocumentForm, DataEditController>();
			resultCountManager = new MeasurementResult.ResultCountManager();
		}

		/// <summary>
		/// モードが変更されるとき
		/// </summary>
		public event EventHandler<CurrentModeChangingEventArgs> CurrentModeChanging;

		/// <summary>
		/// モードが変更された時
		/// </summary>
		public event EventHandler CurrentModeChanged;

		/// <summary>
		/// ドキュメントのモードが変更された時
		/// </summary>
		public event EventHandler DocumentModeChanged;

		/// <summary>
		/// ドキュメントが削除されるとき
		/// </summary>
		public event EventHandler<DocumentCollectionChangingEventArgs> DocumentRemoving;

		#region プロパティ
		/// <summary>
		/// 処理対象のビューを取得または設定する
		/// </summary>
		public IDocumentForm CurrentForm
		{
			get { return currentForm; }
			// Uninitialization runs while currentForm still points at the old form and
			// initialization after the swap, so each controller set is torn down and set up
			// against its own form. Assigning the same form again does nothing and raises no
			// event; assigning null tears down the old controllers and initializes none.
			set
			{
				// 現在フォームが一緒の時はスルー
				if (currentForm != value)
				{
					// Uninitalize
					this.UninitializeController();

					// Currentupdate
					currentForm = value;

					// Initialize
					this.InitializeController(null);

					// event
					if (CurrentDocumentChanged != null)
					{
						CurrentDocumentChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// CurrentFormを変更したとき
		/// </summary>
		public event EventHandler CurrentDocumentChanged;

		/// <summary>
		/// 計測のドキュメントを取得する
		/// </summary>
		public D3MeasurementDocument CurrentDocument
		{
			// Returns null both when no form is current and when the current form is not
			// registered, for example after Remove.
			get
			{
				if (currentForm != null)
				{
					if (documents.ContainsKey(currentForm))
					{
						return documents[currentForm];
					}
				}

				return null;
			}
		}

		/// <summary>
		/// 現在のドキュメントのモードを取得する
		/// </summary>
		public D3MeasurementMode CurrentMode
		{
			// With a current form, that form must be registered, since the dictionary indexer
			// throws for an unknown key.
			get
			{
				if (currentForm == null)
				{
					return D3MeasurementMode.Browse;
				}

				return modes[currentForm];
			}
		}

		/// <summary>
		/// ドキュメントの数
		/// </summary>
		public int DocumentCount
		{
			get { return documents.Count; }
		}

		/// <summary>
		/// 結果の集計管理オブジェクト
		/// </summary>
		public MeasurementResult.ResultCountManager ResultCountManager
		{
			get { return resultCountManager; }
		}

		/// <summary>
		/// 計測ドキュメント一覧
		/// </summary>
		public IDocumentForm[] DocumentForms
		{
			// Returns a copy, so callers can iterate it while documents are added or removed.
			get { return documentForms.ToArray(); }
		}

		/// <summary>
		/// 現在のコントローラ
		/// </summary>
		public IControllerSet CurrentControllers
		{
			// Uses the indexer directly, so unlike GetCurrentControllers it needs a current form
			// that is registered.
			get { return controllers[this.CurrentForm]; }
		}
		#endregion

		/// <summary>
		/// 計測ドキュメントを追加する
		/// </summary>
		/// <param name="_document">計測結果</param>
		/// <param name="_documentForm">計測ドキュメント</param>
		/// <param name="_controllers">コントローラ</param>
		/// <param name="_dataEditController">データエディットコントローラ</param>
		public void AddDocument(
			D3MeasurementDocument _document,
			IDocumentForm _documentForm,
			IControllerSet _controllers,
			DataEditController _dataEditController)
		{
			// Each form gets an entry in all four dictionaries and starts in Browse mode. Adding
			// the same form again appends it to the list a second time while its dictionary
			// entries are replaced.
			documentForms.Add(_documentForm);
			documents[_documentForm] = _document;
			controllers[_documentForm] = _controllers;
			modes[_documentForm] = D3MeasurementMode.Browse;
			dataEditController[_documentForm] = _dataEditController;
			resultCountManager.AddDocument(_document);
		}

		/// <summary>
		/// 計測ビューを削除する
		/// </summary>
		/// <param name="_documentForm">削除する計測ビューを指定します</param>
		public void Remove(IDocumentForm _documentForm)
		{
			// The form must be registered; the indexer throws for an unknown form before any event
			// or disposal happens.
			D3MeasurementDocument document = documents[_documentForm];

			// Remove event
			if (DocumentRemoving != null)
			{
				// Raised before anything is disposed, so handlers still see a live document.
				DocumentCollectionChangingEventArgs e = new DocumentCollectionChangingEventArgs();
				e.Document = document;
				DocumentRemoving(this, e);
			}

			// Dispose
			IControllerSet controllerSet = controllers[_documentForm];
			// The controller set is uninitialized and disposed before the form is detached and the
			// document disposed. The form leaves the lookups only at the end, so during teardown
			// GetDocument and GetControllers still find it.
			controllerSet.Uninitialize();
			controllerSet.Dispose();

			// unassign data
			_documentForm.SetData(null);

			// Dispose document
			document.Dispose();

			// Resultcountmanagerから除外
			resultCountManager.RemoveDocument(document);

			documentForms.Remove(_documentForm);
			documents.Remove(_documentForm);
			controllers.Remove(_documentForm);
			modes.Remove(_documentForm);
			dataEditController.Remove(_documentForm);
		}

		/// <summary>
		/// ドキュメントのモードを設定する
		/// </summary>
		/// <param name="_mode">モード</param>
		public void SetDocumentFormMode(D3DocumentFormMode _mode)
		{
			// Same teardown and setup order as the CurrentForm setter, but the form stays the same
			// and its controllers are reinitialized with the new form mode. With no current form
			// only DocumentModeChanged is raised.
			this.UninitializeController();

			if (currentForm != null)
			{
				D3MeasurementDocument document = documents[currentForm];
				currentForm.Mode = _mode;
			}

			this.InitializeController(null);

			if (DocumentModeChanged != null)
			{
				DocumentModeChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// 指定したフォームのドキュメントを取得する
		/// </summary>
		/// <param name="_documentForm">ドキュメントフォーム</param>
		/// <returns>ドキュメント</returns>
		public D3MeasurementDocument GetDocument(IDocumentForm _documentForm)
		{
			if (documents.ContainsKey(_documentForm))
			{
				return documents[_documentForm];
			}

			return null;
		}

		/// <summary>
		/// 指定したドキュメントのドキュメントフォームを取得する
		/// </summary>
		/// <param name="_document">計測ドキュメント</param>
		/// <returns>指定した計測ドキュメントのドキュメントフォーム</returns>
		public IDocumentForm GetDocumentForm(D3MeasurementDocument _document)
		{
			// Linear search over the registered forms comparing documents with ==; returns the
			// first match in dictionary enumeration order, or null when none matches.
			foreach (IDocumentForm documentForm in documents.Keys)
			{
				if (documents[documentForm] == _document)
				{
					return documentForm;
				}
			}

			return null;
		}

		/// <summary>
		/// 指定したドキュメントフォームのコントローラを取得する
		/// </summary>
		/// <param name="_documentForm">ドキュメントフォーム</param>
		/// <returns>ドキュメントフォームのコントローラ</returns>
		public IControllerSet GetControllers(IDocumentForm _documentForm)
		{
			if (controllers.ContainsKey(_documentForm))
			{
				return controllers[_documentForm];
			}

			return null;
		}

		/// <summary>
		/// 現在のモードを設定する
		/// </summary>
		public void SetCurrentMode(D3MeasurementMode mode, IControllerInitializeParameter param)
		{
			// Requesting the mode that is already active returns before any event or controller
			// change.
			if (CurrentMode == mode)
			{
				return;
			}

			// Old
			if (CurrentModeChanging != null)
			{
				// Handlers see both modes before the old controllers are torn down.
				DocumentManager.CurrentModeChangingEventArgs e = new DocumentManager.CurrentModeChangingEventArgs();
				e.Old = this.CurrentMode;
				e.New = mode;
				CurrentModeChanging(this, e);
			}

			// Destroy old mode
			UninitializeController();

			// Update mode
			modes[currentForm] = mode;

			// Create new mode
			InitializeController(param);

			// event
			if (CurrentModeChanged != null)
			{
				CurrentModeChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// 指定した計測音場ドキュメントに紐づくDataEditControllerを取得する
		/// </summary>
		public DataEditController GetDataEditController(IDocumentForm _documentForm)
		{
			if (dataEditController.ContainsKey(_documentForm))
			{
				return dataEditController[_documentForm];
			}

			return null;
		}

		#region IMeasurementConditionMemory メンバ

		/// <summary>
		/// 測定条件を取得する
		/// </summary>
		/// <returns>測定条件</returns>
		public IMeasurementCondition GetMeasurementCondition()
		{
			// Captures the current form's display mode and, when the active controller can store
			// its own condition, nests that condition too. Needs a current form, since
			// CurrentForm.Mode and CurrentControllers are read directly.
			MeasurementCondition condition = new MeasurementCondition();
			condition.FormMode = CurrentForm.Mode;
			var memory = CurrentControllers.CurrentController as IMeasurementConditionMemory;
			if (memory != null)
			{
				condition.ControllerMeasurementCondition = memory.GetMeasurementCondition();
			}

			return condition;
		}

		/// <summary>
		/// 測定条件を設定して計測できる状態に設定する
		/// </summary>
		/// <param name="condition">計測条件を指定する</param>
		public void RestoreMeasurementCondition(IMeasurementCondition condition, MeasurementConditionRestoreArgs args)
		{
			// A condition of any other type is ignored and args is left untouched.
			MeasurementCondition dmCondition = condition as MeasurementCondition;
			if (dmCondition != null)
			{
				// フォームモード復元
				if (CurrentForm.Mode != dmCondition.FormMode)
				{
					// Changing the form mode reinitializes the controllers first, so the condition
					// below is restored into whatever controller is current after that change.
					this.SetDocumentFormMode(dmCondition.FormMode);
				}

				var memory = CurrentControllers.CurrentController as IMeasurementConditionMemory;
				if (memory != null)
				{
					// 各種条件の復元。内部で通知を行う
					memory.RestoreMeasurementCondition(dmCondition.ControllerMeasurementCondition, args);
				}

				// A restore the controllers ended at once, with no wait, failure or success of
				// their own, is finished here.
				if (args.Status == MeasurementConditionRestoreArgs.Statuses.None)
				{
					args.Success();
				}
			}
		}

		/// <summary>
		/// 現在のフォームのコントローラを取得する
		/// </summary>
		/// <returns>現在のフォームのコントローラ</returns>
		private IControllerSet GetCurrentControllers()
		{
			// Called only after currentForm is checked for null, since ContainsKey rejects a null
			// key; an unregistered form yields null instead of an exception.
			if (controllers.ContainsKey(currentForm))
			{
				return controllers[currentForm];
			}

			return null;
		}

		/// <summary>
		/// 現在のフォームのコントローラを初期化する
		/// </summary>
		/// <param name="param">初期化パラメータ</param>
		private void InitializeController(IControllerInitializeParameter param)
		{
			if (currentForm != null)
			{
				IControllerSet controllerSet = GetCurrentControllers();
				if (controllerSet != null)
				{
					// Passes both the document's measurement mode and the form's display mode;
					// only SetCurrentMode forwards a caller's param, the other paths pass null.
					controllerSet.Initialize(CurrentMode, currentForm.Mode, param);
				}
			}
		}

		/// <summary>
		/// 現在のフォームのコントローラを終了する
		/// </summary>
		private void UninitializeController()
		{
			if (currentForm != null)
			{
				IControllerSet controllerSet = GetCurrentControllers();
				if (controllerSet != null)
				{
					controllerSet.Uninitialize();
				}
			}
		}

		/// <summary>
		/// MeasurementCondition
		/// </summary>
		class MeasurementCondition : IMeasurementCondition
		{
			private D3DocumentFormMode formMode;
			private IMeasurementCondition controllerMeasurementCondition;

			/// <summary>
			/// TypeMappingの名前を取得する
			/// </summary>
			public string TypeMappingName
			{
				// Fixed key for this class in a type map, used the same way Deserialize resolves
				// the nested condition's key to a type.
				get { return "DocumentManager.MeasurementCondition"; }
			}

			/// <summary>
			/// 計測ドキュメントフォームのモード
			/// </summary>
			public D3DocumentFormMode FormMode
			{
				get { return this.formMode; }
				set { this.formMode = value; }
			}

			/// <summary>
			/// コントローラに保存されている測定条件
			/// </summary>
			public IMeasurementCondition ControllerMeasurementCondition
			{
				get { return this.controllerMeasurementCondition; }
				set { this.controllerMeasurementCondition = value; }
			}

			/// <summary>
			/// 保存処理
			/// </summary>
			/// <param name="serializer">保存先</param>
			public void Serialize(IM3DDataSerializer serializer)
			{
				// The mode is written by enum name; the type key and child node are written only
				// when a controller condition exists, which Deserialize detects with IsNullOrEmpty
				// on the key.
				serializer.Serialize("FormMode", FormMode.ToString());
				if (ControllerMeasurementCondition != null)
				{
					serializer.Serialize("MeasurementControllerConditionType", ControllerMeasurementCondition.TypeMappingName);
					IM3DDataSerializer s = serializer.SerializeChild("MeasurementControllerCondition");
					ControllerMeasurementCondition.Serialize(s);
				}
			}

			/// <summary>
			/// 読込み処理
			/// </summary>
			/// <param name="serializer">読込み先</param>
			public void Deserialize(IM3DDataSerializer serializer, MeasurementConditionTypeMap typeMap)
			{
				// 現在のモード
				FormMode = (D3DocumentFormMode)Enum.Parse(typeof(D3DocumentFormMode), serializer.Deserialize("FormMode"));

				// コントローラの画面条件
				string typeKey = serializer.Deserialize("MeasurementControllerConditionType");
				// An empty or absent key means no controller condition was saved and leaves
				// ControllerMeasurementCondition as it was.
				if (!string.IsNullOrEmpty(typeKey))
				{
					Type type = typeMap.GetType(typeKey);
					// The mapped type needs a public parameterless constructor for
					// Activator.CreateInstance; the new instance then reads its own child node.
					ControllerMeasurementCondition = (IMeasurementCondition)Activator.CreateInstance(type);
					IM3DDataSerializer s = serializer.DeserializeChild("MeasurementControllerCondition");
					ControllerMeasurementCondition.Deserialize(s, typeMap);
				}
			}
		}
		#endregion

		#region CurrentModeChangingEventArgs
		/// <summary>
		/// CurrentModeChangingEventArgs
		/// </summary>
		public class CurrentModeChangingEventArgs : EventArgs
		{
			/// <summary>
			/// Old is the mode being left and New the requested one.
			/// </summary>
			public D3MeasurementMode Old;
			public D3MeasurementMode New;
		}
		#endregion

		#region DocumentCollectionChangingEventArgs
		/// <summary>
		/// DocumentCollectionChangingEventArgs
		/// </summary>
		public class DocumentCollectionChangingEventArgs : EventArgs
		{
			/// <summary>
			/// ドキュメント
			/// </summary>
			private D3MeasurementDocument document;

			/// <summary>
			/// ドキュメントを取得または設定する
			/// </summary>
			public D3MeasurementDocument Document
			{
				get { return document; }
				set { document = value; }
			}
		}
		#endregion
	}
	#endregion

	#region マウスイベント遮断
	/// <summary>
	/// ウィンドウとその子コントロールのマウスイベントを遮断する
	/// </summary>
	internal class WindowMouseEventSheld : IDisposable
	{
		private Form form;
		/// <summary>
		/// One hook per window that was visible when the shield was built; windows shown later are
		/// not hooked.
		/// </summary>
		private List<WindowMessageHooker> hookers = new List<WindowMessageHooker>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="form">対象のフォーム</param>
		public WindowMouseEventSheld(Form form)
		{
			// Hooks the form, its MDI children and its owned forms, each with its visible control
			// tree, and releases everything by itself when the form's handle is destroyed.
			this.form = form;
			AsignHandle(this.form);
			foreach (Control child in form.MdiChildren)
			{
				AsignHandle(child);
			}
			foreach (Form owned in form.OwnedForms)
			{
				AsignHandle(owned);
			}
			this.form.HandleDestroyed += new EventHandler(form_HandleDestroyed);
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Dispose()
		{
			ReleaseHandle();
		}

		/// <summary>
		/// 表示中のコントロールにフックを割り当てる
		/// </summary>
		/// <param name="control">対象のコントロール</param>
		private void AsignHandle(Control control)
		{
			// An invisible control is skipped together with all of its children.
			if (control.Visible)
			{
				WindowMessageHooker hooker = new WindowMessageHooker();
				hookers.Add(hooker);
				// Reading control.Handle creates the handle if needed; AssignHandle then routes
				// that window's messages through the hooker's WndProc.
				hooker.AssignHandle(control.Handle);

				// ドキュメントビューの子は対象外
				if (!(control is IDocumentFormView))
				{
					foreach (Control child in control.Controls)
					{
						AsignHandle(child);
					}
				}
			}
		}

		/// <summary>
		/// 全てのフックを解除する
		/// </summary>
		private void ReleaseHandle()
		{
			// Releasing restores each window's own message handling; Clear makes a later call do
			// nothing.
			foreach (WindowMessageHooker hooker in hookers)
			{
				hooker.ReleaseHandle();
			}
			hookers.Clear();
		}

		private void form_HandleDestroyed(object sender, EventArgs e)
		{
			// Unsubscribing with a new delegate instance works because delegates for the same
			// method and target compare equal.
			form.HandleDestroyed -= new EventHandler(form_HandleDestroyed);
			ReleaseHandle();
		}

		/// <summary>
		/// マウス関連のメッセージを握りつぶすフック
		/// </summary>
		private class WindowMessageHooker : NativeWindow
		{
			private const int WM_NCLBUTTONDOWN = 0x00A1;
			private const int WM_NCMBUTTONDBLCLK = 0x00A9;
			private const int WM_MOUSEMOVE = 0x0200;
			private const int WM_MOUSEWHEEL = 0x020A;

			protected override void WndProc(ref Message m)
			{
				int msg = m.Msg;
				// The two inclusive ranges cover the non-client mouse button messages and the
				// client mouse move, button and wheel messages; setting Result and returning
				// without base.WndProc keeps them from the control.
				if ((msg >= WM_NCLBUTTONDOWN && msg <= WM_NCMBUTTONDBLCLK) ||
					(msg >= WM_MOUSEMOVE && msg <= WM_MOUSEWHEEL))
				{
					m.Result = new IntPtr(1);
					return;
				}
				base.WndProc(ref m);
			}
		}
	}
	#endregion
}
