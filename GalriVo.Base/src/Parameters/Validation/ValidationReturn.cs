namespace GalriVo.Base.Parameters.Validation
{
	/// <summary>
	/// Defines full <see cref="ValidationRule"/> returns.
	/// </summary>
	public enum ValidationReturn
	{
		/// <summary>
		/// No return : No error, no warning and allows modifications.
		/// </summary>
		None,

		/// <summary>
		/// Warning return : No error but only warn to the user.
		/// </summary>
		Warning,

		/// <summary>
		/// Error return : Error and disallow modifications for the user.
		/// </summary>
		Error,

		/// <summary>
		/// Success return : the same value as None, no error and no warning.
		/// </summary>
		Success = None
	}
}
