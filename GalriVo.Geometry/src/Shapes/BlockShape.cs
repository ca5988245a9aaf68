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
using GalriVo.Geometry.Surfaces;
using L = GalriVo.Geometry.Properties.Resources;

namespace GalriVo.Geometry.Shapes
{
	/// <summary> BlockShape class. </summary>
	[DataContract]
	[KnownType( "GetKnownType" )]
	[DebuggerDisplay( "BlockShape '{UserName}'" )]
	public class BlockShape : ExactShape, IBlockShape, IEquatable<BlockShape>
	{
		/// <summary> TypeIdentifier. </summary>
		static private readonly Guid TypeIdentifier = new Guid( "CB7688BA-FF16-4246-8A8C-04101A4D3DB8" );

		/// <summary> BlockFrame property modifications. </summary>
		private const PropertyModifications BlockFramePM = PropertyModifications.Geometry;

		/// <summary> LengthX property modifications. </summary>
		private const PropertyModifications LengthXPM = PropertyModifications.Geometry;

		/// <summary> LengthY property modifications. </summary>
		private const PropertyModifications LengthYPM = PropertyModifications.Geometry;

		/// <summary> LengthZ property modifications. </summary>
		private const PropertyModifications LengthZPM = PropertyModifications.Geometry;

		/// <summary> BlockFrame. </summary>
		private FrameRef blockFrame = null;

		/// <summary> LengthX. </summary>
		private double lengthX = 0;

		/// <summary> LengthY. </summary>
		private double lengthY = 0;

		/// <summary> LengthZ. </summary>
		private double lengthZ = 0;

		/// <summary> BlockFrame. </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public FrameRef BlockFrame
		{
			get { return blockFrame; }
			set { SetBlockFrame( value, true ); }
		}

		/// <summary> Set BlockFrame with udr. </summary>
		public void SetBlockFrame( FrameRef inValue, bool inManageUndoRedo )
		{
			// This goes through SetByReference, not SetValue, because the frame is a shared
			// referenced object and its back-references must follow the change.
			SetByReference( blockFrame, inValue,
				( v ) => { blockFrame = v; OnPropertyChanged( "BlockFrame", BlockFramePM ); },
				"BlockFrame", BlockFramePM, inManageUndoRedo );
		}

		/// <summary> Set BlockFrame raw. </summary>
		public void SetBlockFrameRaw( FrameRef inValue )
		{
			// The raw setter updates back-references directly and records no undo step, and it
			// raises no property change.
			this.ModifyBackReferencesRaw( blockFrame, inValue, "BlockFrame", BlockFramePM );
			blockFrame = inValue;
		}

		/// <summary> BlockFrameId. </summary>
		[DataMember( Name = "BlockFrId" )]
		public int BlockFrameId
		{
			// A missing frame is written as -1, which the setter below hands back to
			// ResolveReference on load.
			get { return ( blockFrame == null ) ? -1 : blockFrame.RefId; }
			set
			{
				// Loading restores the frame from its saved id; a value of -1 stands for no frame,
				// as written by the getter above.
				ResolveReference( value, blockFrame,
					( r ) => { blockFrame = ( FrameRef )r; }, "BlockFrame", BlockFramePM );
			}
		}

		/// <summary> LengthX. </summary>
		[LengthParameterType( Name = "BlockShape_LengthX", ResourceType=typeof(L))]
		[DataMember( Name = "LX" )]
		public double LengthX
		{
			get { return lengthX; }
			set { SetLengthX( value, true ); }
		}

		/// <summary> Set LengthX with udr. </summary>
		public void SetLengthX( double inValue, bool inManageUndoRedo )
		{
			this.SetValue( lengthX, inValue,
				( v ) => { lengthX = v; OnPropertyChanged( "LengthX", LengthXPM ); },
				"LengthX", inManageUndoRedo );
		}

