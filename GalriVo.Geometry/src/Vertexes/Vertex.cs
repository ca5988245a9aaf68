using GalriVo.Base;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Vertexes
{
    /// <summary>
    /// A vertex is a 3D points shared by edges.
    /// </summary>
    [DataContract()]
    [KnownType("GetKnownType")]
    public abstract class Vertex : Referenceable, IEquatable<Vertex>, IPointRefProvider, ITrimmingPoint
    {
        #region Public methods

        /// <summary>
        /// Gets the point of this vertex.
        /// </summary>
        public abstract Base.Geometry.Point GetPoint();

        /// <summary>
        /// Gets whether this provider provides the point of the specified type.
        /// </summary>
        /// <param name="inPointType">Point type.</param>
        /// <returns>True if this provider provides the point, false otherwise.</returns>
        public abstract Boolean HasPoint(ProvidedPointType inPointType);

        /// <summary>
        /// Gets the relative point of this vertex.
        /// </summary>
        public abstract Base.Geometry.Point GetRelativePoint(ProvidedPointType inPointType);

        #endregion Public methods

        #region Ctor

        /// <summary>
        /// Default parameterless Ctor (not initializing)
        /// </summary>
        protected Vertex()
            : base()
        {
        }

        /// <summary>
        /// Private Ctor for serialisation.
        /// </summary>
        protected Vertex(IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Copying Ctor.
        /// </summary>
        /// <param name="inVertex">Copied vertex.</param>
        /// <param name="inInfos">Copying infos.</param>
        protected Vertex(Vertex inVertex, CopyingInfos inInfos)
            : base(inVertex, inInfos) { }

        #endregion Ctor

        #region Object Redefined Methods

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            return Equals(obj as Vertex);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Object Redefined Methods

        #region IReferenceable

        /// <summary>
        /// Creates a new identifier for this referenceable instance.
        /// </summary>
        /// <returns>A new identifier for this referenceable.</returns>
        public override IReferenceableIdentifier CreateIdentifier()
        {
            // Returns null when the vertex is not reachable through an edge, loop, face bound,
            // face and shape chain.
            return VertexIdentifier.Create(this);
        }

        #endregion IReferenceable

        #region ISimilar

        /// <summary>
        /// Compare similarity with other object.
        /// </summary>
        /// <param name="inOther">Object</param>
        public override Boolean IsSimilar(Object inOther)
        {
            var other = inOther as Vertex;
            if (other == null)
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        #endregion ISimilar

        #region IEquatable

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified 
        /// object.
        /// </summary>
        /// <param name="other"> An object to compare to this instance.</param>
        /// <returns> 
        /// true if obj is an instance of and equals the value of this instance; otherwise, false.
        /// </returns>
        public Boolean Equals(Vertex other)
        {
            if (other == null)
            {
                return false;
            }

            return base.Equals(other);
        }

        #endregion IEquatable

        #region IEqualisable

        /// <summary>
        /// Equalises this instance with another instance.
        /// </summary>
        /// <returns>True if this instance has been equalized with any value coming from other.</returns>
        public override Boolean Equalise(Object inOther)
        {
            var other = inOther as Vertex;
            if (other == null)
            {
                return false;
            }

            return base.Equalise(inOther);
        }

        #endregion IEqualisable

        #region IKnownObject

        /// <summary>
        /// Get Known types
        /// </summary>
        /// <returns>Return known types</returns>
        [Base.Attributes.Preserve]
        private static new IEnumerable<Type> GetKnownType()
        {
            return Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Get types.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(Vertex) };
        }

        #endregion IKnownObject

        #region IGeometryProvider

        /// <summary>
        /// <see cref="GeometryProviderTypes"/> supported by this instance.
        /// </summary>
        public GeometryProviderTypes GeometryTypes => GeometryProviderTypes.Point;

        #endregion IGeometryProvider

        #region ITrimming Point

        /// <summary>
        /// Gets the trimming parameter of this trimming point.
        /// </summary>
        /// <param name="inCurve">Curve trimmed by this trimming point.</param>
        /// <returns>The trimming parameter of this trimming point.</returns>
        public Double GetTrimmingParameter(ICurve inCurve)
        {
            // The parameter is that of the vertex position projected onto the curve, so a vertex
            // off the curve still yields the nearest parameter.
            return inCurve.FindParameterOfProjection(GetPoint());
        }

        /// <summary>
        /// Copies this trimming point to be absolute, if not already done.
        /// </summary>
        /// <param name="inFrame">Frame to use to copy to be absolute if necessary.</param>
        /// <returns>A trimming point identical to this one but being absolute.</returns>
        public ITrimmingPoint CopyAbsolute(Base.Geometry.Frame inFrame)
        {
            // The result is a new detached BasicPointRef; later moves of this vertex do not affect
            // it.
            return new BasicPointRef(inFrame.ToAbsolute(GetPoint()));
        }

        #endregion ITrimming Point

        #region Private methods

        /// <summary>
        /// Try to create a <see cref="VertexReference"/> with a <see cref="IWithFacesShape"/>.
        /// </summary>
        /// <param name="inWithFacesShape"><see cref="IWithFacesShape"/> to use to create the reference.</param>
        /// <param name="outReference">If succeeded, the resulting reference.</param>
        /// <returns>True if succeeded, false otherwise.</returns>
        private Boolean TryCreateVertexReference(IWithFacesShape inWithFacesShape, out VertexReference outReference)
        {
            outReference = null;
            // Only checks for a null shape. The output reference always stays null.
            if (inWithFacesShape == null)
            {
                return false;
            }

            return true;
        }

        #endregion Private methods
    }
}
