/*
 * Plain reference to any scene object, adding no state of its own to the base reference and
 * advertising only the layer capability. Each comparison, equalisation and replacement first
 * checks that the other object is also a SceneObjectReference and then defers to the base class.
 * Instances are created through the delegates paired with its type identifier.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using GalriVo.Geometry.Providers;
using GalriVo.Base.Context;
using GalriVo.Base.Attributes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.Scenes
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SceneObjectReference : BaseSceneObjectReference<ISceneObject>, ISceneObjectReference
    {
        #region Constants

        /// <summary>
        /// Constant identity of this type, returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("83AED561-D56E-456F-9D62-6BF015745E59");

        #endregion

        public ISceneObject SceneObject { get { return Target; } }
        public SceneObjectReference() { }
        public SceneObjectReference(ISceneObject inSceneObject) : base(inSceneObject) { }
        /// <summary>
        /// Reader constructor, reached through the delegate from
        /// GetInstanciateWithReaderKnownObjectDelegate; the base does all the reading.
        /// </summary>
        private SceneObjectReference(IReader inReader) : base(inReader) { }
        public SceneObjectReference(SceneObjectReference inSceneObjectReference) : base(inSceneObjectReference) { }
        public SceneObjectReference(SceneObjectReference inSceneObjectReference, CopyingInfos inInfos) : base(inSceneObjectReference, inInfos) { }
        /// <inheritdoc/>
        public override bool Equals(object obj) { return Equals(obj as SceneObjectReference); }
        /// <inheritdoc/>
        public override Int32 GetHashCode() { return base.GetHashCode(); }
        /// <inheritdoc/>
        public GeometryProviderTypes GeometryTypes { get { return GeometryProviderTypes.Layer; } }
        /// <summary>
        /// Another type is never similar; a same-type object is compared by the base alone.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            SceneObjectReference lOther = inOther as SceneObjectReference;
            if (lOther == null) return false;
            return base.IsSimilar(lOther);
        }
        /// <summary>
        /// Once the type matches, equality is purely base equality, which keeps GetHashCode's use
        /// of the base hash consistent.
        /// </summary>
        public bool Equals(SceneObjectReference other)
        {
            if (other == null) { return false; }
            return base.Equals(other);
        }
        /// <summary>
        /// Returns false without changing anything when inOther is another type; otherwise the base
        /// equalises and reports any change.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            SceneObjectReference lOther = inOther as SceneObjectReference;
            if (lOther == null) return false;
            return base.Equalise(inOther);
        }
        /// <summary>
        /// Called by DataContract serialization through the KnownType attribute; returns all types
        /// registered in the current application's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType() { return ApplicationContext.Current.KnownObjectFactory.GetAll(); }
        public override Guid GetTypeIdentifier() { return TypeIdentifier; }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() { return () => { return new SceneObjectReference(); }; }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() { return (r) => { return new SceneObjectReference(r); }; }
        public override Type[] GetKnownTypes() { return new Type[] { typeof(SceneObjectReference) }; }
        public override object Clone() { return new SceneObjectReference(this); }
        public override object Copy(CopyingInfos inInfos) { return new SceneObjectReference(this, inInfos); }
        /// <summary>
        /// Type check first, then base replacement; a mismatched type yields false.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            SceneObjectReference lOther = inOther as SceneObjectReference;
            if (lOther == null) return false;
            return base.Replace(lOther, inInfos);
        }
    }
}
