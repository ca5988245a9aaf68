namespace GalriVo.Base.Parameters.Validation
{
	/// <summary>
	/// Defines validation rule object.
	/// </summary>
	/// <typeparam name="TValue">The type of the value to validate.</typeparam>
	public interface IValidationRule<in TValue>
	{
		/// <summary>
		/// Contravariant in TValue, so a rule for a base type can stand in for a rule for a derived
		/// type.
		/// </summary>
		ValidationResult Validate(TValue inValue);
	}
}
