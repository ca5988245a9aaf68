using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Parameters.Validation
{
	/// <summary>
	/// Defines a the validation of a maximum double value.
	/// </summary>
	public enum Maximum
	{
		/// <summary>
		/// None is 0 and the default, meaning no upper bound is checked.
		/// </summary>
		None,

		/// <summary>
		/// Equality passes here, but fails for the strict variant.
		/// </summary>
		EqualsOrInferiorThan,

		/// <summary>
		/// Strict bound: a value equal to the maximum fails.
		/// </summary>
		StrictlyInferiorThan
	}
}
