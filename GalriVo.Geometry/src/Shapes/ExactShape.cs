using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Shapes
{
    /// <summary>
    /// Represents a represented shape.
    /// </summary>
    [DebuggerDisplay("ExactShape '{UserName}'")]
    [DataContract]
    [KnownType("GetKnownType")]
	public abstract class ExactShape : WithFacesShape, IExactShape, IEquatable<ExactShape>
    {
        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is a mesh.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a mesh; otherwise, <c>false</c>.
        /// </value>
        public override bool IsMesh
        {
            // Exact shapes are described by faces, not triangles; mesh shapes return true instead.
            get
            {
                return false;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExactShape"/> class.
        /// </summary>
        protected ExactShape()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExactShape" /> class.
        /// </summary>
        /// <param name="inColor">Color of the in.</param>
        /// <param name="inFaceList">The in face list.</param>
        protected ExactShape(Base.Geometry.Color inColor, List<Faces.Face> inFaceList)
            : base(inColor, inFaceList)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExactShape" /> class.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected ExactShape(IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExactShape" /> class.
        /// </summary>
        /// <param name="inExactShape">The in exact shape.</param>
        /// <param name="inInfos">The in infos.</param>
        protected ExactShape(ExactShape inExactShape, Base.Editables.CopyingInfos inInfos)
            : base(inExactShape, inInfos)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Anything that is not an ExactShape, including null, compares unequal.
            return Equals(obj as ExactShape);
        }

        /// <summary>
        /// Determines whether the specified in other is similar.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns></returns>
        public override bool IsSimilar(Object inOther)
        {
            // Shapes outside the ExactShape family, such as mesh shapes, are never similar to an
            // exact shape.
            ExactShape other = inOther as ExactShape;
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
        /// Determines whether the specified <see cref="ExactShape"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="ExactShape"/> to compare with the current instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="ExactShape"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(ExactShape other)
        {
            if (other == null)
            {
                return false;
            }

            // No extra fields here; equality rests on the base face comparison.
            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the specified in other.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns></returns>
        public override bool Equalise(Object inOther)
        {
            // Mismatched types are rejected before any state is copied, and false signals nothing
            // changed.
            ExactShape other = inOther as ExactShape;
            if (other == null)
            {
                return false;
            }

            return base.Equalise(inOther);
        }

        /// <summary>
        /// Replaces the specified in other.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <param name="inInfos">The in infos.</param>
        /// <returns></returns>
        public override bool Replace(Object inOther, ReplacingInfos inInfos)
        {
            // Replacement is only accepted from another ExactShape; otherwise this shape stays as
            // it is.
            ExactShape other = inOther as ExactShape;
            if (other == null)
            {
                return false;
            }

            return base.Replace(other, inInfos);
        }

        #endregion Methods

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
        /// Retrieves the known types.
        /// </summary>
        /// <returns>
        /// The known types.
        /// </returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ExactShape) };
        }
    }
}
