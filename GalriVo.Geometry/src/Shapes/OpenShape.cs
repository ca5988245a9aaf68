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

namespace GalriVo.Geometry.Shapes
{
	/// <summary> OpenShape class. </summary>
	[DataContract]
	[KnownType( "GetKnownType" )]
	[DebuggerDisplay( "OpenShape '{UserName}'" )]
	public class OpenShape : ExactShape, IOpenShape, IEquatable<OpenShape>
	{
		/// <summary> TypeIdentifier. </summary>
		static private readonly Guid TypeIdentifier = new Guid( "293CA164-0A0E-45BA-BC94-70FE69BB22F0" );

		#region Constructors and Destructor

		/// <summary> Default constructor. </summary>
		public OpenShape() : base() { }

		/// <summary> Constructor with references and names. </summary>
		public OpenShape( Color inColor, List<Face> inFaceList ) : base( inColor, inFaceList ) { }

		/// <summary> Constructor for deserialization. </summary>
		protected OpenShape( IReader inReader ) : base( inReader ) { }

		/// <summary> Copy constructor. </summary>
		public OpenShape( OpenShape inOpenShape ) : this( inOpenShape, null ) { }

		/// <summary> Copy constructor with copying infos. </summary>
		public OpenShape( OpenShape inOpenShape, CopyingInfos inInfos ) : base( inOpenShape, inInfos ) { }

		#endregion

		#region IEquatable Members

		/// <summary> Determines whether the specified object is equal to the current object. </summary>
		/// <remarks> This method searches first for interface <see cref="IEquatable{T}"/>. </remarks>
		public override bool Equals( object obj ) { return Equals( obj as OpenShape ); }

		#endregion

		/// <inheritdoc />
		public virtual bool IsShellReversed() { return false; }

		/// <summary> Create the mesh maker. </summary>
		public override IMeshMaker CreateMeshMaker( MeshMakerParameter inParameters, ISceneObject inOwner )
		{
			// Check that we are a faceted brep
			bool vFacetedBrep = true;
			// The shape counts as faceted only if no face has a surface. An empty face list
			// therefore takes the faceted path.
			for ( int vI = 0; vI < FaceList.Count; vI++ )
			{
				if ( FaceList[ vI ].GetSurface() != null )
				{
					vFacetedBrep = false;
					break;
				}
			}
			// A single face with a surface is enough to switch to the general mesh maker.
			if ( vFacetedBrep )
				return new FacetedBrepMeshMaker( inParameters, inOwner, this );
			return new WithFacesShapeBrepMeshMaker( inParameters, inOwner, this );
		}

		#region ISimilar Members

		/// <inheritdoc />
		public override bool IsSimilar( object inOther )
		{
			OpenShape vOther = inOther as OpenShape;
			if ( vOther == null )
				return false;
			return base.IsSimilar( vOther );
		}

		#endregion

		#region IEquatable<T> Members

		/// <inheritdoc />
		public bool Equals( OpenShape other )
		{
			if ( other == null )
				return false;

			return base.Equals( other );
		}

		#endregion

		#region IEqualisable Members

		/// <inheritdoc />
		public override bool Equalise( object inOther )
		{
			OpenShape vOther = inOther as OpenShape;
			if ( vOther == null )
				return false;

			return base.Equalise( inOther );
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
			return () => { return new OpenShape(); };
		}

		/// <inheritdoc />
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return ( reader ) => { return new OpenShape( reader ); };
		}

		/// <inheritdoc />
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof( OpenShape ) };
		}

		#endregion

		#region ICloneable Members

		/// <inheritdoc />
		public override object Clone()
		{
			return new OpenShape( this );
		}

		#endregion

		#region ICopyable Members

		/// <inheritdoc />
		public override object Copy( CopyingInfos inInfos )
		{
			return new OpenShape( this, inInfos );
		}

		#endregion
	} // OpenShape class
} // GalriVo.Geometry.Shapes namespace
