namespace MiraTo.M3DApp.D3View
{
	/// <summary>
	/// 角度/ズームの選択コマンドの項目: one registered preset, shown by its name.
	/// </summary>
	internal class AngleZoomSelectionItem
	{
		private readonly AngleZoomValue value;

		public AngleZoomSelectionItem(AngleZoomValue value)
		{
			this.value = value;
		}

		/// <summary>
		/// 登録された角度/ズーム
		/// </summary>
		public AngleZoomValue Value
		{
			get { return this.value; }
		}

		public override string ToString()
		{
			return this.value.Name;
		}
	}
}
