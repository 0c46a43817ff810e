/*
 * Base class for showing measurement-result texts on a viewer control. It follows a
 * MeasurementResultTextCollection and pushes strings, colors, font and enabled state into texts
 * that subclasses place on the control. Additions and removals are tracked from construction, but
 * texts added before Initialize wait in reservation and reach the control only when Initialize
 * receives a renderer. Group-enable, selection and drawing-color changes are subscribed only
 * between Initialize and Uninitialize, because their handlers suspend rendering through the
 * renderer. Each batch of changes runs between SuspendRender and ResumeRender.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    /// <summary>
    /// 測定結果テキストレンダラーベース
    /// </summary>
    public abstract class MeasurementResultTextRenderer
    {
        /// <summary>
        /// コントロールアクセッサ
        /// </summary>
        private IViewerControlRenderer renderer;

        /// <summary>
        /// テキスト設定
        /// </summary>
        private MeasurementResultLabelSetting setting;

        /// <summary>
        /// 番号取得用
        /// </summary>
        private IMeasurementResultNumbering numbering;

        /// <summary>
        /// 測定結果に対する描画色
        /// </summary>
        private MeasurementResultDrawingData measurementResultDrawing;

        /// <summary>
        /// テキスト
        /// </summary>
        private MeasurementResultTextCollection texts;

        /// <summary>
        /// 初期化前予約テキスト
        /// </summary>
        private List<IMeasurementResultText> reservation;

        /// <summary>
        /// テキストをコントロールに追加
        /// </summary>
        /// <param name="text">テキスト</param>
        protected abstract void AddTextToControl(IMeasurementResultText text);

        /// <summary>
        /// テキストをコントロールから削除
        /// </summary>
        /// <param name="text">テキスト</param>
        protected abstract void RemoveTextFromControl(IMeasurementResultText text);

        /// <summary>
        /// テキスト選択状態切り替え時の動作処理
        /// </summary>
        /// <param name="selectedText">選択状態にあるテキスト</param>
        /// <param name="unselectedText">選択状態から切り替わったテキスト</param>
        protected abstract void TextSelected(IMeasurementResultText selectedText, IMeasurementResultText unselectedText);
        
        /// <summary>
        /// 指定された測定結果テキストをコントロールのテキストグループに基づいて状態設定する。
        /// </summary>
        /// <param name="text">測定結果テキスト</param>
        protected abstract void SetTextEnabled(IMeasurementResultText text);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected MeasurementResultTextRenderer(MeasurementResultTextCollection texts, MeasurementResultDrawingData measurementResultDrawing, MeasurementResultLabelSetting setting, IMeasurementResultNumbering numbering)
        {
            // A null renderer is the uninitialized state that Initialized checks.
            this.renderer = null;
            this.setting = setting;
            this.measurementResultDrawing = measurementResultDrawing;
            this.texts = texts;
            this.numbering = numbering;
            this.reservation = new List<IMeasurementResultText>();

            // The setting and add/remove handlers are attached here rather than in Initialize, so
            // texts created before initialization are still collected into reservation.
            this.setting.PropertyChanged += new SettingPropertyChangedEventHandler(setting_ValueChanged);
            this.texts.TextAdded += new EventHandler<MeasurementResultTextCollectionChangedEventArgs>(Texts_TextAdded);
            this.texts.TextRemoved += new EventHandler<MeasurementResultTextCollectionChangedEventArgs>(Texts_TextRemoved);
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public virtual void Dispose()
        {
            this.renderer = null;
            if (this.measurementResultDrawing != null)
            {
                this.measurementResultDrawing.Changed -= new EventHandler<MeasurementResultDrawingDataChangedEventArgs>(MeasurementResultDrawing_Changed);
                this.measurementResultDrawing = null;
            }
            if (this.setting != null)
            {
                this.setting.PropertyChanged -= new SettingPropertyChangedEventHandler(setting_ValueChanged);
                this.setting = null;
            }
            if (this.texts != null)
            {
                this.texts.TextAdded -= new EventHandler<MeasurementResultTextCollectionChangedEventArgs>(Texts_TextAdded);
                this.texts.TextRemoved -= new EventHandler<MeasurementResultTextCollectionChangedEventArgs>(Texts_TextRemoved);
                this.texts.GroupEnableChanged -= new EventHandler(Texts_GroupEnableChanged);
                this.texts.TextSelectedChanged -= new EventHandler<MeasurementResultTextCollectionChangedEventArgs>(Texts_TextSelectedChanged);
                // Every text still in the collection is taken off the control, working from a copy
                // of the list; the texts themselves are not disposed here.
                List<IMeasurementResultText> list = new List<IMeasurementResultText>();
                list.AddRange(this.texts.Texts);
                foreach (var item in list)
                {
                    this.RemoveTextFromControl(item);
                }
                this.texts = null;
            }
            this.reservation.Clear();
        }

        /// <summary>
        /// テキスト
        /// </summary>
        protected MeasurementResultTextCollection Texts { get { return this.texts; } }
        
        /// <summary>
        /// 初期化済みか
        /// </summary>
        private bool Initialized { get { return this.renderer != null; } }

        /// <summary>
        /// 初期化する
        /// </summary>
        /// <param name="renderer"></param>
        public virtual void Initialize(IViewerControlRenderer renderer)
        {
            this.renderer = renderer;
            // Initialize and Uninitialize are meant to alternate, since each call attaches or
            // detaches these three handlers once.
            this.texts.GroupEnableChanged += new EventHandler(Texts_GroupEnableChanged);
            this.texts.TextSelectedChanged += new EventHandler<MeasurementResultTextCollectionChangedEventArgs>(Texts_TextSelectedChanged);
            this.measurementResultDrawing.Changed += new EventHandler<MeasurementResultDrawingDataChangedEventArgs>(MeasurementResultDrawing_Changed);
            var r = this.SuspendRender();
            try
            {
                // Existing texts first get current strings, display settings and enabled state.
                // Then the texts that arrived before initialization are added to the control, and
                // the reservation is emptied.
                foreach (var text in this.texts.Texts)
                {
                    UpdateTextString(text);
                    ReflectSetting(text);
                    SetTextEnabled(text);
                }
                foreach (var text in this.reservation)
                {
                    AddTextToControl(text);
                }
                this.reservation.Clear();
            }
            finally
            {
                this.ResumeRender(r);
            }
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public virtual void Uninitialize()
        {
            this.renderer = null;
            this.texts.GroupEnableChanged -= new EventHandler(Texts_GroupEnableChanged);
            this.texts.TextSelectedChanged -= new EventHandler<MeasurementResultTextCollectionChangedEventArgs>(Texts_TextSelectedChanged);
            this.measurementResultDrawing.Changed -= new EventHandler<MeasurementResultDrawingDataChangedEventArgs>(MeasurementResultDrawing_Changed);
            // Texts whose group is enabled are switched off; texts with no group, or with a
            // disabled group, keep their state.
            foreach (var text in this.texts.Texts)
            {
                var group = this.texts.GetTextGroup(text);
                if (group != null && group.Enabled)
                {
                    text.Enable = false;
                }
            }
        }

        /// <summary>
        /// 指定測定値型に対応しているテキストを更新して再描画を要求するかを返す。
        /// </summary>
        /// <param name="type">測定値型</param>
        /// <returns>再描画必要ならtrue</returns>
        public bool UpdateText(Type type)
        {
            bool needRerender = false;
            foreach (var text in this.Texts.Texts)
            {
                // Matches texts whose result type is the given type itself, implements it as an
                // interface, or derives from it. Unlike UpdateText(), disabled texts are included.
                var result_type = text.Result.GetType();
                if (result_type.Equals(type) || result_type.GetInterface(type.FullName) != null || result_type.IsSubclassOf(type))
                {
                    // Both updates always run for each matched text; needRerender only records
                    // whether either one reported a change.
                    if (this.ReflectSetting(text)) needRerender = true;
                    if (this.UpdateTextString(text)) needRerender = true;
                }
            }
            return needRerender;
        }
        /// <summary>
        /// 有効なテキストを更新して再描画を要求するかを返す。
        /// </summary>
        /// <returns>再描画必要ならtrue</returns>
        public bool UpdateText()
        {
            bool needRerender = false;
            foreach (var text in this.texts.Texts)
            {
                // Disabled texts are skipped, so their settings can be out of date until
                // Texts_GroupEnableChanged reapplies them on enabling.
                if (text.Enable)
                {
                    if (this.ReflectSetting(text)) needRerender = true;
                    if (this.UpdateTextString(text)) needRerender = true;
                }
            }
            return needRerender;
        }

        /// <summary>
        /// コントロールの描画を中断する。
        /// </summary>
        /// <returns>ResumeRenderメソッドの引数にしてください。</returns>
        protected object SuspendRender()
        {
            // A new object serves as the token that ties this suspend to the matching ResumeRender
            // call.
            var lockObj = new object();
            this.renderer.SuspendRender(lockObj);
            return lockObj;
        }

        /// <summary>
        /// コントロールの描画中断を解除する。
        /// </summary>
        /// <param name="lockObj">SuspendRenderメソッドの戻り値</param>
        protected void ResumeRender(object lockObj)
        {
            this.renderer.ResumeRender(lockObj);
        }

        /// <summary>
        /// テキストへ測定テキスト設定を反映する
        /// </summary>
        /// <param name="_text">反映先のテキスト</param>
        /// <returns>設定が異なり変更されたらtrue、変更されなかったらfalse</returns>
        private bool ReflectSetting(IMeasurementResultText _text)
        {
            // The background color is chosen in this order: a selected text uses
            // SelectedBackColor; otherwise the per-result color from measurementResultDrawing if
            // GetColor finds one; otherwise the setting's BackColor.
            var bg_color = Color.Empty;
            if (_text.Selected)
            {
                bg_color = this.setting.SelectedBackColor;
            }
            else if (!this.measurementResultDrawing.GetColor(_text.Result, out bg_color))
            {
                bg_color = this.setting.BackColor;
            }

            var font = (Font)null;
            // The configured font is scaled through M3DApplicationScale on every call; a null
            // setting font leaves font null.
            if (this.setting.Font != null) font = M3DApplicationScale.ScaleFont(this.setting.Font);

            var needUpendate = false;
            // Properties are rewritten only when background, foreground or font differ, and the
            // return value tells callers whether a redraw is needed. A text with no font while the
            // setting has one, or the reverse, counts as a difference.
            if (_text.BackColor != bg_color) needUpendate = true;
            else if (_text.ForeColor != this.setting.ForeColor) needUpendate = true;
            else if (_text.Font == null && font != null) needUpendate = true;
            else if (this.setting.Font == null && _text.Font != null) needUpendate = true;
            else if (_text.Font != null && !_text.Font.Equals(font)) needUpendate = true;
            if (needUpendate)
            {
                _text.SetDisplayProperties(bg_color, font, this.setting.ForeColor);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// テキストを更新する
        /// </summary>
        /// <param name="text">テキスト</param>
        /// <returns>テキスト文字列に変更があればtrue、変更がなければfalse</returns>
        private bool UpdateTextString(IMeasurementResultText text)
        {
            // The string is compared before and after text.UpdateText(), so the method returns
            // true only when the string changed.
            var old_text = text.Text;
            text.UpdateText();
            return old_text != text.Text;
        }

        /// <summary>
        /// イベント処理
        /// </summary>
        private void setting_ValueChanged(object sender, EventArgs e)
        {
            // Drawing happens only when something changed and a renderer is present. Before
            // Initialize, the texts are still updated but nothing is drawn.
            if (this.UpdateText())
            {
                if (this.Initialized) this.renderer.Render();
            }
        }

        /// <summary>
        /// イベント処理
        /// </summary>
        private void Texts_TextRemoved(object sender, MeasurementResultTextCollectionChangedEventArgs e)
        {
            if (this.Initialized)
            {
                var lockObj = this.SuspendRender();
                try
                {
                    // When initialized, the texts leave the control inside one suspended render,
                    // and the remaining enabled texts are refreshed afterwards in the same span.
                    foreach (var text in e.Texts)
                    {
                        this.RemoveTextFromControl(text);
                    }
                    this.UpdateText();
                }
                finally
                {
                    this.ResumeRender(lockObj);
                }
            }
            else
            {
                foreach (var text in e.Texts)
                {
                    // Before initialization, a text still waiting in reservation was never placed,
                    // so it is only dropped from the list; any other text is taken off the
                    // control.
                    if (!this.reservation.Remove(text))
                    {
                        this.RemoveTextFromControl(text);
                    }
                }
            }
        }

        /// <summary>
        /// イベント処理
        /// </summary>
        private void Texts_TextAdded(object sender, MeasurementResultTextCollectionChangedEventArgs e)
        {
            if (this.Initialized)
            {
                var lockObj = this.SuspendRender();
                try
                {
                    // Each text is fully prepared (string, display settings, enabled state) before
                    // AddTextToControl places it.
                    foreach (var text in e.Texts)
                    {
                        UpdateTextString(text);
                        ReflectSetting(text);
                        SetTextEnabled(text);
                        this.AddTextToControl(text);
                    }
                }
                finally
                {
                    this.ResumeRender(lockObj);
                }
            }
            else
            {
                foreach (var text in e.Texts)
                {
                    // Without a renderer the texts are only queued; Initialize later prepares them
                    // with the rest of the collection and adds them to the control.
                    this.reservation.Add(text);
                }
            }
        }

        /// <summary>
        /// イベント処理
        /// </summary>
        private void Texts_GroupEnableChanged(object sender, EventArgs e)
        {
            var lockObj = this.SuspendRender();
            try
            {
                foreach (var text in this.texts.Texts)
                {
                    // The enabled state is captured before SetTextEnabled, so settings are
                    // reapplied only to texts that go from disabled to enabled.
                    var enabled = text.Enable;
                    this.SetTextEnabled(text);
                    if (!enabled && text.Enable)
                    {
                        this.ReflectSetting(text);
                    }
                }
            }
            finally
            {
                this.ResumeRender(lockObj);
            }
        }

        /// <summary>
        /// イベント処理
        /// </summary>
        private void Texts_TextSelectedChanged(object sender, MeasurementResultTextCollectionChangedEventArgs e)
        {
            var lockObj = this.SuspendRender();
            try
            {
                // Every text is refreshed, not only those in the event, because a deselected text
                // must lose SelectedBackColor and a newly selected one must gain it.
                foreach (var ltext in this.texts.Texts)
                {
                    this.ReflectSetting(ltext);
                }

                // Takes the first selected and the first unselected text from the event's texts;
                // either may be null. Example: selecting A while B was selected gives [A, B] and
                // calls TextSelected(A, B), while a deselect alone calls TextSelected(null, text).
                var selectedText = e.Texts.Where((t) => t.Selected).FirstOrDefault();
                var unselectedText = e.Texts.Where((t) => !t.Selected).FirstOrDefault();
                this.TextSelected(selectedText, unselectedText);
            }
            finally
            {
                this.ResumeRender(lockObj);
            }
        }

        /// <summary>
        /// イベント処理
        /// </summary>
        private void MeasurementResultDrawing_Changed(object sender, MeasurementResultDrawingDataChangedEventArgs e)
        {
            // Only the text holding the changed result is refreshed, and only while it is enabled;
            // a disabled text picks up the color later through Texts_GroupEnableChanged.
            var text = this.texts.GetMeasurementResultText(e.MeasurementResult);
            if (text != null && text.Enable)
            {
                var lockObj = this.SuspendRender();
                try
                {
                    this.ReflectSetting(text);
                }
                finally
                {
                    this.ResumeRender(lockObj);
                }
            }
        }
    }
}
