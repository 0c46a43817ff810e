using System;
using System.ComponentModel;

namespace MiraTo.M3DApp.Common
{
	/// <summary>
	/// プロパティの説明。リソース名で指定する。
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class DescriptionExAttribute : DescriptionAttribute
	{
		/// <param name="description">説明 (isResourceName のときリソース名)</param>
		/// <param name="isResourceName">description がリソース名かどうか</param>
		public DescriptionExAttribute(string description, bool isResourceName) : base(description)
		{
			IsResourceName = isResourceName;
		}

		/// <summary>
		/// Description がリソース名かどうか
		/// </summary>
		public bool IsResourceName { get; }
	}

	/// <summary>
	/// 色をα値を含めて(ARGB)編集するプロパティであることを示す
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class Color_ARGBPropertyAttribute : Attribute
	{
	}

	/// <summary>
	/// フォントを編集するプロパティであることを示す。編集の指定3つを保持する。
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FontPropertyAttribute : Attribute
	{
		public FontPropertyAttribute(bool option1, bool option2, bool option3)
		{
			Options = new[] { option1, option2, option3 };
		}

		/// <summary>
		/// 編集の指定 (コンストラクタに渡した順)
		/// </summary>
		public bool[] Options { get; }
	}
}
