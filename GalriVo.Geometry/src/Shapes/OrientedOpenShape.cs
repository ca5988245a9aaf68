/*
 * Represents an open shape that has its own face list plus a link to another OpenShape and a
 * reversed flag, which IsShellReversed returns in place of OpenShape's false. Both properties
 * follow the same pattern: a public property calls a setter with undo/redo, a Raw setter writes
 * the field directly, and WriteRaw, ReadRaw and the reader constructor handle the base fields
 * first, then Shape, then IsReversed. Equals compares the linked shape with !=, while IsSimilar
 * compares it with Editable.AreSimilar. Mesh making goes to WithFacesShapeBrepMeshMaker whatever
 * the faces are.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Scenes;
using L = GalriVo.Geometry.Properties.Resources;

namespace GalriVo.Geometry.Shapes
{
	/// <summary> OrientedOpenShape class. </summary>
	[DataContract]
	[KnownType( "GetKnownType" )]
	[DebuggerDisplay( "OrientedOpenShape '{UserName}'" )]
	public sealed class OrientedOpenShape : OpenShape, IEquatable<OrientedOpenShape>
	{
		/// <summary> TypeIdentifier. </summary>
		static private readonly Guid TypeIdentifier = new Guid( "8AAA50BA-9574-4C39-B4B1-E970D6825909" );

		/// <summary> Shape property modifications. </summary>
		private const PropertyModifications ShapePM = PropertyModifications.Geometry;

		/// <summary> IsReversed property modifications. </summary>
		private const PropertyModifications IsReversedPM = PropertyModifications.Geometry;

		/// <summary> Shape. </summary>
		private OpenShape shape = null;

		/// <summary> IsReversed. </summary>
		private bool isReversed = false;

		/// <summary> Shape. </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public OpenShape Shape
		{
			get { return shape; }
			set { SetShape( value, true ); }
		}

		/// <summary> Set Shape with udr. </summary>
		public void SetShape( OpenShape inValue, bool inManageUndoRedo )
		{
			// SetAddress receives the old value, the new one and a lambda that stores the field
			// and raises the change with ShapePM; unlike BlockFrame's setter, no modification
			// flags are passed to the helper itself.
			SetAddress( shape, inValue,
				( v ) => { shape = v; OnPropertyChanged( "Shape", ShapePM ); },
				"Shape", inManageUndoRedo );
		}

		/// <summary> Set Shape raw. </summary>
		public void SetShapeRaw( OpenShape inValue )
		{
			// Skips undo/redo and change notification, so callers must handle those themselves.
			shape = inValue;
		}

		/// <summary> ShapeId. </summary>
		[DataMember]
		public int ShapeId
		{
			// A missing shape is stored as -1; otherwise the linked shape's RefId is what gets
			// serialized.
			get { return ( shape == null ) ? -1 : shape.RefId; }
			set
			{
				// The id is turned back into an object by ResolveAddress, which stores it through
				// the lambda with a cast to OpenShape.
				ResolveAddress( value, shape,
					( r ) => { shape = ( OpenShape )r; }, "Shape" );
			}
		}

		/// <summary> IsReversed. </summary>
		[BooleanParameterType( Name = "OrientedOpenShape_IsReversed", ResourceType=typeof(L))]
		[DataMember( EmitDefaultValue=false )]
		public bool IsReversed
		{
			get { return isReversed; }
			set { SetIsReversed( value, true ); }
		}

		/// <summary> Set IsReversed with udr. </summary>
		public void SetIsReversed( bool inValue, bool inManageUndoRedo )
		{
			// Same pattern as SetShape, but for a plain value, so no address resolution is
			// involved.
			this.SetValue( isReversed, inValue,
				( v ) => { isReversed = v; OnPropertyChanged( "IsReversed", IsReversedPM ); },
				"IsReversed", inManageUndoRedo );
		}

		/// <summary> Set IsReversed raw. </summary>
		public void SetIsReversedRaw( bool inValue )
		{
			// Like SetShapeRaw, this bypasses undo/redo and OnPropertyChanged.
			isReversed = inValue;
		}

		#region Constructors and Destructor

		/// <summary> Default constructor. </summary>
		public OrientedOpenShape()
			: base()
		{
			// Resets both fields to the same values as their initializers.
			shape = null;
			isReversed = false;
		}

		/// <summary> Constructor with references and names. </summary>
		public OrientedOpenShape( Color inColor, List<Face> inFaceList,
			OpenShape inShape, bool inIsReversed ) : base( inColor, inFaceList )
		{
			shape = inShape;
			isReversed = inIsReversed;
		}

		/// <summary> Constructor for deserialization. </summary>
		private OrientedOpenShape( IReader inReader ) : base( inReader )
		{
			// Must read in the same order that WriteRaw writes: base data, then Shape, then
			// IsReversed.
			inReader.ReadAddress<OpenShape>( "Shape", this, ( r ) => { shape = r; } );
			isReversed = inReader.ReadBool( "IsReversed" );
		}

		/// <summary> Copy constructor. </summary>
		public OrientedOpenShape( OrientedOpenShape inOrientedOpenShape ) : this( inOrientedOpenShape, null ) { }

		/// <summary> Copy constructor with copying infos. </summary>
		public OrientedOpenShape( OrientedOpenShape inOrientedOpenShape, CopyingInfos inInfos ) : base( inOrientedOpenShape, inInfos )
		{
			// Without copying infos, as in Clone, the copy shares the same linked shape; with
			// infos, a non-null linked shape is copied through inInfos.Copy.
			shape = ( inInfos == null || inOrientedOpenShape.shape == null )
				? inOrientedOpenShape.shape : inInfos.Copy( inOrientedOpenShape.shape );
			isReversed = inOrientedOpenShape.isReversed;
		}

		#endregion

		#region IEquatable Members

		/// <summary> Determines whether the specified object is equal to the current object. </summary>
		/// <remarks> This method searches first for interface <see cref="IEquatable{T}"/>. </remarks>
		public override bool Equals( object obj ) { return Equals( obj as OrientedOpenShape ); }

		#endregion

		/// <inheritdoc />
		public override void Unreference( bool inManageUndoRedo )
		{
			// Clears the link through the undo-aware setter before the base class drops its own
			// references.
			SetShape( null, inManageUndoRedo );
			base.Unreference( inManageUndoRedo );
		}

		/// <inheritdoc />
		public override bool IsShellReversed()
		{
			// This flag is what makes the shape reversed; OpenShape itself always answers false.
			return isReversed;
		}

		/// <summary> Create the mesh maker. </summary>
		public override IMeshMaker CreateMeshMaker( MeshMakerParameter inParameters, ISceneObject inOwner )
		{
			// Unlike OpenShape, there is no faceted-brep check, so even faces without surfaces go
			// to WithFacesShapeBrepMeshMaker.
			return new WithFacesShapeBrepMeshMaker( inParameters, inOwner, this );
		}

		#region IEditable Members

		/// <inheritdoc />
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach ( IEditable vSub in base.GetReferencedItems() )
				yield return vSub;
			// A null link is not yielded, so callers only ever see real items.
			if ( shape != null )
				yield return shape;
		}

		#endregion

		#region ISimilar Members

		/// <inheritdoc />
		public override bool IsSimilar( object inOther )
		{
			OrientedOpenShape vOther = inOther as OrientedOpenShape;
			if ( vOther == null )
				return false;

			// Similarity recurses into the linked shapes rather than requiring the same instance.
			if ( !Editable.AreSimilar( shape, vOther.shape ) )
				return false;
			if ( isReversed != vOther.isReversed )
				return false;
			return base.IsSimilar( vOther );
		}

		#endregion

		#region IEquatable<T> Members

		/// <inheritdoc />
		public bool Equals( OrientedOpenShape other )
		{
			if ( other == null )
				return false;

			// Stricter than IsSimilar: the linked shape is compared with != here, not with
			// Editable.AreSimilar.
			if ( shape != other.shape )
				return false;
			if ( isReversed != other.isReversed )
				return false;

			return base.Equals( other );
		}

		#endregion

		#region IEqualisable Members

		/// <inheritdoc />
		public override bool Equalise( object inOther )
		{
			OrientedOpenShape vOther = inOther as OrientedOpenShape;
			if ( vOther == null )
				return false;

			bool vRes = false;

			// Differences are copied through the public properties, so each change goes through
			// undo/redo and raises OnPropertyChanged.
			if ( shape != vOther.shape )
			{
				Shape = vOther.shape;
				vRes = true;
			}
			if ( isReversed != vOther.isReversed )
			{
				IsReversed = vOther.isReversed;
				vRes = true;
			}

			// The non-short-circuit | makes base.Equalise run even when this level already changed
			// something.
			return vRes | base.Equalise( inOther );
		}

		#endregion

		#region IKnownObject Members

		/// <summary> Query known types. </summary>
		[Preserve]
		static private IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <inheritdoc />
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <inheritdoc />
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => { return new OrientedOpenShape(); };
		}

		/// <inheritdoc />
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return ( reader ) => { return new OrientedOpenShape( reader ); };
		}

		/// <inheritdoc />
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof( OrientedOpenShape ) };
		}

		#endregion

		#region ICloneable Members

		/// <inheritdoc />
		public override object Clone()
		{
			return new OrientedOpenShape( this );
		}

		#endregion

		#region ICopyable Members

		/// <inheritdoc />
		public override object Copy( CopyingInfos inInfos )
		{
			return new OrientedOpenShape( this, inInfos );
		}

		#endregion

		#region IReplaceable Members

		/// <inheritdoc />
		public override bool Replace( object inOther, ReplacingInfos inInfos )
		{
			// A different type is rejected outright, so the base never replaces from a
			// non-oriented shape.
			OrientedOpenShape vOther = inOther as OrientedOpenShape;
			if ( vOther == null )
				return false;
			return base.Replace( vOther, inInfos );
		}

		/// <inheritdoc />
		public override bool ReplaceReference( IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos )
		{
			// inInfos.Replace gets the current link and the undo-aware setter; its result is
			// combined with | so the base still replaces its own references.
			bool vRes = inInfos.Replace( this, shape, inOld, inNew, ( v, b ) => SetShape( v, b ) );
			return vRes | base.ReplaceReference( inOld, inNew, inInfos );
		}

		#endregion

		#region IWritable Members

		/// <inheritdoc />
		protected override long WriteRaw( IWriter inWriter )
		{
			long vWritten = base.WriteRaw( inWriter );
			// Written after the base data and before IsReversed; ReadRaw and the reader
			// constructor depend on this order.
			vWritten += inWriter.WriteAddress( "Shape", shape );
			vWritten += inWriter.WriteBool( "IsReversed", isReversed );
			return vWritten;
		}

		#endregion

		#region IReadable Members

		/// <inheritdoc />
		protected override void ReadRaw( IReader inReader )
		{
			base.ReadRaw( inReader );
			inReader.ReadAddress<OpenShape>( "Shape", this, ( r ) => { shape = r; } );
			isReversed = inReader.ReadBool( "IsReversed" );
		}

		#endregion
	} // OrientedOpenShape class
} // GalriVo.Geometry.Shapes namespace
