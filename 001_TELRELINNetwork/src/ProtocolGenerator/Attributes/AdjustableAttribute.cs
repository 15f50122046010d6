/*
 * Marks a property with a flag name, kept in FlagName for code that reads the attribute through
 * reflection.
 */
using System;

namespace ProtocolGenerator.Attributes
{
	/// <summary>Adjustable を示す属性クラス.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AdjustableAttribute : Attribute
	{
		/// <summary>コンストラクタ.</summary>
		/// <param name="flagname">制御用フラグ名.</param>
		public AdjustableAttribute(string flagname)
		{
			this.FlagName = flagname;
		}

		/// <summary>制御用フラグ名.</summary>
		public string FlagName { get; set; }
	}
}
