using System;

namespace GameDebug
{
	/// <summary>
	/// 数
	/// </summary>
	[Flags]
	public enum AppendNumberOptions
	{
		/// <summary>
		/// These are bit flags; PositiveSign | NumberGroup = 3 asks for both.
		/// </summary>
		None = 0,

		/// <summary>正数のときは符号を付ける</summary>
		PositiveSign				= (1 << 0),

		/// <summary>桁を区切る</summary>
		NumberGroup					= (1 << 1),
	}
}
