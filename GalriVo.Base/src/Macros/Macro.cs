/*
 * Serializable record of a command run: the command's full type name plus a list of macro actions.
 * To replay it, the name is resolved to a type through the application context and the macro is
 * handed to the command. State is carried both through data-contract attributes and through the
 * custom reader and writer, where actions are stored by reference. The macro acts as a single-item
 * file: its item queries return only itself, and it reports neither corruption nor a coordinate
 * system. Byte and stream loading and saving go through Editable with the File serializer type.
 */
using System;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Collections.Generic;
using GalriVo.Core.Types;
using GalriVo.Core.Geometry;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.UI.Views;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Macros
{
	/// <summary>
	/// GetKnownType supplies the extra types data-contract serialization may meet. This lets
	/// entries of the IMacroAction list be of any concrete type the known-object factory lists.
	/// </summary>
	[DataContract]
	[KnownType( "GetKnownType" )]
	public sealed class Macro : Editable, GalriVo.Core.RW.IFile, IMacro, IEquatable<Macro>
	{
		private string commandFullName;
		private List<IMacroAction> actions;

		public bool IsCorrupt
		{
			get
			{
				return false;
			}
		}

		public bool TryGetCoordinateSystem( out CoordinateSystem outCoordinateSystem )
		{
			// XY_Z is assigned only because an out parameter must be set. The false return tells
			// callers not to use it.
			outCoordinateSystem = CoordinateSystem.XY_Z;
			return false;
		}

		/// <summary>
		/// Determines whether the specified item has root item
		/// The Root item is the first item returned by the GetItems() method
		/// </summary>
		public bool HasRootItem
		{
			get
			{
				// RootItem is the first item returned by the GetItems() method
				return true;
			}
		}

		/// <summary>
		/// Gets the root item.
		/// The Root item is the first item returned by the GetItems() method
		/// </summary>
		public object GetRootItem()
		{
			// RootItem is the first item returned by the GetItems() method
			return this;
		}

		public IEnumerable<object> GetItems()
		{
			yield return this;
		}

		/// <summary>
		/// Needs an exact runtime type match, so a base type or interface yields nothing here.
		/// GetItems&lt;TItem&gt; instead uses an as-cast and does match those.
		/// </summary>
		public IEnumerable<object> GetItems( Type inType )
		{
			if( this.GetType() == inType )
			{
				yield return this;
			}
		}

		public IEnumerable<TItem> GetItems<TItem>() where TItem : class
		{
			var item = this as TItem;
			if( item != null )
			{
				yield return item;
			}
		}

		/// <summary>
		/// The macro is its only item: each set holds the macro when it is of that set's type.
		/// </summary>
		public void GetItems<TItem1>( out HashSet<TItem1> outItems1 ) where TItem1 : class
		{
			outItems1 = new HashSet<TItem1>( GetItems<TItem1>() );
		}

		/// <summary>
		/// Each set is filled on its own, so with TItem1 = Macro and TItem2 = object both sets hold
		/// this macro.
		/// </summary>
		public void GetItems<TItem1, TItem2>( out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2 )
			where TItem1 : class
			where TItem2 : class
		{
			GetItems( out outItems1 );
			GetItems( out outItems2 );
		}

		public void GetItems<TItem1, TItem2, TItem3>( out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3 )
			where TItem1 : class
			where TItem2 : class
			where TItem3 : class
		{
			GetItems( out outItems1 );
			GetItems( out outItems2 );
			GetItems( out outItems3 );
		}

		public void GetItems<TItem1, TItem2, TItem3, TItem4>( out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3, out HashSet<TItem4> outItems4 )
			where TItem1 : class
			where TItem2 : class
			where TItem3 : class
			where TItem4 : class
		{
			GetItems( out outItems1 );
			GetItems( out outItems2 );
			GetItems( out outItems3 );
			GetItems( out outItems4 );
		}

		#region RW Members

		[DataMember]
		public string CommandFullName
		{
			get
			{
				return commandFullName;
			}
			set
			{
				commandFullName = value;
			}
		}

		[DataMember]
		public List<IMacroAction> Actions
		{
			get
			{
				return actions;
			}
			set
			{
				actions = value;
			}
		}

		/// <summary>
		/// Exposes the same List instance as IList for IMacro callers, so changes through either
		/// view are shared.
		/// </summary>
		IList<IMacroAction> IMacro.Actions
		{
			get
			{
				return Actions;
			}
		}

		#endregion

		#region Constructor

		public Macro()
		{
			CommandFullName = null;
			// Capacity 10 only preallocates; the list starts empty.
			Actions = new List<IMacroAction>( 10 );
		}

		public Macro( ICommand inCommand )
		{
			// Stores the runtime type's full name, which ExecuteAsync later resolves back to a
			// type to find the command.
			CommandFullName = inCommand.GetType().GetTypeInfo().FullName;
			Actions = new List<IMacroAction>( 10 );
		}

		private Macro( IReader inReader )
			: base( inReader )
		{
			CommandFullName = inReader.ReadString( "CommandFullName" );
			// Actions are read as references. The first callback receives the list, and the second
			// stores each resolved action at its index in Actions. The second callback therefore
			// relies on the list from the first already being assigned.
			inReader.ReadByReferences<IMacroAction>(
				"Actions",
				this,
				l => Actions = l,
				( i, r ) => Actions[i] = r,
				PropertyModifications.Geometry
			);
		}

		public Macro( Macro inMacro )
			: this( inMacro, null )
		{
		}

		public Macro( Macro inMacro, CopyingInfos inInfos )
			: base( inMacro, inInfos )
		{
			this.CommandFullName = inMacro.CommandFullName;
			this.Actions = inMacro.Actions.Clone();
		}

		#endregion

		#region Equality Members

		public override string ToString()
		{
			return CommandFullName + " " + this.Actions.Concatenate( ',' );
		}

		/// <summary>
		/// An object that is not a Macro becomes null through the as-cast and compares unequal.
		/// </summary>
		public override bool Equals( object obj )
		{
			return this.Equals( obj as Macro );
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode( this );
		}

		#endregion

		#region Referenceable Members

		/// <summary>
		/// Yields the base's referenced items first, then each action in list order; a null Actions
		/// list adds nothing.
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach( var item in base.GetReferencedItems() )
			{
				yield return item;
			}

			if( this.Actions != null )
			{
				for( int i = 0; i < this.Actions.Count; ++i )
				{
					yield return this.Actions[i];
				}
			}
		}

		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach( var item in base.GetByReferenceItems() )
			{
				yield return item;
			}

			if( this.Actions != null )
			{
				for( int i = 0; i < this.Actions.Count; ++i )
				{
					// Each action is tied to the "Actions" property with the Geometry flag, the
					// same name and flag ReadByReferences uses when reading.
					yield return new ByReference( this.Actions[i], "Actions", PropertyModifications.Geometry );
				}
			}
		}

		#endregion

		#region RW Methods

		/// <summary>
		/// Returned by GetTypeIdentifier as the identity this type reports to the known-object
		/// system.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid( "6EA32868-3803-41C1-866B-DCB00324AA76" );

		/// <summary>
		/// The wrapping MemoryStream is disposed as soon as Editable.Load returns.
		/// </summary>
		public static Macro Load( byte[] inBuffer, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			using( var stream = new MemoryStream( inBuffer ) )
			{
				return Editable.Load<Macro>( stream, SerializerType.File, inCancellationToken, inProgress );
			}
		}

		public static Macro Load( Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			return Editable.Load<Macro>( inStream, SerializerType.File, inCancellationToken, inProgress );
		}

		public static GalriVo.Core.RW.IFileHeader LoadHeader( Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			return Editable.LoadHeader<Macro>( inStream, SerializerType.File, inCancellationToken, inProgress );
		}

		/// <summary>
		/// Writes into a growable MemoryStream and returns its bytes; the bool the stream save
		/// returns is not used here.
		/// </summary>
		public byte[] Save( CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			using( var stream = new MemoryStream() )
			{
				this.Save( stream, SerializerType.File, this.WriterOptions, inCancellationToken, inProgress );

				return stream.ToArray();
			}
		}

		public bool Save( Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			return this.Save( inStream, SerializerType.File, this.WriterOptions, inCancellationToken, inProgress );
		}

		#endregion

		#region IMacro Members

		/// <summary>
		/// Each early return ends the call without error and without running anything. That happens
		/// with no actions, an empty name, a name the context cannot resolve to a type, or a
		/// factory that gives no command. Only when all four are present does the command replay
		/// this macro.
		/// </summary>
		public async Task ExecuteAsync()
		{
			// If there is no Action, then no need to defer
			if( this.Actions == null || this.Actions.Count == 0 )
			{
				return;
			}

			// If there is no command name, then no need to defer
			if( string.IsNullOrEmpty( this.CommandFullName ) )
			{
				return;
			}

			var macroType = ApplicationContext.Current.GetType( this.CommandFullName );
			// If there is no command type, then no need to defer
			if( macroType == null )
			{
				return;
			}

			var command = ApplicationContext.Current.CommandFactory.Get( macroType );
			// If there is no command instance, then no need to defer
			if( command == null )
			{
				return;
			}

			await command.ExecuteMacroAsync( this ).ConfigureAwait( false );
		}

		/// <summary>
		/// True once any action reports a file; an empty or null list gives false.
		/// </summary>
		public bool ContainsFile
		{
			get
			{
				if( this.Actions == null )
				{
					return false;
				}
				else
				{
					for( int i = 0; i < this.Actions.Count; ++i )
					{
						if( this.Actions[i].ContainsFile )
						{
							return true;
						}
					}
					return false;
				}
			}
		}

		public bool IsLoaded
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Combines every action's writer flags with OR, so flags A and B from two actions give A|B
		/// and no actions give None. Both Save overloads pass the result to the serializer.
		/// </summary>
		private WriterOptions WriterOptions
		{
			get
			{
				var options = WriterOptions.None;

				if( this.Actions == null )
				{
					return options;
				}
				else
				{
					for( int i = 0; i < this.Actions.Count; ++i )
					{
						options |= this.Actions[i].WriterOptions;
					}
					return options;
				}
			}
		}

		#endregion

		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#region IEquatable

		/// <summary>
		/// A null other is unequal. Names compare ordinally, so case matters and two null names
		/// match. Actions then compare through ListEquals.
		/// </summary>
		public bool Equals( Macro other )
		{
			if( other == null )
			{
				return false;
			}

			if( !string.Equals( this.CommandFullName, other.CommandFullName, StringComparison.Ordinal ) )
			{
				return false;
			}

			if( !this.Actions.ListEquals( other.Actions ) )
			{
				return false;
			}

			return true;
		}

		#endregion

		#region IKnownObject Members

		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new Macro();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return ( reader ) => new Macro( reader );
		}

		/// <summary>
		/// Gets the known types: all the class that inherite from this class and "this" type.
		/// </summary>
		/// <returns>System.Type[].</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof( Macro ) };
		}

		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			return new Macro( this );
		}

		#endregion

		#region ICopyable Members

		public override object Copy( CopyingInfos inInfos )
		{
			return new Macro( this, inInfos );
		}

		#endregion

		#region Writable

		/// <summary>
		/// Writes the base part, then the name, then the actions by reference, and returns the sum
		/// of the sizes each write reports. ReadRaw and the reader constructor read in this same
		/// order.
		/// </summary>
		protected override long WriteRaw( IWriter inWriter )
		{
			long size = base.WriteRaw( inWriter );
			size += inWriter.WriteString( "CommandFullName", ref commandFullName );
			size += inWriter.WriteByReferences( "Actions", actions );
			return size;
		}

		#endregion

		#region Readable

		protected override void ReadRaw( IReader inReader )
		{
			base.ReadRaw( inReader );
			commandFullName = inReader.ReadString( "CommandFullName" );
			inReader.ReadByReferences<IMacroAction>(
				"Actions",
				this,
				l => actions = l,
				( i, r ) => actions[i] = r,
				PropertyModifications.Geometry
			);
		}

		#endregion
	}
}
