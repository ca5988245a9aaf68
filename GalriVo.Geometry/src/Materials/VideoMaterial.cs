using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Helpers;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// Class VideoMaterial.
    /// </summary>
    // Note: This class inherits from Editable. Ensure that any changes here are also reflected
    // in Editable. e.g. The 'Clone', 'Write', 'Read' methods must call the base implementation.
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class VideoMaterial : Material, IEquatable<VideoMaterial>
    {
        #region IMaterial Members
        #region IMaterial<VideoMaterial> Members
        #endregion
        #endregion

        #region General Members
        #region IKnownObject Members
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoMaterial"/> class.
        /// </summary>
        protected VideoMaterial() : base()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoMaterial"/> class.
        /// </summary>
        /// <param name="inColor">The color to use to colorize the material.</param>
        protected VideoMaterial(Color inColor)
            : base(inColor)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoMaterial"/> class.
        /// </summary>
        /// <param name="inReader">The reader to use to serialize in.</param>
        protected VideoMaterial(IReader inReader) : base(inReader)
        {
        }
        #endregion

        #region IDuplicable Members
        #region ICopiable<VideoMaterial> Members
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoMaterial"/> class.
        /// </summary>
        /// <param name="inVideoMaterial"></param>
        protected VideoMaterial(VideoMaterial inVideoMaterial)
            : this(inVideoMaterial, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoMaterial"/> class.
        /// </summary>
        /// <param name="inVideoMaterial"></param>
        /// <param name="inInfos">Infos provided for copy</param>
        protected VideoMaterial(VideoMaterial inVideoMaterial, CopyingInfos inInfos)
            : base(inVideoMaterial, inInfos)
        { }
        #endregion

        #region IEquatable<VideoMaterial> Members

        /// <summary> Determines if both objects are recursively equal. </summary>
        /// <param name="obj"> The obj to compare with the current object. </param>
        /// <returns> True if both objects are recursively equal, otherwise False. </returns>
        public override Boolean Equals(Object obj)
        {
            // A non-VideoMaterial object becomes null and compares as not equal.
            return this.Equals(obj as VideoMaterial);
        }
        #endregion

        #region ISimilar Members
        public override Boolean IsSimilar(Object inOther)
        {
            var other = inOther as VideoMaterial;
            if (other == null) return false;

            // No fields of its own, so similarity comes wholly from the base material once the
            // type matches.
            return base.IsSimilar(other);
        }
        #endregion

        public Boolean Equals(VideoMaterial other)
        {
            if (object.ReferenceEquals(other, null)) return false;

            // No fields of its own, so equality comes from the base material.
            return base.Equals(other);
        }
        #region IEqualisable Members
        /// <summary>
        /// Equalizes the specified object.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>True if the current object has been modified.</returns>
        public override Boolean Equalise(Object inOther)
        {
            var other = inOther as VideoMaterial;
            if (other == null) return false;

            // Returns false without changes when the other object is not a VideoMaterial.
            return base.Equalise(inOther);
        }
        #endregion
        #endregion
        #region General Services Members
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Gives the data-contract serializer every type the factory knows, so derived
            // materials can be read back.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <summary>
        /// Gets the types contained in the object.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            // Lists only this type; derived types report their own.
            return new[] { typeof(VideoMaterial) };
        }
        #endregion
        #endregion
    }
}
