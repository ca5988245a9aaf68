namespace GalriVo.Base.Attributes
{
	using System;

	using GalriVo.Base.Parameters.ParameterTypes;

	/// <inheritdoc />
	/// <summary>
	/// The <see cref="T:System.Attribute" /> to associate to a class member in order to specify the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.EmailParameterType" /> to use to input an email.
	/// </summary>
	/// <seealso cref="T:GalriVo.Base.Attributes.StringParameterTypeAttribute" />
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class EmailParameterTypeAttribute : StringParameterTypeAttribute
	{
		/// <summary>
		/// The email parameter type.
		/// </summary>
		private readonly EmailParameterType parameterType;

		/// <summary>
		/// Gets the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.EmailParameterType" />.
		/// </summary>
		/// <value>The <see cref="T:GalriVo.Base.Parameters.ParameterTypes.EmailParameterType" />.</value>
		public EmailParameterType EmailParameterType => parameterType;

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public EmailParameterTypeAttribute()
		{
			// The base constructor has already created a plain string parameter type. GetParameter
			// returns this instance instead.
			parameterType = new();
		}

		/// <inheritdoc />
		protected override IParameterType GetParameter()
		{
			// Overrides the base so that the email type, not the base string type, is the one
			// handed out.
			return parameterType;
		}
	}
}
