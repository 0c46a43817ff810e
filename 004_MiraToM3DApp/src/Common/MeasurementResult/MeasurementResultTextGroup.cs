/*
 * Base for text groups that produce one concrete text type T; it holds the group's on/off flag and
 * decides which texts belong to the group.
 */
using System;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    //IMeasurementResutelTextGroupの汎化クラス
    internal abstract class MeasurementResultTextGroup<T> : IMeasurementResultTextGroup where T : IMeasurementResultText, new()
    {
        public event EventHandler EnableChanged;

        //==<IMeasurementResultTextGroup メンバ>==
        public virtual bool Enabled
        {
            //有効・無効フラグへのアクセス
            get { return this.enabled; }
            set
            {
                if (this.enabled != value)
                {
                    this.enabled = value;
                    // Raised only on a real change. The flag starts false, so a new group is
                    // disabled until it is enabled.
                    if (this.EnableChanged != null) this.EnableChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// With both false, a renderer that reads them, such as the 3D flag renderer, lets clipping
        /// decide visibility.
        /// </summary>
        public virtual bool Unclip { get { return false; } }
        public virtual bool SelectedResultUnclip { get { return false; } }
        //メジャリンググループ時システムクリッピングにより表示を抑制するか否か

        //引数で指定された測定結果がこのグループの管理配下かどうかの判別を返す
        public abstract bool IsMember(System.Type resultType);
        public abstract bool IsMember(IMeasurementResult result);
        public virtual bool IsMember(IMeasurementResultText text)
        {
            // Only texts whose type is exactly T count; a subclass of T is rejected even though is
            // T holds.
            return ((text is T) && (!text.GetType().IsSubclassOf(typeof(T))));
        }

        //テキストを生成する
        #region IMeasurementResultTextGroup メンバー
        IMeasurementResultText IMeasurementResultTextGroup.CreateText(IMeasurementResult result)
        {
            return CreateText(result);
        }
        #endregion

        /// <summary>
        /// The default ignores the result and returns a new T from its parameterless constructor;
        /// the interface method forwards here.
        /// </summary>
        public virtual T CreateText(IMeasurementResult result) { return new T(); }

        //メンバー変数
        private bool enabled = false;
    }
}
