using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Parameters.Validation
{
	/// <summary>
	/// Defines a the validation of a minimum double value.
	/// </summary>
	public enum Minimum
	{
		/// <summary>
		/// None is 0 and the default, meaning no lower bound is checked.
		/// </summary>
		None,

		/// <summary>
		/// Equality passes here, but fails for the strict variant.
		/// </summary>
		EqualsOrSuperiorThan,

		/// <summary>
		/// Strict bound: a value equal to the minimum fails.
		/// </summary>
		StrictlySuperiorThan
	}
}
