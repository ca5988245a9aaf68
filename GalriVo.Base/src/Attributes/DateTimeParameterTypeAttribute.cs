namespace GalriVo.Base.Attributes
{
	using System;

	using GalriVo.Base.Parameters.ParameterTypes;

	/// <inheritdoc />
	/// <summary>
	/// The <see cref="T:System.Attribute" /> to associate to a class member in order to specify the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.DateTimeParameterType" /> to use to input a date.
	/// </summary>
	/// <seealso cref="T:GalriVo.Base.Attributes.ParameterTypeAttribute" />
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class DateTimeParameterTypeAttribute : ParameterTypeAttribute
	{
		/// <summary>
		/// The date time parameter type.
		/// </summary>
		private readonly DateTimeParameterType parameterType;

		/// <summary>
		/// Gets the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.DateTimeParameterType" />.
		/// </summary>
		/// <value>The <see cref="T:GalriVo.Base.Parameters.ParameterTypes.DateTimeParameterType" />.</value>
		public DateTimeParameterType DateTimeParameterType => parameterType;

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.ParameterTypes.DateTimeParameterType.Format" />
		public string Format
		{
			// The getter and setter go straight to the held parameter type, so a Format set in the
			// attribute usage is what GetParameter returns.
			get { return parameterType.Format; }
			set { parameterType.Format = value; }
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public DateTimeParameterTypeAttribute()
		{
			// Each attribute instance owns its own parameter type. It is created here so the
			// Format pass-through never meets a null field.
			parameterType = new DateTimeParameterType();
		}

		/// <inheritdoc />
		protected override IParameterType GetParameter()
		{
			// Returns the same instance on every call, so changes made through it show in the
			// attribute's properties.
			return parameterType;
		}
	}
}