		/// <summary> LengthY. </summary>
		[LengthParameterType( Name = "BlockShape_LengthY", ResourceType=typeof(L))]
		[DataMember( Name = "LY" )]
		public double LengthY
		{
			get { return lengthY; }
			set { SetLengthY( value, true ); }
		}

		/// <summary> Set LengthY with udr. </summary>
		public void SetLengthY( double inValue, bool inManageUndoRedo )
		{
			this.SetValue( lengthY, inValue,
				( v ) => { lengthY = v; OnPropertyChanged( "LengthY", LengthYPM ); },
				"LengthY", inManageUndoRedo );
		}

		/// <summary> LengthZ. </summary>
		[LengthParameterType( Name = "BlockShape_LengthZ", ResourceType=typeof(L))]
		[DataMember( Name = "LZ" )]
		public double LengthZ
		{
			get { return lengthZ; }
			set { SetLengthZ( value, true ); }
		}

		/// <summary> Set LengthZ with udr. </summary>
		public void SetLengthZ( double inValue, bool inManageUndoRedo )
		{
			this.SetValue( lengthZ, inValue,
				( v ) => { lengthZ = v; OnPropertyChanged( "LengthZ", LengthZPM ); },
				"LengthZ", inManageUndoRedo );
		}

		#region Constructors and Destructor

		/// <summary> Default constructor. </summary>
		public BlockShape() : this( Color.White, new BasicFrameRef( GalriVo.Base.Geometry.Frame.OXYZ ), 0.1, 0.2, 0.3 ) { }

		/// <summary> Constructor with references and names. </summary>
		public BlockShape( Color inColor, FrameRef inBlockFrame,
			double inLengthX, double inLengthY, double inLengthZ ) : base( inColor, CreateFaces( inBlockFrame, inLengthX, inLengthY, inLengthZ ) )
		{
			// The base constructor has already built the faces from these same arguments, so the
			// fields must stay in step with them.
			blockFrame = inBlockFrame;
			lengthX = inLengthX;
			lengthY = inLengthY;
			lengthZ = inLengthZ;
		}

		/// <summary>
		/// Six faces are built, in the order of BlockMeshMaker's face ids: for each of Vz, Vy and Vx,
		/// the plane through the frame origin facing back along it, then the plane shifted by the
		/// length along it, facing along it. For LengthZ = 0.3 the second plane lies 0.3 above the
		/// first along Vz.
		/// </summary>
		private static List<Face> CreateFaces( FrameRef inBlockFrame, double inLengthX, double inLengthY, double inLengthZ )
		{
			// The capacity of 8 is only a size hint; six faces are added.
			List<Face> vRes = new List<Face>( 8 );
			// The faces are built from the frame given to the constructor, so later changes to
			// LengthX, LengthY, LengthZ or BlockFrame do not rebuild this face list.
			Frame vFrame = inBlockFrame.Fr;
			vRes.Add( new SurfaceFace( new PlanarSurface( true, new BasicFrameRef( vFrame ) ) ) );
			// vFrame is changed after the first face has been made from it, so the order of these
			// two steps decides which plane lies at the origin.
			vFrame.Po += vFrame.Vz * inLengthZ;
			vRes.Add( new SurfaceFace( new PlanarSurface( false, new BasicFrameRef( vFrame ) ) ) );
			// The side planes take Vy, then Vx, as their normal, turning the axes of the frame.
			Frame vSide = new Frame( inBlockFrame.Fr.Po, vFrame.Vz, vFrame.Vx, vFrame.Vy );
			vRes.Add( new SurfaceFace( new PlanarSurface( true, new BasicFrameRef( vSide ) ) ) );
			vSide.Po += vSide.Vz * inLengthY;
			vRes.Add( new SurfaceFace( new PlanarSurface( false, new BasicFrameRef( vSide ) ) ) );
			vSide = new Frame( inBlockFrame.Fr.Po, vFrame.Vy, vFrame.Vz, vFrame.Vx );
			vRes.Add( new SurfaceFace( new PlanarSurface( true, new BasicFrameRef( vSide ) ) ) );
			vSide.Po += vSide.Vz * inLengthX;
			vRes.Add( new SurfaceFace( new PlanarSurface( false, new BasicFrameRef( vSide ) ) ) );
			return vRes;
		}

