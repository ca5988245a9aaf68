using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Shapes
{
    /// <summary>
    /// Represents a closed shape made of faces.
    /// </summary>
    [DebuggerDisplay("ClosedShape '{UserName}'")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class ClosedShape : ExactShape, IClosedShape, IEquatable<ClosedShape>
    {
        #region Static Fields

        /// <summary>
        /// Serialization identity of this type; a stored document refers to ClosedShape by this
        /// value, so changing it leaves saved shapes unreadable as ClosedShape.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("64E41DEE-B41B-417E-9D2F-7A4B4EABA597");

        #endregion Static Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ClosedShape"/> class.
        /// </summary>
        public ClosedShape()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClosedShape" /> class.
        /// </summary>
        /// <param name="inColor">Color of the in.</param>
        /// <param name="inFaceList">The in face list.</param>
        public ClosedShape(Color inColor, List<Face> inFaceList)
            : base(inColor, inFaceList)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClosedShape" /> class.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected ClosedShape(Base.RW.Serializers.IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClosedShape" /> class.
        /// </summary>
        /// <param name="inClosedShape">The in closed shape.</param>
        public ClosedShape(ClosedShape inClosedShape)
            : this(inClosedShape, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClosedShape" /> class.
        /// </summary>
        /// <param name="inClosedShape">The in closed shape.</param>
        /// <param name="inInfos">The in infos.</param>
        public ClosedShape(ClosedShape inClosedShape, CopyingInfos inInfos)
            : base(inClosedShape, inInfos)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // A non-ClosedShape argument becomes null here and so compares unequal, even when it
            // is an ExactShape with the same faces.
            return Equals(obj as ClosedShape);
        }

        /// <summary>
        /// Registers the specified in scene.
        /// </summary>
        /// <param name="inScene">The scene.</param>
        /// <param name="inContext">The context.</param>
        /// <returns></returns>
        public override bool Register(IScene inScene, HandleContext inContext)
        {
            // A closed shape referenced by a ManifoldSolidBrep is not registered in the scene on
            // its own; the first such back reference is enough to skip registration.
            bool toRegister = true;
            for (int i = 0; i < BackReferenceCollection.Count; i++)
            {
                if (BackReferenceCollection[i].Editable is ManifoldSolidBrep)
                {
                    toRegister = false;
                    break;
                }
            }

            if (!toRegister)
            {
                // Returning false without calling the base leaves the shape unregistered; the
                // owning ManifoldSolidBrep is the one that appears in the scene.
                return false;
            }

            return base.Register(inScene, inContext);
        }

        /// <summary>
        /// Determines whether this shape's shell is reversed - eg parialy intersected shape (partial intersection method).
        /// </summary>
        /// <returns>
        /// true if [is shell reversed]; otherwise, false.
        /// </returns>
        public virtual bool IsShellReversed()
        {
            // Plain closed shapes are never reversed; derived shapes override this to report a
            // reversed shell.
            return false;
        }

        /// <summary>
        /// Creates the mesh maker.
        /// </summary>
        /// <param name="inParameters">The parameters.</param>
        /// <param name="inOwner">The owner.</param>
        /// <returns></returns>
        public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            // The mesh is built from the faces of this shape, so the maker holds this instance
            // rather than a copy.
            return new WithFacesShapeBrepMeshMaker(inParameters, inOwner, this);
        }

        /// <summary>
        /// Determines whether the specified in other is similar.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns></returns>
        public override bool IsSimilar(Object inOther)
        {
            // Similarity requires the same concrete family; an ExactShape that is not a
            // ClosedShape is never similar.
            ClosedShape other = inOther as ClosedShape;
            if (other == null)
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        #endregion Methods
        // IEquatable following.

        #region Methods

        /// <summary>
        /// Determines whether the specified <see cref="ClosedShape"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="ClosedShape"/> to compare with the current instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="ClosedShape"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(ClosedShape other)
        {
            if (other == null)
            {
                return false;
            }

            // ClosedShape adds no fields of its own, so equality is decided entirely by the base
            // comparison.
            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the specified in other.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns></returns>
        public override bool Equalise(Object inOther)
        {
            // Equalise only copies state between two ClosedShapes; any other type is left
            // untouched and false is returned.
            ClosedShape other = inOther as ClosedShape;
            if (other == null)
            {
                return false;
            }

            // The original object is passed on; the base performs its own type check.
            return base.Equalise(inOther);
        }
        
        #endregion Methods

        /// <summary>
        /// Kept from trimming because DataContract serialization finds it by name through the
        /// KnownType attribute.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Every type known to the application's factory is offered to the serializer, so
            // derived shapes stored in the face list resolve too.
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
            // Used by the known object factory to create an empty instance before its members are
            // filled in.
            return () => { return new ClosedShape(); };
        }

        /// <summary>
        /// Gets the instanciate with reader known object delegate.
        /// </summary>
        /// <returns></returns>
        public override Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Used when loading from a reader; it runs the protected reader constructor.
            return (reader) => { return new ClosedShape(reader); };
        }

        /// <summary>
        /// Retrieves the known types.
        /// </summary>
        /// <returns>
        /// The known types.
        /// </returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ClosedShape) };
        }

        public override object Clone()
        {
            // Clone copies without CopyingInfos, so referenced objects are shared rather than
            // duplicated.
            return new ClosedShape(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new ClosedShape(this, inInfos);
        }
    }
}
