/*
 * Keeps an ordered list of models and paints them in list order, so later entries appear on top.
 * BringToFront and SendToBack reorder by moving a model to the end or the start, and ignore models
 * not in the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MiraTo.D2Model.Drawing {
	/// <summary>
	/// D2ModelManager
	/// </summary>
	public class D2ModelManager {
		private List<ID2Model> models = new List<ID2Model>();

		public D2ModelManager() {
		}

		/// <summary>
		/// No duplicate check: a model added twice is drawn twice, and Remove takes out only its
		/// first occurrence.
		/// </summary>
		public void Add( ID2Model _model ) {
			this.models.Add( _model );
		}

		public void Insert( int _index, ID2Model _model ) {
			this.models.Insert( _index, _model );
		}

		public void Remove( ID2Model _model ) {
			this.models.Remove( _model );
		}

		public void BringToFront( ID2Model _model ) {
			if ( !this.models.Contains(_model) ) return;

			this.models.Remove( _model );
			this.models.Add( _model );
		}

		public void SendToBack( ID2Model _model ) {
			if ( !this.models.Contains(_model) ) return;

			this.models.Remove( _model );
			this.models.Insert(0, _model);
		}

		public void Clear() {
			this.models.Clear();
		}

		public void Draw( Graphics g, Rectangle clipRect ) {
			foreach ( ID2Model model in this.models ) {
				// Disabled models are skipped here, before their own Draw is called.
				if ( model.Enabled == false ) continue;
				model.Draw( g, clipRect );
			}
		}
	}
}