		/// <summary> Constructor for deserialization. </summary>
		protected BlockShape( IReader inReader ) : base( inReader )
		{
			// The read order (frame, then the three lengths) must match the order used in
			// WriteRaw.
			inReader.ReadByReference<FrameRef>( "BlockFrame", this, ( r ) => { blockFrame = r; }, BlockFramePM );
			lengthX = inReader.ReadDouble( "LengthX" );
			lengthY = inReader.ReadDouble( "LengthY" );
			lengthZ = inReader.ReadDouble( "LengthZ" );
		}

		/// <summary> Copy constructor. </summary>
		public BlockShape( BlockShape inBlockShape ) : this( inBlockShape, null ) { }

		/// <summary> Copy constructor with copying infos. </summary>
		public BlockShape( BlockShape inBlockShape, CopyingInfos inInfos ) : base( inBlockShape, inInfos )
		{
			// Without copying infos, the copy shares the same frame object. With them, the frame
			// is copied through the infos so that shared frames map to a single copy.
			blockFrame = ( inInfos == null ) ? inBlockShape.blockFrame
				: ( inBlockShape.blockFrame == null ? null : inInfos.Copy( inBlockShape.blockFrame ) );
			lengthX = inBlockShape.lengthX;
			lengthY = inBlockShape.lengthY;
			lengthZ = inBlockShape.lengthZ;
		}

		#endregion

		#region IEquatable Members

		/// <summary> Determines whether the specified object is equal to the current object. </summary>
		/// <remarks> This method searches first for interface <see cref="IEquatable{T}"/>. </remarks>
		public override bool Equals( object obj ) { return Equals( obj as BlockShape ); }

		#endregion

		/// <inheritdoc />
		public override Range3D ComputeBox()
			=> new Range3D( 0.0, lengthX, 0.0, lengthY, 0.0, lengthZ ).ToAbsolute( blockFrame.Fr );

		/// <inheritdoc />
		public override void Unreference( bool inManageUndoRedo )
		{
			// The frame is released before the base class releases its own references, so that
			// undo records the two changes in this order.
			SetBlockFrame( null, inManageUndoRedo );
			base.Unreference( inManageUndoRedo );
		}

		#region IEditable Members

		/// <inheritdoc />
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach ( IEditable vSub in base.GetReferencedItems() )
				yield return vSub;
			if ( blockFrame != null )
				yield return blockFrame;
		}

