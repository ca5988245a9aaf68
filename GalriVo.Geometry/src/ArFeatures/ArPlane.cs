using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Surfaces;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.ArFeatures
{
	/// <summary>
	/// Classe représentant un élément de reconnaissance terrain de type plan.
	/// </summary>
	[DebuggerDisplay("ArPlane '{UserName}'")]
	[KnownType("GetKnownType")]
	[DataContract]
	public class ArPlane : ExactShape, IArPlane, IEquatable<ArPlane>
	{
		#region Fields

		/// <summary>
		/// Couleur par défaut utilisée à la construction des instances.<br/>
		/// vert (0, 128, 0), opacité 20%
		/// </summary>
		public static readonly Color DefaultColor = new( 0, 128, 0, 51 );

		/// <summary>
		/// Changing the plane identifier is reported to listeners as an information-only change, so
		/// it is not treated as a change to geometry.
		/// </summary>
		private const PropertyModifications PlaneIdentifierPM = PropertyModifications.InformationsOnly;
		private string planeIdentifier;

		private const PropertyModifications SurfaceFramePM = PropertyModifications.InformationsOnly;

		private const PropertyModifications RangePM = PropertyModifications.InformationsOnly;

		/// <summary>
		/// Identifiant de type utilisé pour les opérations de RW.
		/// </summary>
		private static readonly Guid TypeIdentifier = new( "2F79A38C-377E-46CC-A2D5-840BF5065CBC" );

		#endregion Fields

		#region Constructors

		#region Initialisation

		/// <summary>
		/// Initializes a new instance of ArPlane.
		/// Représentation sans paramètres.
		/// </summary>
		public ArPlane() : this( DefaultColor, new BoundedPlanarSurface() )
		{ }

		/// <summary>
		/// Initializes a new instance of ArPlane.
		/// Crée un plan à partir d'un repère et d'un rectangle.
		/// </summary>
		/// <param name="inSurfaceFrame">Cadre représentant la représentation de ce plan.</param>
		/// <param name="inRange">Rectangle du plan.</param>
		public ArPlane( FrameRef inSurfaceFrame, Range2D inRange ) : this( DefaultColor, new BoundedPlanarSurface( false, inSurfaceFrame, inRange ) )
		{ }

		/// <summary>
		/// Initializes a new instance of ArPlane.
		/// Crée un plan à partir d'une couleur, d'un repère et d'un rectangle.
		/// </summary>
		/// <param name="inColor">Couleur de dessin.</param>
		/// <param name="inSurfaceFrame">Cadre représentant la représentation de ce plan.</param>
		/// <param name="inRange">Rectangle du plan.</param>
		public ArPlane( Color inColor, FrameRef inSurfaceFrame, Range2D inRange ) : this( inColor, new BoundedPlanarSurface( false, inSurfaceFrame, inRange ) )
		{ }

		#endregion Initialisation

		#region Construction

		/// <summary>
		/// Initializes a new instance of ArPlane.
		/// Crée un plan à partir d'une couleur et d'une surface plane.
		/// </summary>
		/// <param name="inColor">Couleur de dessin.</param>
		/// <param name="inBoundedPlanarSurface">Surface plane bornée de cet élément de reconnaissance.</param>
		protected ArPlane( Color inColor, BoundedPlanarSurface inBoundedPlanarSurface ) : base( inColor, CreateFaceList( inBoundedPlanarSurface ) )
		{
			// The identifier starts out null. Because it is written with EmitDefaultValue false, a
			// plane that was never identified leaves the member out of the data contract.
			planeIdentifier = null;
			// This keeps a direct handle on the same surface that CreateFaceList wrapped into the
			// single face, so later edits to Frame and Range reach the face geometry as well.
			surface = inBoundedPlanarSurface;
		}

		/// <summary>
		/// Initializes a new instance of ArPlane.
		/// Crée une copie d'un plan à partir d'un autre plan.
		/// </summary>
		/// <param name="inPlaneShape">Instance de plan à partir de laquelle on souhaite travailler.</param>
		public ArPlane( ArPlane inPlaneShape ) : this( inPlaneShape, null )
		{ }

		/// <summary>
		/// Initializes a new instance of ArPlane.
		/// Crée une copie d'un plan à partir d'un autre plan.
		/// </summary>
		/// <param name="inPlaneShape">Instance de plan à partir de laquelle on souhaite travailler.</param>
		/// <param name="inInfos">Informations sur le mode et l'environnement de copie (facultatif).</param>
		public ArPlane( ArPlane inPlaneShape, CopyingInfos inInfos ) : base( inPlaneShape, inInfos )
		{
			planeIdentifier = inPlaneShape.planeIdentifier;
			// A copy must not share the source surface. It takes the surface from its own copied
			// face list, which the base copy builds, so this relies on FaceList[0] existing and
			// carrying a BoundedPlanarSurface. Any other surface type gives null here.
			surface = FaceList[0].GetSurface() as BoundedPlanarSurface;
		}

		#endregion Construction

		#region (De-)Serialization

		/// <summary>
		/// Constructeur de plan polygonal pour la lecture des instances sauvegardées.
		/// </summary>
		/// <param name="inReader">Lecteur.</param>
		protected ArPlane( IReader inReader ) : base( inReader )
		{
			//surface
			if( FaceList?.Count > 0 )
				surface = FaceList[0].GetSurface() as BoundedPlanarSurface;

			//planeIdentifier
			planeIdentifier = inReader.ReadString( nameof( PlaneIdentifier ) );

			//surfaceFrame
			inReader.ReadByReference<FrameRef>( nameof( SurfaceFrame ), this, r => SurfaceFrame = r, SurfaceFramePM );

			//range
			Range = inReader.ReadReadableStruct<Range2D>( nameof( Range ) );
		}

		#endregion (De-)Serialization

		#endregion Constructors

		#region Properties

		#region ILocalizableDisplayable Implementation

		/// <summary>
		/// Nom localisé de la classe.
		/// </summary>
		public static string LocalizedClassName => Resources.ArPlane_ArPlane;
		/// <inheritdoc />
		protected override string GetLocalizedName() => LocalizedClassName;

		#endregion ILocalizableDisplayable Implementation

		#region IImagedDisplayable Implementation

		/// <inheritdoc />
		protected override string GetImageResourceName() => "GalriVo.Geometry.Images.arplane";
		/// <inheritdoc />
		protected override Assembly GetResourceAssembly() => GetType().GetTypeInfo().Assembly;

		#endregion IImagedDisplayable Implementation

		#region IArPlane Implementation

		/// <inheritdoc />
		[DataMember( EmitDefaultValue = false )]
		[DefaultValue( null )]
		public string PlaneIdentifier
		{
			get => planeIdentifier;
			set => SetPlaneIdentifier( value, true );
		}

		/// <inheritdoc />
		public void SetPlaneIdentifier( string inValue, bool inManageUndoRedo ) =>
			this.SetValue( planeIdentifier, inValue, v =>
			{
				planeIdentifier = v;
				OnPropertyChanged( nameof( PlaneIdentifier ), PlaneIdentifierPM );
			}, nameof( PlaneIdentifier ), inManageUndoRedo );

		/// <inheritdoc />
		public void SetPlaneIdentifierRaw( string inValue ) => planeIdentifier = inValue;

		private BoundedPlanarSurface surface;

		/// <summary>
		/// Instances loaded from older data can arrive with no surface. In that case this getter
		/// creates a default surface and replaces the face list with a single face built on it, so
		/// Frame and Range always have something to read and write.
		/// </summary>
		private BoundedPlanarSurface Surface
		{
			get
			{
				//pour compatibilité GalriVo basse version
				if( surface is null )
				{
					surface = new();
					// The new face has no bound loop, unlike the face built by CreateFaceList.
					FaceList = new() { new SurfaceFace( surface ) };
				}

				return surface;
			}
		}

		/// <inheritdoc />
		[DataMember( Name = "SurfFr" )]
		public FrameRef SurfaceFrame
		{
			get => Surface.Frame;
			set => SetSurfaceFrame( value, true );
		}

		/// <inheritdoc />
		public void SetSurfaceFrame( FrameRef inValue, bool inManageUndoRedo ) =>
			this.SetByReference( Surface.Frame, inValue, v =>
			{
				Surface.Frame = v;
				OnPropertyChanged( nameof( SurfaceFrame ), SurfaceFramePM );
			}, nameof( SurfaceFrame ), SurfaceFramePM, inManageUndoRedo );

		/// <inheritdoc />
		public void SetSurfaceFrameRaw( FrameRef inValue )
		{
			// Back references are updated before the frame is assigned, so the old frame stops
			// pointing at this plane and the new one starts. This raw path records no undo step
			// and raises no property change.
			this.ModifyBackReferencesRaw( Surface.Frame, inValue, nameof( SurfaceFrame ), SurfaceFramePM );
			Surface.Frame = inValue;
		}

		/// <inheritdoc />
		[DataMember( Name = "SurfRange" )]
		public Range2D Range
		{
			get => Surface.Range;
			// Range has no raw setter, so every assignment, including the one during reading, goes
			// through the undo-aware SetValue path.
			set => this.SetValue( Surface.Range, value, v =>
			{
				Surface.Range = v;
				OnPropertyChanged( nameof( Range ), RangePM );
			}, nameof( Range ), true );
		}
		#endregion IArPlane Implementation

		#region GalriVo Base Object Members

		/// <summary>
		/// Retourne <see langword="true"/> si l'objet <b>other</b> a les mêmes caractéristiques que le plan.
		/// </summary>
		/// <param name="other">Objet a comparer avec le plan.</param>
		/// <returns><see langword="true"/> si les plans sont identiques, <see langword="false"/> sinon.</returns>
		public override bool Equals( Object other ) => Equals( other as ArPlane );
		/// <inheritdoc />
		public override Range3D ComputeBox()
		{
			// The null field is read directly rather than through Surface, so computing a box
			// never creates the fallback surface as a side effect.
			if( surface is null )
				return Range3D.Empty;

			Frame surfaceFrame = surface.Frame.Fr;
			// The two opposite corners of the rectangle are placed in the surface frame. For
			// example, origin (0,0,0), Vx=(1,0,0), Vy=(0,1,0) and a range from (-1,-2) to (3,4)
			// give corners (-1,-2,0) and (3,4,0).
			Point minimum = surfaceFrame.Po + surfaceFrame.Vx * Range.XMin + surfaceFrame.Vy * Range.YMin;
			Point maximum = surfaceFrame.Po + surfaceFrame.Vx * Range.XMax + surfaceFrame.Vy * Range.YMax;
			
			// The corners are then expressed relative to the shape's own Frame, which puts the box
			// in the shape's local space.
			minimum = Frame.Fr.ToRelative( minimum );
			maximum = Frame.Fr.ToRelative( maximum );
			
			return new( minimum, maximum );
		}
		/// <inheritdoc />
		public override OrientedBox3D GetOrientedBox()
		{
			if( IsGhost )
				return new( GalriVo.Base.Geometry.Frame.OXYZ, Range3D.Empty );

			// This uses the surface field directly, so it assumes a plane that is not a ghost
			// already has a surface. Unlike ComputeBox, it has no null check.
			Frame surfaceFrame = surface.Frame.Fr;
			Point minimumBeforeAbsolute = surfaceFrame.Po + surfaceFrame.Vx * Range.XMin + surfaceFrame.Vy * Range.YMin;
			Point maximumBeforeAbsolute = surfaceFrame.Po + surfaceFrame.Vx * Range.XMax + surfaceFrame.Vy * Range.YMax;

			//on ressort les co en relatif par rapport a sa geoparent
			minimumBeforeAbsolute = surfaceFrame.ToRelative( minimumBeforeAbsolute );
			maximumBeforeAbsolute = surfaceFrame.ToRelative( maximumBeforeAbsolute );

			//on passe en absolu
			Frame myAbsoluteFrame = DisplayPositioningFrame;
			// The box frame starts as the surface frame seen through this object's display frame.
			// The loop then composes the display frame of each ancestor until it reaches the root.
			Frame boxFrame = myAbsoluteFrame.ToAbsolute( surfaceFrame );
			ISceneObject parentObject = Parent;
			while( parentObject is not null )
			{
				myAbsoluteFrame = parentObject?.DisplayPositioningFrame ?? GalriVo.Base.Geometry.Frame.OXYZ;
				boxFrame = myAbsoluteFrame.ToAbsolute( boxFrame );
				parentObject = parentObject.Parent;
			}

			Range3D absoluteRange = new( minimumBeforeAbsolute, maximumBeforeAbsolute );
			return new( boxFrame, absoluteRange );
		}
		/// <inheritdoc />
		public override void Unreference( Boolean inManageUndoRedo )
		{
			// The surface frame reference is released before the base unreferencing runs, so its
			// back reference to this plane is removed as part of the same undo step.
			SetSurfaceFrame( null, inManageUndoRedo );
			base.Unreference( inManageUndoRedo );
		}

		/// <inheritdoc />
		public override IMeshMaker CreateMeshMaker( MeshMakerParameter inParameters, ISceneObject inOwner ) => new ArPlaneMeshMaker( inParameters, inOwner, this );

		/// <inheritdoc />
		public override Boolean IsSimilar( Object inOther )
		{
			if( inOther is not ArPlane otherArPlane )
				return false;

			// Identifiers are compared ordinally, and two null identifiers count as equal.
			if( !String.Equals( planeIdentifier, otherArPlane.planeIdentifier, StringComparison.Ordinal ) )
				return false;

			if( !Range.Equals( otherArPlane.Range ) )
				return false;

			return base.IsSimilar( otherArPlane );
		}

		#endregion GalriVo Base Object Members

		#region IEquatable<ArPlane> implementation

		/// <summary>
		/// Retourne <see langword="true"/> si les plans ont les mêmes caractéristiques, <see langword="false"/> sinon.
		/// </summary>
		/// <param name="other">Autre plan.</param>
		/// <returns><see langword="true"/> si les plans sont identiques, <see langword="false"/> sinon.</returns>
		public Boolean Equals( ArPlane other )
		{
			if( other is null )
				return false;

			if( !String.Equals( planeIdentifier, other.planeIdentifier, StringComparison.Ordinal ) )
				return false;

			if( !Range.Equals( other.Range ) )
				return false;

			// Equals and IsSimilar check the same two extra fields, identifier and range. They
			// differ only in the base comparison they delegate to.
			return base.Equals( other );
		}

		#endregion IEquatable<ArPlane> implementation

		#region Mirror - Uniform/Smooth/Scale/Translate/Rotate

		/// <inheritdoc />
		public override object Clone() => new ArPlane( this );
		/// <inheritdoc />
		public override object Copy( CopyingInfos inInfos ) => new ArPlane( this, inInfos );
		/// <inheritdoc />
		public override Boolean Equalise( Object inOther )
		{
			if( inOther is not ArPlane other )
				return false;

			Boolean changed = false;
			if( !String.Equals( planeIdentifier, other.planeIdentifier, StringComparison.Ordinal ) )
			{
				// Identifier and range are assigned through their public setters, so each
				// difference is recorded for undo and raises a property change.
				PlaneIdentifier = other.planeIdentifier;
				changed = true;
			}
			if( !Range.Equals( other.Range ) )
			{
				Range = other.Range;
				changed = true;
			}
			// A non-short-circuit OR is used so the base Equalise always runs, even after a change
			// has already been found here.
			return changed | base.Equalise( inOther );
		}

		#endregion Mirror - Uniform/Smooth/Scale/Translate/Rotate

		#region Statics

		/// <summary>
		/// Crée la liste de faces du plan à partir de la surface.
		/// </summary>
		/// <param name="inBoundedPlanarSurface">Surface plane bornée de cet élément de reconnaissance.</param>
		/// <returns>Liste de faces créée à partir de la surface fournie.</returns>
		private static List<Face> CreateFaceList( BoundedPlanarSurface inBoundedPlanarSurface )
		{
			BoundedPlane boundedPlane = new( inBoundedPlanarSurface.Frame.Pxy, inBoundedPlanarSurface.Range );
			List<Point> cornerList = new( 4 );
			// The four corners of the bounded rectangle become the polygon of one outer face
			// bound. The raw setters skip undo recording, because the face list is not yet
			// attached to any object.
			boundedPlane.GetCorners( false, cornerList );
			List<PointRef> PointRefList = new( cornerList.Count );
			for( Int32 cornerIndex = 0; cornerIndex < cornerList.Count; cornerIndex++ )
				PointRefList.Add( new BasicPointRef( cornerList[cornerIndex] ) );

			PolyLoop polyLoop = new();
			polyLoop.SetPolygonRaw( PointRefList );
			FaceBound faceBound = new();
			faceBound.SetBoundRaw( polyLoop );
			SurfaceFace surfaceFace = new( inBoundedPlanarSurface );
			surfaceFace.SetBoundListRaw( new List<FaceBound>() { faceBound } );
			return new List<Face>() { surfaceFace };
		}

		/// <summary>
		/// Retourne la liste des types de surfaces connues par la sérialisation des plans.
		/// </summary>
		/// <returns>la liste des types de surfaces connues par la sérialisation des plans.</returns>
		[PreserveAttribute]
		private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

		#endregion Statics

		#region RW Members

		/// <inheritdoc />
		public override Guid GetTypeIdentifier() => TypeIdentifier;
		/// <inheritdoc />
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new ArPlane();
		/// <inheritdoc />
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => ( IReader reader ) => new ArPlane( reader );
		/// <inheritdoc />
		public override Type[] GetKnownTypes() => new[] { typeof( ArPlane ) };

		#endregion RW Members

		#region IIsSpatialMappingResult implementation
		/// <inheritdoc />
		public override bool IsSpatialMappingResult => true;
		#endregion IIsSpatialMappingResult implementation

		#region IPlaneProvider
		/// <inheritdoc />
		public override bool HasPlane( ProvidedPlaneType inPlaneType )
		{
			if( surface is null )
				return false;

			// The plane type is ignored here. Any existing surface with a frame reports that it
			// can provide a plane.
			return surface.Frame is not null;
		}

		/// <inheritdoc />
		public override Plane GetRelativePlane( ProvidedPlaneType inPlaneType )
		{
			//plan
			Plane plane = Plane.Oxy;
			BoundedPlanarSurface boundedPlaneSurface = surface;
			if( boundedPlaneSurface is null )
				return plane;
			// If the surface cannot produce a plane, the caller receives whatever TryGetPlane left
			// in the out variable, not Plane.Oxy.
			if( !boundedPlaneSurface.TryGetPlane( out plane ) )
				return plane;

			//inversion de la normale
			if( inPlaneType == ProvidedPlaneType.BoxNegativeZ )
				plane.Reverse();

			//ok
			return plane;
		}

		/// <inheritdoc />
		public override Plane GetAbsolutePlane( ProvidedPlaneType inPlaneType ) => AbsoluteDisplayPositioningFrame.ToAbsolute( GetRelativePlane( inPlaneType ) );

		/// <inheritdoc />
		public override BoundedPlane GetRelativeBoundedPlane( ProvidedPlaneType inPlaneType, Double inLinearTolerance, Double inAngularTolerance )
		{
			//plan borné
			BoundedPlane boundedPlane = BoundedPlane.Oxy;
			BoundedPlanarSurface boundedPlaneSurface = surface;
			if( boundedPlaneSurface is null )
				return boundedPlane;
			if( !boundedPlaneSurface.TryGetBoundedPlane( out boundedPlane ) )
				return boundedPlane;

			//inversion de la normale
			if( inPlaneType == ProvidedPlaneType.BoxNegativeZ )
				boundedPlane.Plane.Reverse();

			//ok
			return boundedPlane;
		}

		/// <inheritdoc />
		public override BoundedPlane GetAbsoluteBoundedPlane( ProvidedPlaneType inPlaneType, Double inLinearTolerance, Double inAngularTolerance )
		{
			BoundedPlane relativeBoundedPlane = GetRelativeBoundedPlane( inPlaneType, inLinearTolerance, inAngularTolerance );
			// The tolerances are only passed through. The bounded plane comes straight from the
			// surface, and the result is then moved into absolute space.
			return relativeBoundedPlane.ToAbsolute( AbsoluteDisplayPositioningFrame );
		}
		#endregion

		#region Stream Input/Output
		/// <inheritdoc />
		protected override long WriteRaw( IWriter inWriter )
		{
			//on récupère le range
			Range2D localRange = Range;

			long count = base.WriteRaw( inWriter );
			// The write order is base, identifier, surface frame, then range. ReadRaw and the
			// reader constructor read the fields back in this same order, so the three must change
			// together.
			count += inWriter.WriteString( nameof( PlaneIdentifier ), ref planeIdentifier );
			count += inWriter.WriteByReference( nameof( SurfaceFrame ), SurfaceFrame );
			count += inWriter.WriteWritableStruct( nameof( Range ), ref localRange );

			return count;
		}

		/// <summary>
		/// Lit les informations de l'objet depuis le flux donné
		/// </summary>
		/// <param name="inReader">lecteur</param>
		protected override void ReadRaw( IReader inReader )
		{
			base.ReadRaw( inReader );
			planeIdentifier = inReader.ReadString( nameof( PlaneIdentifier ) );
			// Assigning SurfaceFrame and Range through their properties during reading goes
			// through the undo-aware setters.
			inReader.ReadByReference<FrameRef>( nameof( SurfaceFrame ), this, r => SurfaceFrame = r, SurfaceFramePM );
			Range = inReader.ReadReadableStruct<Range2D>( nameof( Range ) );
		}
		#endregion Stream Input/Output
		#endregion Properties
	}
}
