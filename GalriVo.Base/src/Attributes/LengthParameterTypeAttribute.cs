namespace GalriVo.Base.Attributes
{
	using System;

	using GalriVo.Base.Parameters.ParameterTypes;
	using GalriVo.Base.Parameters.Units;

	/// <inheritdoc />
	/// <summary>
	/// The <see cref="T:System.Attribute" /> to associate to a class member in order to specify the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.LengthParameterType" /> to use to input a length.
	/// </summary>
	/// <seealso cref="T:GalriVo.Base.Attributes.NumericParameterTypeAttribute" />
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class LengthParameterTypeAttribute : NumericParameterTypeAttribute
	{
		/// <summary>
		/// The length parameter type.
		/// </summary>
		private readonly LengthParameterType parameterType;

		/// <summary>
		/// Gets the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.LengthParameterType" />.
		/// </summary>
		/// <value>The <see cref="T:GalriVo.Base.Parameters.ParameterTypes.LengthParameterType" />.</value>
		public LengthParameterType LengthParameterType => parameterType;

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.ParameterTypes.LengthParameterType.Unit" />
		public Length Unit
		{
			// Unit goes to the length type. Min and Max from the base class reach the same object
			// through GetParameter.
			get { return parameterType.Unit; }
			set { parameterType.Unit = value; }
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public LengthParameterTypeAttribute()
		{
			// Attribute named arguments are applied after construction, so the base-class limit
			// properties always find this field set.
			parameterType = new();
		}

		/// <inheritdoc />
		protected override IParameterType GetParameter()
		{
			// The base class reads this result as a NumericParameterType, so the returned type
			// must be usable as one.
			return parameterType;
		}
	}
}