		/// <inheritdoc />
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach ( ByReference vSub in base.GetByReferenceItems() )
				yield return vSub;
			if ( blockFrame != null )
				yield return new ByReference( blockFrame, "BlockFrame", BlockFramePM );
		}

		#endregion

		/// <inheritdoc />
		public override IMeshMaker CreateMeshMaker( MeshMakerParameter inParameters, ISceneObject inOwner )
		{
			return new BlockMeshMaker( inParameters, inOwner, this );
		}

		#region ISimilar Members

		/// <inheritdoc />
		public override bool IsSimilar( object inOther )
		{
			BlockShape vOther = inOther as BlockShape;
			if ( vOther == null )
				return false;
			// Similarity compares the frames by content, whereas Equals compares them by identity.
			if ( !Editable.AreSimilar( blockFrame, vOther.blockFrame ) )
				return false;
			// The lengths are compared with an absolute tolerance of 1e-9, so values that differ
			// by rounding noise still count as equal.
			if ( !lengthX.EqualsWithTol( vOther.lengthX, 1e-9 ) )
				return false;
			if ( !lengthY.EqualsWithTol( vOther.lengthY, 1e-9 ) )
				return false;
			if ( !lengthZ.EqualsWithTol( vOther.lengthZ, 1e-9 ) )
				return false;
			return base.IsSimilar( vOther );
		}

		#endregion

		#region IEquatable<T> Members

		/// <inheritdoc />
		public bool Equals( BlockShape other )
		{
			if ( other == null )
				return false;

			// Equality needs the very same frame object; an identical but separate frame does not
			// count as equal.
			if ( blockFrame != other.blockFrame )
				return false;
			if ( !lengthX.EqualsWithTol( other.lengthX, 1e-9 ) )
				return false;
			if ( !lengthY.EqualsWithTol( other.lengthY, 1e-9 ) )
				return false;
			if ( !lengthZ.EqualsWithTol( other.lengthZ, 1e-9 ) )
				return false;

			return base.Equals( other );
		}

		#endregion

		#region IEqualisable Members

		/// <inheritdoc />
		public override bool Equalise( object inOther )
		{
			BlockShape vOther = inOther as BlockShape;
			if ( vOther == null )
				return false;

			bool vRes = false;

			if ( blockFrame != vOther.blockFrame )
			{
				// The public setters are used here so that each change is recorded for undo.
				BlockFrame = vOther.blockFrame;
				vRes = true;
			}
			if ( !lengthX.EqualsWithTol( vOther.lengthX, 1e-9 ) )
			{
				LengthX = vOther.lengthX;
				vRes = true;
			}
			if ( !lengthY.EqualsWithTol( vOther.lengthY, 1e-9 ) )
			{
				LengthY = vOther.lengthY;
				vRes = true;
			}
			if ( !lengthZ.EqualsWithTol( vOther.lengthZ, 1e-9 ) )
			{
				LengthZ = vOther.lengthZ;
				vRes = true;
			}

			// A non-short-circuit OR is used so that base.Equalise always runs, even when this
			// level has already changed something.
			return vRes | base.Equalise( inOther );
		}

		#endregion

		#region IKnownObject Members

		/// <summary> Query known types. </summary>
		[Preserve]
		static private IEnumerable<Type> GetKnownType()
		{
			// Serialization asks for this list through the KnownType attribute, so it must name
			// every type the factory can create.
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
			return () => { return new BlockShape(); };
		}

		/// <inheritdoc />
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return ( reader ) => { return new BlockShape( reader ); };
		}

		/// <inheritdoc />
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof( BlockShape ) };
		}

		#endregion

		#region ICloneable Members

		/// <inheritdoc />
		public override object Clone()
		{
			return new BlockShape( this );
		}

		#endregion

		#region ICopyable Members

		/// <inheritdoc />
		public override object Copy( CopyingInfos inInfos )
		{
			return new BlockShape( this, inInfos );
		}

		#endregion

		#region IWritable Members

		/// <inheritdoc />
		protected override long WriteRaw( IWriter inWriter )
		{
			long vWritten = base.WriteRaw( inWriter );
			// The frame is written by reference, not inline, and the field order must match
			// ReadRaw and the reader constructor.
			vWritten += inWriter.WriteByReference( "BlockFrame", blockFrame );
			vWritten += inWriter.WriteDouble( "LengthX", lengthX );
			vWritten += inWriter.WriteDouble( "LengthY", lengthY );
			vWritten += inWriter.WriteDouble( "LengthZ", lengthZ );
			return vWritten;
		}

		#endregion

		#region IReadable Members

		/// <inheritdoc />
		protected override void ReadRaw( IReader inReader )
		{
			// The base fields come first so that the layout matches WriteRaw.
			base.ReadRaw( inReader );
			inReader.ReadByReference<FrameRef>( "BlockFrame", this, ( r ) => { blockFrame = r; }, BlockFramePM );
			lengthX = inReader.ReadDouble( "LengthX" );
			lengthY = inReader.ReadDouble( "LengthY" );
			lengthZ = inReader.ReadDouble( "LengthZ" );
		}

		#endregion
	} // BlockShape class
} // GalriVo.Geometry.Shapes namespace
