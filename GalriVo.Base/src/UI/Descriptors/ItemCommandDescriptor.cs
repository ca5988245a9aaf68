using System;
using System.Runtime.CompilerServices;
using GalriVo.Core.Extensions;
using System.Runtime.Serialization;
using System.Collections.Generic;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;
using System.Xml.Serialization;

namespace GalriVo.Base.UI.Descriptors
{
	/// <summary>
	/// Describes a <see cref="ICommand"/> to create.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class ItemCommandDescriptor : ItemDescriptor, IEquatable<ItemCommandDescriptor>
	{
		// Fields
		#region Fields

		[IgnoreDataMember]
		[XmlIgnore]
		Type commandType;

		/// <summary>
		/// Serialized under the name Command as the type's FullName. Reading resolves it through
		/// the application context, so the type must be known there. Writing with no command type
		/// set throws.
		/// </summary>
		[DataMember(Name = "Command")]
		[XmlAttribute("Command")] // Used for XML
		public string ElementTypeAssemblyQualifiedName
		{
			get
			{
				return CommandType.FullName;
			}
			set
			{
				CommandType = ApplicationContext.Current.GetType(value);
			}
		}

		static readonly Guid TypeIdentifier = new Guid("369E1DE9-E12E-413C-B461-D97BBD747D31");

		[IgnoreDataMember]
		[XmlIgnore]
		public Type CommandType
		{
			get { return commandType; }
			set { commandType = value; }
		}

		[IgnoreDataMember]
		[XmlIgnore]
		public ICommand Command
		{
			// Resolved through the command factory on each access; nothing is cached here.
			get { return GetCommand(); }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemCommandDescriptor" /> class.
		/// </summary>
		public ItemCommandDescriptor()
		{
			commandType = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemCommandDescriptor" /> class.
		/// </summary>
		/// <param name="inCommandType">Type of the in command.</param>
		public ItemCommandDescriptor(Type inCommandType)
		{
			commandType = inCommandType;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemCommandDescriptor"/> class.
		/// </summary>
		/// <param name="inItemCommandDescriptor">The ItemCommandDescriptor instance to copy.</param>
		public ItemCommandDescriptor(ItemCommandDescriptor inItemCommandDescriptor)
			: base(inItemCommandDescriptor)
		{
			// Copies the type reference only; the command itself is resolved when needed.
			commandType = inItemCommandDescriptor.commandType;
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			ItemCommandDescriptor objAsItemCommandDescriptor = obj as ItemCommandDescriptor;
			if (objAsItemCommandDescriptor == null)
			{
				return false;
			}
			return Equals(objAsItemCommandDescriptor);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Get the related command.
		/// </summary>
		/// <returns>The related command.</returns>
		public ICommand GetCommand()
		{
			return ApplicationContext.Current.CommandFactory.GetCommand(commandType);
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public bool Equals(ItemCommandDescriptor other)
		{
			if (other == null)
			{
				return false;
			}

			// CommandType
			if (commandType != other.commandType)
			{
				return false;
			}

			return base.Equals(other);
		}

		// IKnownObject

		/// <inheritdoc/>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <inheritdoc/>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate
			{
				return new ItemCommandDescriptor();
			};
		}

		/// <inheritdoc/>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate (IReader reader)
			{
				return null;
			};
		}

		/// <inheritdoc/>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(ItemCommandDescriptor) };
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return new ItemCommandDescriptor(this);
		}
		#endregion
	}
}
