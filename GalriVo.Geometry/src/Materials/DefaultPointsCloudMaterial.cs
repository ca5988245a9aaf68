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
    /// Class DefaultPointsCloudMaterial.
    /// </summary>
    // Note: This class inherits from Editable. Ensure that any changes here are also reflected
    // in Editable. e.g. The 'Clone', 'Write', 'Read' methods must call the base implementation.
    [DataContract]
    [KnownType("GetKnownType")]
    public class DefaultPointsCloudMaterial : Material, IEquatable<DefaultPointsCloudMaterial>
    {
        #region IMaterial Members
        #region IMaterial<DefaultPointsCloudMaterial> Members
        /// <summary>
        /// Always reports itself as a default material, whatever its colour or settings.
        /// </summary>
        public override Boolean IsDefault
        {
            get { return true; }
        }
        #endregion
        #endregion

        #region General Members
        #region IKnownObject Members
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultPointsCloudMaterial"/> class.
        /// </summary>
        public DefaultPointsCloudMaterial() : base()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultPointsCloudMaterial"/> class.
        /// </summary>
        /// <param name="inColor">The color to use to colorize the material.</param>
        public DefaultPointsCloudMaterial(Color inColor)
            : base(inColor)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultPointsCloudMaterial"/> class.
        /// </summary>
        /// <param name="inReader">The reader to use to serialize in.</param>
        protected DefaultPointsCloudMaterial(IReader inReader) : base(inReader)
        {
        }
        #endregion

        #region IDuplicable Members
        #region ICopiable<DefaultPointsCloudMaterial> Members
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultPointsCloudMaterial"/> class.
        /// </summary>
        /// <param name="inDefaultPointsCloudMaterial"></param>
        public DefaultPointsCloudMaterial(DefaultPointsCloudMaterial inDefaultPointsCloudMaterial)
            : this(inDefaultPointsCloudMaterial, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultPointsCloudMaterial"/> class.
        /// </summary>
        /// <param name="inDefaultPointsCloudMaterial"></param>
        /// <param name="inInfos">Infos provided for copy</param>
        public DefaultPointsCloudMaterial(DefaultPointsCloudMaterial inDefaultPointsCloudMaterial, CopyingInfos inInfos)
            : base(inDefaultPointsCloudMaterial, inInfos)
        { }
        #endregion

        #region IEquatable<DefaultPointsCloudMaterial> Members

        /// <summary> Determines if both objects are recursively equal. </summary>
        /// <param name="obj"> The obj to compare with the current object. </param>
        /// <returns> True if both objects are recursively equal, otherwise False. </returns>
        public override Boolean Equals(Object obj)
        {
            // A non-DefaultPointsCloudMaterial object becomes null and compares as not equal.
            return this.Equals(obj as DefaultPointsCloudMaterial);
        }
        #endregion

        #region ISimilar Members
        public override Boolean IsSimilar(Object inOther)
        {
            var other = inOther as DefaultPointsCloudMaterial;
            if (other == null) return false;

            // No fields of its own, so similarity comes wholly from the base material once the
            // type matches.
            return base.IsSimilar(other);
        }
        #endregion

        public Boolean Equals(DefaultPointsCloudMaterial other)
        {
            if (object.ReferenceEquals(other, null)) return false;

            // No fields of its own, so equality comes wholly from the base material.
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
            var other = inOther as DefaultPointsCloudMaterial;
            if (other == null) return false;

            // Only the base state can change; returns false untouched when the type differs.
            return base.Equalise(inOther);
        }
        #endregion
        #endregion

        #region General Services Members
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Gives the data-contract serializer every type the factory knows so polymorphic
            // members resolve.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns>The type identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets InstanciateKnownObjectDelegate to instanciate the object.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory uses this to create an empty instance by type identifier.
            return (() => { return new DefaultPointsCloudMaterial(); });
        }

        /// <summary>
        /// Gets InstanciateWithReaderKnownObjectDelegate to instanciate the object with a reader.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return ((reader) => { return new DefaultPointsCloudMaterial(reader); });
        }

        /// <summary>
        /// Gets the types contained in the object.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(DefaultPointsCloudMaterial) };
        }
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override Object Clone()
        {
            // Clone and Copy both go through the copy constructor, so the base material's copy
            // logic does all the work.
            return new DefaultPointsCloudMaterial(this);
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override Object Copy(CopyingInfos inInfos)
        {
            return new DefaultPointsCloudMaterial(this, inInfos);
        }

        /// <summary>
        /// Replaces the contents of the current object by the one of the specified object if they are similar.
        /// </summary>
        /// <param name="inOther">The specified object.</param>
        /// <param name="inInfos">The infos.</param>
        /// <returns>True if the replacement has been done.</returns>
        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as DefaultPointsCloudMaterial;
            if (other == null) return false;

            // Replacement only goes ahead when the other object is the same material type; the
            // base decides the rest.
            return base.Replace(inOther, inInfos);
        }
        #endregion
        #endregion

        #region Fields & Properties
        /// <summary>
        /// Identifies this material in saved files; it must stay stable so existing projects still
        /// load.
        /// </summary>
        private static readonly Guid TypeIdentifier = Guid.Parse("996A8F8F-6EAE-445F-B70F-73A71551A8B3");
        #endregion
    }
}
