namespace GalriVo.Base.Attributes
{
	using System;

	using GalriVo.Base.Parameters.ParameterTypes;

	/// <inheritdoc />
	/// <summary>
	/// The <see cref="T:System.Attribute" /> to associate to a class member in order to specify the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.GuidParameterType" /> to use to input a <see cref="T:System.Guid" />.
	/// </summary>
	/// <seealso cref="T:GalriVo.Base.Attributes.ParameterTypeAttribute" />
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class GuidParameterTypeAttribute : ParameterTypeAttribute
	{
		/// <summary>
		/// The guid parameter type.
		/// </summary>
		private readonly GuidParameterType parameterType;

		/// <summary>
		/// Gets the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.GuidParameterType" />.
		/// </summary>
		/// <value>The <see cref="T:GalriVo.Base.Parameters.ParameterTypes.GuidParameterType" />.</value>
		public GuidParameterType GuidParameterType => parameterType;

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.ParameterTypes.GuidParameterType.Format" />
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
		public GuidParameterTypeAttribute()
		{
			// Each attribute instance owns its own parameter type. It is created here so the
			// Format pass-through never meets a null field.
			parameterType = new GuidParameterType();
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
