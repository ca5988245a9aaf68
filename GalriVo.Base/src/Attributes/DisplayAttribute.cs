namespace GalriVo.Base.Attributes
{
	using System;

	using GalriVo.Base.Parameters;

	/// <inheritdoc />
	/// <summary>
	/// The <see cref="T:System.Attribute" /> to associate to a class member in order to specify meta data to use for displaying a field.
	/// </summary>
	/// <seealso cref="T:System.Attribute" />
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property)]
	public class DisplayAttribute : Attribute
	{
		/// <summary>
		/// The localisable description.
		/// </summary>
		private readonly LocalisableDescription description;

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.LocalisableDescription.ShortName" />
		public string ShortName
		{
			// Every property stores into the one description object, which the Get methods below
			// then read back.
			get { return description.ShortName; }
			set { description.ShortName = value; }
		}

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.LocalisableDescription.Name" />
		public string Name
		{
			get { return description.Name; }
			set { description.Name = value; }
		}

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.LocalisableDescription.Description" />
		public string Description
		{
			get { return description.Description; }
			set { description.Description = value; }
		}

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.LocalisableDescription.Prompt" />
		public string Prompt
		{
			get { return description.Prompt; }
			set { description.Prompt = value; }
		}

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.LocalisableDescription.GroupName" />
		public string GroupName
		{
			get { return description.GroupName; }
			set { description.GroupName = value; }
		}

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.LocalisableDescription.ResourceType" />
		public virtual Type ResourceType
		{
			get { return description.ResourceType; }
			set { description.ResourceType = value; }
		}

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.LocalisableDescription.AutoGenerateField" />
		public bool AutoGenerateField
		{
			get { return description.AutoGenerateField; }
			set { description.AutoGenerateField = value; }
		}

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.LocalisableDescription.AutoGenerateFilter" />
		public bool AutoGenerateFilter
		{
			get { return description.AutoGenerateFilter; }
			set { description.AutoGenerateFilter = value; }
		}

		/// <inheritdoc
		///  cref="P:GalriVo.Base.Parameters.LocalisableDescription.Order" />
		public int Order
		{
			get { return description.Order; }
			set { description.Order = value; }
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public DisplayAttribute()
		{
			// Must exist before any named argument of the attribute usage is applied, because
			// every setter writes into it.
			description = new();
		}

		/// <inheritdoc />
		public string GetShortName()
		{
			// The Get methods only forward. Whatever resolution they perform, such as a resource
			// lookup through ResourceType, is done by the description.
			return description.GetShortName();
		}

		/// <inheritdoc />
		public string GetName()
		{
			return description.GetName();
		}

		/// <inheritdoc />
		public string GetDescription()
		{
			return description.GetDescription();
		}

		/// <inheritdoc />
		public string GetPrompt()
		{
			return description.GetPrompt();
		}

		/// <inheritdoc />
		public string GetGroupName()
		{
			return description.GetGroupName();
		}

		/// <inheritdoc />
		public bool? GetAutoGenerateField()
		{
			// Returns a nullable value while the matching property is a plain bool. What null
			// means is decided by the description, not here.
			return description.GetAutoGenerateField();
		}

		/// <inheritdoc />
		public bool? GetAutoGenerateFilter()
		{
			return description.GetAutoGenerateFilter();
		}

		/// <inheritdoc />
		public int? GetOrder()
		{
			// Same as above: the property is an int, but this returns int?, and the mapping is
			// done by the description.
			return description.GetOrder();
		}
	}
}
