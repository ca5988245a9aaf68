namespace GalriVo.Base.Attributes
{
	using System;

	using GalriVo.Base.Parameters.ParameterTypes;

	/// <inheritdoc />
	/// <summary>
	/// The <see cref="T:System.Attribute" /> to associate to a class member in order to specify the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.IpAddressParameterType" /> to use to input an ip address.
	/// </summary>
	/// <seealso cref="T:GalriVo.Base.Attributes.StringParameterTypeAttribute" />
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class IpAddressParameterTypeAttribute : StringParameterTypeAttribute
	{
		/// <summary>
		/// The ip address parameter type.
		/// </summary>
		private readonly IpAddressParameterType parameterType;

		/// <summary>
		/// Gets the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.IpAddressParameterType" />.
		/// </summary>
		/// <value>The <see cref="T:GalriVo.Base.Parameters.ParameterTypes.IpAddressParameterType" />.</value>
		public IpAddressParameterType IpAddressParameterType => parameterType;

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public IpAddressParameterTypeAttribute()
		{
			// The base constructor has already created a plain string parameter type. GetParameter
			// returns this instance instead of that one.
			parameterType = new();
		}

		/// <inheritdoc />
		protected override IParameterType GetParameter()
		{
			// Overrides the base so that the ip address type, not the base string type, is the one
			// handed out.
			return parameterType;
		}
	}
}
