using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Axes
{
	/// <summary>
	/// Provides a basic macroAction for an <see cref="BasicAxis"/>.
	/// </summary>
	[DataContract]
	[KnownType( "GetKnownType" )]
	public class BasicAxisMacroAction : SceneObjectMacroAction<IAxisReferenceable>, IAxisMacroAction
	{
		/// <summary>
		/// Persisted type identity used by the known-object factory; changing it stops saved macro
		/// actions of this type from being matched on load.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("D25A8616-E56B-4E2D-A7A4-195028E19D86");

		private Axis axis;

		#region Public Interface
		#region Properties

		/// <summary>
		/// Gets or sets the axis.
		/// </summary>
		/// <value>The axis.</value>
		public Axis Axis
		{
			set { this.axis = value; }
			get { return this.axis; }
		}

		#endregion
		#endregion

		#region Constructors / Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicAxisMacroAction"/> class.
		/// </summary>
		public BasicAxisMacroAction()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicAxisMacroAction" /> class.
		/// </summary>
		/// <param name="inSceneObject">The <see cref="BasicAxis"/>.</param>
		public BasicAxisMacroAction( BasicAxis inSceneObject )
			: base( inSceneObject )
		{
			// Only the axis value is captured; the macro action keeps no link back to the scene
			// object it was built from.
			this.axis = inSceneObject.Axis;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicAxisMacroAction" /> class.
		/// </summary>
		/// <param name="inReader">The <see cref="IReader"/>.</param>
		public BasicAxisMacroAction( IReader inReader )
			: base( inReader )
		{
			// The key "Axis" must match the one used in WriteRaw, or a saved action cannot be read
			// back.
			this.axis = inReader.ReadReadableStruct<Axis>( "Axis" );
		}

		/// <summary>
		/// Initializes a new instance of a new <see cref="BasicAxisMacroAction"/> from the given <see cref="BasicAxisMacroAction"/>.
		/// </summary>
		/// <param name="inBasicAxisMacroAction">The basic axis macro action to copy.</param>
		public BasicAxisMacroAction( BasicAxisMacroAction inBasicAxisMacroAction )
			: this( inBasicAxisMacroAction, null )
		{
		}

		/// <summary>
		/// Initializes a new instance of a new <see cref="BasicAxisMacroAction"/> from the given <see cref="BasicAxisMacroAction"/>.
		/// </summary>
		/// <param name="inBasicAxisMacroAction">The basic axis macro action to copy.</param>
		/// <param name="inInfos">The <see cref="CopyingInfos"/>.</param>
		public BasicAxisMacroAction( BasicAxisMacroAction inBasicAxisMacroAction, CopyingInfos inInfos )
			: base( inBasicAxisMacroAction, inInfos )
		{
			// Axis is assigned field to field, so a copy never reads the source's geometry through
			// its scene object.
			this.axis = inBasicAxisMacroAction.axis;
		}

		#endregion

		/// <summary>
		/// Gets a new scene object.
		/// </summary>
		/// <param name="inDocument">The parent document.</param>
		/// <returns>The scene object.</returns>
		public ConstructionAxis GetSceneObject( IDocument inDocument )
		{
			// Rebuilds a fresh BasicAxis in the given document from this action, so replaying the
			// macro does not reuse the recorded object.
			return new BasicAxis( inDocument, this );
		}


		#region Public Interface of Object

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise false.</returns>
		public override bool Equals( object obj )
		{
			return this.Equals( obj as BasicAxisMacroAction );
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>The hash code for the current object.</returns>
		public override int GetHashCode()
		{
			// Equals compares the axis with the tolerant CoincidesWith test, so the hash cannot
			// depend on the axis values; a per-type constant keeps equal actions hashing alike.
			return TypeIdentifier.GetHashCode();
		}
		#endregion
		#region Public Interface of IEquatable<BasicAxisMacroAction>

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise false.</returns>
		public bool Equals( BasicAxisMacroAction other )
		{
			if( other == null )
			{
				return false;
			}
			// The axis is tested with CoincidesWith rather than field equality, so equality
			// follows that geometric test with its second argument set to true.
			if( !this.axis.CoincidesWith( other.axis, true ) )
			{
				return false;
			}
			return base.Equals( other );
		}
		#endregion
		#region Private Class Methods

		/// <summary>
		/// Preserve keeps this method from being stripped, because it is found only by name through
		/// the KnownType attribute.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Every type the factory knows is reported to the data contract serializer, so nested
			// actions of any registered type can be deserialized.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion
		#region Public Interface to implement

		// From IIdentifiable.
		/// <summary>
		/// Gets the type identifier of <see cref="BasicAxisMacroAction"/>.
		/// </summary>
		/// <returns>The <see cref="Guid"/> of <see cref="BasicAxisMacroAction"/>.</returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		// From IKnownObject.
		/// <summary>
		/// Gets the delegate to instantiate an empty <see cref="BasicAxisMacroAction"/>.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new BasicAxisMacroAction();
		}

		// From IKnownObject.
		/// <summary>
		/// Gets the delegate to instanciate a <see cref="BasicAxisMacroAction"/> from a <see cref="IReader"/>.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new BasicAxisMacroAction( reader );
		}

		// From IKnownObject.
		/// <summary>
		/// Gets the list of known types.
		/// </summary>
		/// <returns>The known type list.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[]
			{
				typeof( BasicAxisMacroAction ),
			};
		}
		#endregion
		#region Public Interface of ICloneable

		// From ICloneable.
		/// <summary>
		/// Clones the current <see cref="BasicAxisMacroAction"/>.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone()
		{
			return new BasicAxisMacroAction( this );
		}
		#endregion
		#region Public Interface of ICopyable;

		// From ICopyable
		/// <summary>
		/// Copies the current <see cref="BasicAxisMacroAction"/>.
		/// </summary>
		/// <param name="inInfos">The <see cref="CopyingInfos"/>.</param>
		/// <returns>The copy.</returns>
		public override object Copy( CopyingInfos inInfos )
		{
			return new BasicAxisMacroAction( this,
				inInfos );
		}
		#endregion
		#region Protected Interface

		// From ReferenceableEditable.
		/// <summary>
		/// Writes the <see cref="BasicAxisMacroAction"/>'s data in an <see cref="IWriter"/>.
		/// </summary>
		/// <param name="inWriter">The <see cref="IWriter"/> where to write the object's data.</param>
		protected override long WriteRaw( IWriter inWriter )
		{
			// The base data is written first, and ReadRaw reads it first; both methods must keep
			// the same order.
			long length = base.WriteRaw( inWriter );

			// The struct is passed by ref, so the field itself is handed to the writer.
			length += inWriter.WriteWritableStruct<Axis>( "Axis", ref this.axis );

			return length;
		}

		// From SpaceReferenceableEditable.
		/// <summary>
		/// Reads the <see cref="BasicAxisMacroAction"/>'s data from an <see cref="IReader"/>.
		/// </summary>
		/// <param name="inReader">The <see cref="IReader"/> from which to read the object's data.</param>
		protected override void ReadRaw( IReader inReader )
		{
			// The base data must be read before the axis to mirror the order of WriteRaw.
			base.ReadRaw( inReader );

			this.axis = inReader.ReadReadableStruct<Axis>( "Axis" );
		}
		#endregion
	}
}
