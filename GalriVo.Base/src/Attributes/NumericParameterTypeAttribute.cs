namespace GalriVo.Base.Attributes
{
	using System;

	using GalriVo.Base.Parameters.ParameterTypes;
	using GalriVo.Base.Parameters.Validation;

	/// <inheritdoc />
	/// <summary>
	/// The <see cref="T:System.Attribute" /> to associate to a class member in order to specify the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.NumericParameterType" /> to use to input a number.
	/// </summary>
	/// <seealso cref="T:GalriVo.Base.Attributes.ParameterTypeAttribute" />
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public abstract class NumericParameterTypeAttribute : ParameterTypeAttribute
	{
		/// <summary>
		/// Gets the numeric parameter type.
		/// </summary>
		/// <value>The numeric parameter type.</value>
		public NumericParameterType NumericParameterType => GetParameter<NumericParameterType>();

		/// <summary>
		/// Gets or sets the minimum used for validation the value.
		/// </summary>
		/// <value>The min.</value>
		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.ParameterTypes.NumericParameterType.Min" />
		public virtual Minimum Min
		{
			// Resolves the parameter type through the derived class's GetParameter on every
			// access. This class therefore holds no state of its own.
			get { return NumericParameterType.Min; }
			set { NumericParameterType.Min = value; }
		}

		/// <summary>
		/// Gets or sets the minimum value used for validation the input.
		/// </summary>
		/// <value>The min value.</value>
		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.ParameterTypes.NumericParameterType.MinValue" />
		public virtual double MinValue
		{
			// MinValue is stored apart from Min. How the two combine during validation is decided
			// by NumericParameterType.
			get { return NumericParameterType.MinValue; }
			set { NumericParameterType.MinValue = value; }
		}

		/// <summary>
		/// Gets or sets the maximum used for validation the input.
		/// </summary>
		/// <value>The maximum.</value>
		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.ParameterTypes.NumericParameterType.Max" />
		public virtual Maximum Max
		{
			// Same pattern as Min: Max is stored apart from MaxValue on the shared parameter type.
			get { return NumericParameterType.Max; }
			set { NumericParameterType.Max = value; }
		}

		/// <summary>
		/// Gets or sets the maximum value used for validation the input.
		/// </summary>
		/// <value>The max value.</value>
		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.ParameterTypes.NumericParameterType.MaxValue" />
		public virtual double MaxValue
		{
			// The limit properties are virtual, so a derived attribute can override them. By
			// default each writes into the same parameter type.
			get { return NumericParameterType.MaxValue; }
			set { NumericParameterType.MaxValue = value; }
		}
	}
}
