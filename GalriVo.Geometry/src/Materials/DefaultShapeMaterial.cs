/*
 * Defines a material type that adds no state of its own. Every constructor forwards to Material,
 * and IsDefault reports true. Each comparison, equalising or replacing call first requires the
 * other object to be a DefaultShapeMaterial, returning false otherwise, and then hands the work to
 * the base. A fixed type GUID and two factory delegates let the known-object machinery build
 * instances either empty or from a reader.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Parameters;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;

namespace GalriVo.Geometry.Materials
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class DefaultShapeMaterial : Material, IEquatable<DefaultShapeMaterial>
    {
        #region Variables

        /// <summary>
        /// Fixed for the type and returned by GetTypeIdentifier, so every instance reports the same
        /// identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("12C7696B-943B-490C-85C7-CC6A58625B79");

        #endregion

        #region Properties

        /// <summary>
        /// Marks instances of this type as the default material; the value is constant and not
        /// stored.
        /// </summary>
        public override bool IsDefault => true;

        #endregion

        #region Constructors

        public DefaultShapeMaterial()
            : base()
        {
        }

        public DefaultShapeMaterial(Color inColor)
            : base(inColor)
        {
        }

        /// <summary>
        /// Used by the reader delegate below; all stored data is read by the base.
        /// </summary>
        protected DefaultShapeMaterial(IReader inReader)
            : base(inReader)
        {
        }

        public DefaultShapeMaterial(DefaultShapeMaterial inDefaultShapeMaterial)
            : this (inDefaultShapeMaterial, null)
        {
        }

        /// <summary>
        /// A null inInfos is what the one-argument copy constructor and Clone pass.
        /// </summary>
        public DefaultShapeMaterial(DefaultShapeMaterial inDefaultShapeMaterial, CopyingInfos inInfos)
            : base(inDefaultShapeMaterial, inInfos)
        {
        }

        #endregion

        #region Functions

        /// <summary>
        /// Non-matching types become null through the cast, and the typed overload then returns
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as DefaultShapeMaterial);
        }

        /// <summary>
        /// A null or different-typed argument is never similar; otherwise similarity is decided
        /// only by the base fields.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            var defaultShapeMaterial = inOther as DefaultShapeMaterial;
            if (ReferenceEquals(defaultShapeMaterial, null))
                return false;
            return base.IsSimilar(defaultShapeMaterial);
        }

        public bool Equals(DefaultShapeMaterial other)
        {
            if (ReferenceEquals(other, null))
                return false;
            return base.Equals(other);
        }

        /// <summary>
        /// The type check runs first, so the base never equalises from an object of another type.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var defaultShapeMaterial = inOther as DefaultShapeMaterial;
            if (ReferenceEquals(defaultShapeMaterial, null))
                return false;
            return base.Equalise(inOther);
        }

        /// <summary>
        /// Named by the KnownType attribute above; it offers the data contract serializer every
        /// type the factory knows, not just this one.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Builds an empty instance through the parameterless constructor for the known-object
            // factory.
            return () => new DefaultShapeMaterial();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Builds an instance whose base fields are loaded from the given reader.
            return (IReader reader) => new DefaultShapeMaterial(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(DefaultShapeMaterial) };
        }

        public override object Clone()
        {
            // Same result as Copy(null), because the one-argument copy constructor passes null
            // infos.
            return new DefaultShapeMaterial(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new DefaultShapeMaterial(this, inInfos);
        }

        /// <summary>
        /// Replacement from another type is refused with false before the base is called.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var defaultShapeMaterial = inOther as DefaultShapeMaterial;
            if (ReferenceEquals(defaultShapeMaterial, null))
                return false;
            return base.Replace(defaultShapeMaterial, inInfos);
        }

        #endregion
    }
}
