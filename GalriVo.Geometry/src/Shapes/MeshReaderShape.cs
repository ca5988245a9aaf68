using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Shapes
{
    /// <summary>
    /// Represents a MeshShape that avoids loading a whole mesh into memory.
    /// </summary>
    /// <seealso cref="GalriVo.Geometry.Shapes.IShape" />
    /// <seealso cref="System.IEquatable{MeshReaderShape}" />
    [DebuggerDisplay("MeshReaderShape '{UserName}'")]
    [DataContract]
    [KnownType("GetKnownType")]
	public class MeshReaderShape : Shape, IEquatable<MeshReaderShape>
    {
        #region Static Fields

        /// <summary>
        /// Serialization identity of this type; changing it breaks loading of stored
        /// MeshReaderShapes.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("355A3480-F150-4C33-9B1E-6BD866F01407");

        #endregion Static Fields

        #region Fields

        /// <summary>
        /// Mesh read on demand rather than held fully in memory; it may be null, and every member
        /// below handles that.
        /// </summary>
        private IReadableMeshSceneObject mesh;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is a mesh.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a mesh; otherwise, <c>false</c>.
        /// </value>
        public override bool IsMesh
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the mesh.
        /// </summary>
        /// <value>
        /// The mesh.
        /// </value>
        [IgnoreEntityFrameworkAttribute]
        [IgnoreDataMember]
        public IReadableMeshSceneObject Mesh
        {
            get { return mesh; }
            set
            {
                mesh = value;
                // Assigning the property raises a change notification, while the constructors and
                // ReadRaw set the field directly and raise none.
                OnPropertyChanged("Mesh", PropertyModifications.Shape);
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshReaderShape"/> class.
        /// </summary>
        public MeshReaderShape()
            : base()
        {
            this.mesh = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshReaderShape" /> class.
        /// </summary>
        /// <param name="inColor">Color of the in.</param>
        /// <param name="inReadableMesh">The in readable mesh.</param>
        public MeshReaderShape(Color inColor, IReadableMeshSceneObject inReadableMesh)
            : base(inColor)
        {
            // The readable mesh is kept by reference, not copied.
            this.mesh = inReadableMesh;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshReaderShape" /> class.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected MeshReaderShape(IReader inReader)
            : base(inReader)
        {
            // The mesh is stored inline in the shape's own record, not as an address to a separate
            // object.
            this.mesh = inReader.ReadReadable<IReadableMeshSceneObject>("Mesh");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshReaderShape" /> class.
        /// </summary>
        /// <param name="inMeshReaderShape">The in mesh reader shape.</param>
        public MeshReaderShape(MeshReaderShape inMeshReaderShape)
            : this(inMeshReaderShape, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshReaderShape" /> class.
        /// </summary>
        /// <param name="inMeshReaderShape">The in mesh reader shape.</param>
        /// <param name="inInfos">The in infos.</param>
        public MeshReaderShape(MeshReaderShape inMeshReaderShape, CopyingInfos inInfos)
            : base(inMeshReaderShape, inInfos)
        {
            // Copies share the same mesh reference even when CopyingInfos is given, unlike
            // MeshShape, which can copy its mesh.
            this.mesh = inMeshReaderShape.mesh;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as MeshReaderShape);
        }

        /// <summary>
        /// Computes the box.
        /// </summary>
        /// <returns></returns>
        public override Range3D ComputeBox()
        {
            // With no mesh, or a mesh with zero positions, the box stays Range3D.Empty.
            Range3D result = Range3D.Empty;
            if(mesh == null)
            {
                return result;
            }

            for (int i = 0; i < mesh.PositionsCount; ++i)
            {
                double x, y, z;
                // Positions are fetched one at a time so the whole mesh never has to be loaded to
                // compute the box.
                mesh.GetPosition(i, out x, out y, out z);
                result.Extend(x, y, z);
            }

            return result;
        }

        /// <summary>
        /// Computes the oriented box.
        /// </summary>
        /// <param name="inFrame">The in frame.</param>
        /// <returns></returns>
        public override Range3D ComputeOrientedBox(Frame inFrame)
        {
            Range3D result = Range3D.Empty;
            if (mesh == null)
            {
                return result;
            }

            for (int i = 0; i < mesh.PositionsCount; ++i)
            {
                double x, y, z;
                mesh.GetPosition(i, out x, out y, out z);

                // Each point is expressed in the frame's coordinates before extending, so the box
                // is aligned to that frame, not to world axes.
                Point relPoint = inFrame.ToRelative(new Point(x, y, z));
                result.Extend(relPoint);
            }

            return result;
        }

        /// <summary>
        /// Gets the readable mesh.
        /// </summary>
        /// <value>
        /// The readable mesh.
        /// </value>
        public IReadableMesh ReadableMesh
        {
            get { return mesh; }
        }

        /// <summary>
        /// Gets the streamable object (null if not streamable).
        /// </summary>
        /// <value>
        /// The streamable.
        /// </value>
        public override IStreamableSceneObject Streamable
        {
            // Mesh reader shapes stream their geometry through the mesh; this is null when no mesh
            // is set.
            get { return mesh; }
        }

        /// <summary>
        /// Creates the mesh maker.
        /// </summary>
        /// <param name="inParameters">The parameters.</param>
        /// <param name="inOwner">The owner.</param>
        /// <returns></returns>
        public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            // The maker reads triangles from the existing mesh instead of tessellating faces; a
            // null mesh is passed on as is.
            return new ReadableMeshMeshMaker(inParameters, inOwner, mesh);
        }

        /// <summary>
        /// Determines whether the specified in other is similar.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns></returns>
        public override bool IsSimilar(Object inOther)
        {
            MeshReaderShape other = inOther as MeshReaderShape;
            if (other == null)
            {
                return false;
            }

            // Mesh similarity is checked first, so a mismatch returns early without the base
            // comparison.
            if (!Editable.AreSimilar(mesh, other.mesh))
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        #endregion Methods
        // IEquatable following.

        #region Methods

        /// <summary>
        /// Determines whether the specified <see cref="MeshReaderShape"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="MeshReaderShape"/> to compare with the current instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="MeshReaderShape"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(MeshReaderShape other)
        {
            if (other == null)
            {
                return false;
            }

            // Equality of meshes is by reference: two distinct mesh objects with the same content
            // make the shapes unequal.
            if (mesh != other.mesh)
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the specified in other.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns></returns>
        public override bool Equalise(Object inOther)
        {
            MeshReaderShape other = inOther as MeshReaderShape;
            if (other == null)
            {
                return false;
            }

            bool result = false;
            if (mesh != other.mesh)
            {
                // The property setter is used so a change notification is raised.
                Mesh = other.mesh;
                result = true;
            }

            // Non-short-circuit OR makes base.Equalise run even when the mesh already changed; the
            // result is true if either step changed anything.
            return result | base.Equalise(inOther);
        }
        
        #endregion Methods
        #region Serialization
        
        /// <summary>
        /// Kept from trimming; DataContract serialization resolves it by name through the KnownType
        /// attribute.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Retrieves the type identifier.
        /// </summary>
        /// <returns>
        /// The type identifier.
        /// </returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instanciate known object delegate.
        /// </summary>
        /// <returns></returns>
        public override Base.Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new MeshReaderShape(); };
        }

        /// <summary>
        /// Gets the instanciate with reader known object delegate.
        /// </summary>
        /// <returns></returns>
        public override Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => { return new MeshReaderShape(reader); };
        }

        /// <summary>
        /// Retrieves the known types.
        /// </summary>
        /// <returns>
        /// The known types.
        /// </returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(MeshReaderShape) };
        }

        public override object Clone()
        {
            return new MeshReaderShape(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new MeshReaderShape(this, inInfos);
        }
        
        /// <summary>
        /// Writes all members to a writer, except referenced objects.
        /// </summary>
        /// <param name="inWriter">The writer to write to.</param>
        /// <returns>
        /// The written size.
        /// </returns>
		protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // The mesh is written inline after the base members; ReadRaw must read in the same
            // order.
            size += inWriter.WriteWritable<IReadableMeshSceneObject>("Mesh", mesh);
            return size;
        }

        /// <summary>
        /// Reads all members from a reader, except referenced objects.
        /// </summary>
        /// <param name="inReader">The reader to read from.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Reads in the same order WriteRaw writes: base members first, then the mesh.
            mesh = inReader.ReadReadable<IReadableMeshSceneObject>("Mesh");
        }

        #endregion Serialization
    }
}
