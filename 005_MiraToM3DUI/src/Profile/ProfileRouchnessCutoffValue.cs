/*
 * Immutable pair of a cutoff kind and a value, compared on both parts so that an instance can be
 * matched against a list of choices.
 */
using System;

namespace MiraTo.M3DUI.Profile
{
	/// <summary>
	/// 粗さ曲線のカットオフ値：長さによる値か、評価長さに対する比率か
	/// </summary>
	public class ProfileRouchnessCutoffValue : IEquatable<ProfileRouchnessCutoffValue>
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="isRatio">比率ならtrue、長さならfalse</param>
		/// <param name="value">カットオフ値</param>
		public ProfileRouchnessCutoffValue(bool isRatio, double value)
		{
			IsRatio = isRatio;
			Value = value;
		}

		/// <summary>
		/// 比率ならtrue、長さならfalse
		/// </summary>
		public bool IsRatio { get; }

		/// <summary>
		/// カットオフ値
		/// </summary>
		public double Value { get; }

		public ProfileRouchnessCutoffValue Clone()
		{
			return new ProfileRouchnessCutoffValue(IsRatio, Value);
		}

		/// <summary>
		/// 種別と値がともに等しければ等しい（選択肢との照合に使われます）
		/// </summary>
		public bool Equals(ProfileRouchnessCutoffValue other)
		{
			// Doubles are compared exactly, so 0.8 and a computed 0.8000000001 are not equal.
			return other != null && IsRatio == other.IsRatio && Value == other.Value;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ProfileRouchnessCutoffValue);
		}

		public override int GetHashCode()
		{
			// Both parts feed the XOR, so equal instances always give equal hashes. Clone gives a
			// separate instance that is equal by this rule.
			return IsRatio.GetHashCode() ^ Value.GetHashCode();
		}
	}
}
