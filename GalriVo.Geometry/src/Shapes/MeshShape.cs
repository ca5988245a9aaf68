using GalriVo.Base;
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
    /// Represents a represented mesh.
    /// </summary>
    [DebuggerDisplay("MeshShape '{UserName}'")]
    [DataContract]
    [KnownType("GetKnownType")]
	public sealed class MeshShape : Shape, IWritableMeshProvider, IEquatable<MeshShape>
    {
        #region Static Fields

        /// <summary>
        /// Serialization identity of this type; changing it breaks loading of stored MeshShapes.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("EF65D16B-3F13-48C5-8850-E118CAA9C29B");

        #endregion Static Fields

        #region Fields

        /// <summary>
        /// Modification kind for mesh changes.
        /// </summary>
        private const PropertyModifications MeshPM = PropertyModifications.Shape;
        private Mesh mesh;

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
        public Mesh Mesh
        {
            get { return mesh; }
            set
            {
                // The public setter always records undo/redo; SetMesh(value, false) and SetMeshRaw
                // skip it.
                SetMesh(value, true);
            }
        }

        /// <summary>
        /// Sets the mesh.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetMesh(Mesh inValue, bool inManageUndoRedo)
        {
            // SetAddress handles the referenced object and, when requested, the undo/redo entry;
            // the callback assigns the field and notifies.
            SetAddress<Mesh>(
                mesh,
                inValue,
                (v) =>
                {
                    mesh = v;
                    OnPropertyChanged("Mesh", MeshPM);
                },
                "Mesh",
                inManageUndoRedo);
        }

        /// <summary>
        /// Sets the mesh raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetMeshRaw(Mesh inValue)
        {
            // No notification and no undo/redo; callers take responsibility for keeping the scene
            // consistent.
            mesh = inValue;
        }

        #region Referenceables

        /// <summary>
        /// Gets the mesh RefId.
        /// </summary>
        /// <value>
        /// The mesh id.
        /// </value>
        [DataMember]
        public int MeshId
        {
            get
            {
                if (mesh == null)
                {
                    // -1 stands for no mesh in the serialized RefId.
                    return -1;
                }
                return mesh.RefId;
            }
            set
            {
                // On deserialization the id is resolved to the referenced Mesh object rather than
                // stored as a number.
                ResolveAddress<Mesh>(
                    value,
                    mesh,
                    (r) => { mesh = (Mesh)r; },
                    "Mesh");
            }
        }

        #endregion Referenceables

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshShape"/> class.
        /// </summary>
        public MeshShape()
            : base()
        {
            this.mesh = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshShape" /> class.
        /// </summary>
        /// <param name="inColor">Color of the in.</param>
        /// <param name="inMesh">The in mesh.</param>
        public MeshShape(Color inColor, Mesh inMesh)
            : base(inColor)
        {
            // The mesh is kept by reference here; nothing is copied.
            this.mesh = inMesh;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshShape" /> class.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        private MeshShape(IReader inReader)
            : base(inReader)
        {
            // The mesh is stored as an address to a separate object and assigned through the
            // callback when the reader resolves it, so it may be set after the constructor
            // returns.
            inReader.ReadAddress<Mesh>("Mesh", this, (r) => { this.mesh = r; });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshShape" /> class.
        /// </summary>
        /// <param name="inMeshShape">The in mesh shape.</param>
        public MeshShape(MeshShape inMeshShape)
            : this(inMeshShape, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshShape" /> class.
        /// </summary>
        /// <param name="inMeshShape">The in mesh shape.</param>
        /// <param name="inInfos">The in infos.</param>
        public MeshShape(MeshShape inMeshShape, CopyingInfos inInfos)
            : base(inMeshShape, inInfos)
        {
            // With CopyingInfos the mesh goes through the copy context, so a copy of shape and
            // mesh together points to the copied mesh; without it the mesh is shared.
            this.mesh = inInfos != null ? inInfos.Copy<Mesh>(inMeshShape.mesh) : inMeshShape.mesh;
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
            return Equals(obj as MeshShape);
        }

        /// <summary>
        /// Computes the box.
        /// </summary>
        /// <returns></returns>
        public override Range3D ComputeBox()
        {
            // A null mesh or one without positions gives Range3D.Empty.
            Range3D result = Range3D.Empty;
            if (mesh == null)
            {
                return result;
            }

            for (int i = 0; i < mesh.Positions.Count; ++i)
            {
                result.Extend(mesh.Positions[i]);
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

            for (int i = 0; i < mesh.Positions.Count; ++i)
            {
                // Positions are converted into the frame's coordinates, giving a box aligned to
                // that frame.
                result.Extend(inFrame.ToRelative(mesh.Positions[i]));
            }
            return result;
        }

        /// <summary>
        /// Sets all the object's field to null.
        /// Should be called before remove.
        /// </summary>
        /// <param name = "inManageUndoRedo" description = "Manage the undo/redo" />
		public override void Unreference(bool inManageUndoRedo)
        {
            // Clearing the mesh goes through SetMesh so the removal can be undone; it is done
            // before the base unreferences the rest.
            SetMesh(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Gets the reference items.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable item in base.GetReferencedItems())
            {
                yield return item;
            }

            // The mesh counts as a referenced item only when set, so a null is never yielded.
            if (mesh != null)
            {
                yield return mesh;
            }
        }

        /// <summary>
        /// Gets the writable mesh.
        /// </summary>
        /// <value>
        /// The writable mesh.
        /// </value>
        public IWritableMesh WritableMesh
        {
            get { return mesh; }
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
        /// Gets the streamable (null if not streamable).
        /// </summary>
        /// <value>
        /// The streamable.
        /// </value>
        public override IStreamableSceneObject Streamable
        {
            get { return mesh; }
        }

        /// <summary>
        /// Creates the mesh maker.
        /// </summary>
        /// <param name="inParameters">The parameters.</param>
        /// <param name="inOwner">The owner.</param>
        /// <returns></returns>
        public override Meshes.Makers.IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            // Triangles are taken straight from the held mesh; no face tessellation happens.
            return new Meshes.Makers.ReadableMeshMeshMaker(inParameters, inOwner, mesh);
        }

        /// <summary>
        /// Determines whether the specified in other is similar.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns></returns>
        public override bool IsSimilar(Object inOther)
        {
            MeshShape other = inOther as MeshShape;
            if (other == null)
            {
                return false;
            }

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
        /// Determines whether the specified <see cref="MeshShape"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="MeshShape"/> to compare with the current instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="MeshShape"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(MeshShape other)
        {
            if (other == null)
            {
                return false;
            }

            // Meshes are compared by reference, so equal content held in different mesh objects
            // makes the shapes unequal.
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
            MeshShape other = inOther as MeshShape;
            if (other == null)
            {
                return false;
            }

            bool result = false;
            // Only a different mesh reference is assigned; assigning through the property records
            // undo/redo and notifies.
            if (mesh != other.mesh)
            {
                Mesh = other.mesh;
                result = true;
            }

            // Non-short-circuit OR makes the base always run; true if either part changed.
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
            return () => { return new MeshShape(); };
        }

        /// <summary>
        /// Gets the instanciate with reader known object delegate.
        /// </summary>
        /// <returns></returns>
        public override Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => { return new MeshShape(reader); };
        }

        /// <summary>
        /// Retrieves the known types.
        /// </summary>
        /// <returns>
        /// The known types.
        /// </returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(MeshShape) };
        }

        public override object Clone()
        {
            return new MeshShape(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new MeshShape(this, inInfos);
        }
        
        /// <summary>
        /// Replaces the specified in other.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <param name="inInfos">The in infos.</param>
        /// <returns></returns>
        public override bool Replace(Object inOther, ReplacingInfos inInfos)
        {
            MeshShape other = inOther as MeshShape;
            if (other == null)
            {
                return false;
            }

            return base.Replace(other, inInfos);
        }

        /// <summary>
        /// Replaces the reference.
        /// </summary>
        /// <param name="inOld">The old.</param>
        /// <param name="inNew">The new.</param>
        /// <param name="inInfos">The in infos.</param>
        /// <returns></returns>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Swaps the mesh reference when it matches the old reference; the callback goes
            // through SetMesh so undo/redo is honored as the infos decide.
            bool replaced = inInfos.Replace<Mesh>(this, mesh, inOld, inNew, (v, b) => { SetMesh(v, b); });
            // Non-short-circuit OR makes the base always get its chance to replace its own
            // references.
            return replaced | base.ReplaceReference(inOld, inNew, inInfos);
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
            // The mesh is written as an address, not inline, so a mesh shared by several shapes is
            // stored once.
            size += inWriter.WriteAddress<Mesh>("Mesh", mesh);
            return size;
        }

        /// <summary>
        /// Reads all members from a reader, except referenced objects.
        /// </summary>
        /// <param name="inReader">The reader to read from.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must match WriteRaw's order; the mesh is assigned when the address resolves, which
            // may be later than this call.
            inReader.ReadAddress<Mesh>("Mesh", this, (r) => { mesh = r; });
        }

        #endregion Serialization
    }
}
