namespace GalriVo.Base.Attributes
{
	using System;

	using GalriVo.Base.Parameters.ParameterTypes;

	/// <inheritdoc />
	/// <summary>
	/// The <see cref="T:System.Attribute" /> to associate to a class member in order to specify the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.StringParameterType" /> to use to input a <see cref="T:System.String" />.
	/// </summary>
	/// <seealso cref="T:GalriVo.Base.Attributes.ParameterTypeAttribute" />
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class StringParameterTypeAttribute : ParameterTypeAttribute
	{
		/// <summary>
		/// The string parameter type.
		/// </summary>
		private readonly StringParameterType parameterType;

		/// <summary>
		/// Gets the <see cref="T:GalriVo.Base.Parameters.ParameterTypes.StringParameterType" />.
		/// </summary>
		/// <value>The <see cref="T:GalriVo.Base.Parameters.ParameterTypes.StringParameterType" />.</value>
		public StringParameterType StringParameterType => parameterType;

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.ParameterTypes.StringParameterType.MultiLines" />
		public bool MultiLines
		{
			// Goes to the string parameter type handed out by GetParameter.
			get { return ((StringParameterType)GetParameter()).MultiLines; }
			set { ((StringParameterType)GetParameter()).MultiLines = value; }
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public StringParameterTypeAttribute()
		{
			// Derived attributes also run this constructor, so they hold this instance too, even
			// though their own GetParameter returns another one.
			parameterType = new();
		}

		/// <inheritdoc />
		protected override IParameterType GetParameter()
		{
			// Overridable so that a subclass can hand out a more specific string parameter type.
			return parameterType;
		}
	}
}
