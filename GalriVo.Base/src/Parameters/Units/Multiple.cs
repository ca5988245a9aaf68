using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Units
{
	/// <summary>
	/// Defines a <see cref="Parameter"/> unit multiple.
	/// </summary>
	[DataContract]
	public enum Multiple : byte
	{
		/// <summary>
		/// 10 ^ 18
		/// </summary>
		[EnumMember]
		Exa,

		/// <summary>
		/// 10 ^ 15
		/// </summary>
		[EnumMember]
		Peta,

		/// <summary>
		/// 10 ^ 12
		/// </summary>
		[EnumMember]
		Tera,

		/// <summary>
		/// 10 ^ 9
		/// </summary>
		[EnumMember]
		Giga,

		/// <summary>
		/// 10 ^ 6
		/// </summary>
		[EnumMember]
		Mega,

		/// <summary>
		/// 10 ^ 3
		/// </summary>
		[EnumMember]
		Kilo,

		/// <summary>
		/// 10 ^ 2
		/// </summary>
		[EnumMember]
		Hecto,

		/// <summary>
		/// 10 ^ 1
		/// </summary>
		[EnumMember]
		Deca,

		/// <summary>
		/// 10 ^ 0
		/// </summary>
		[EnumMember]
		Unit,

		/// <summary>
		/// 10 ^ -1
		/// </summary>
		[EnumMember]
		Deci,

		/// <summary>
		/// 10 ^ -2
		/// </summary>
		[EnumMember]
		Centi,

		/// <summary>
		/// 10 ^ -3
		/// </summary>
		[EnumMember]
		Milli,

		/// <summary>
		/// 10 ^ -6
		/// </summary>
		[EnumMember]
		Micro,

		/// <summary>
		/// 10 ^ -9
		/// </summary>
		[EnumMember]
		Nano,

		/// <summary>
		/// 10 ^ -12
		/// </summary>
		[EnumMember]
		Pico,

		/// <summary>
		/// 10 ^ -15
		/// </summary>
		[EnumMember]
		Femto,

		/// <summary>
		/// 10 ^ -18
		/// </summary>
		[EnumMember]
		Atto
	}
}
