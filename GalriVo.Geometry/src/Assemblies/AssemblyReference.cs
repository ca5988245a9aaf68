/*
 * Wraps a reference to a target assembly so it can act as a frame provider. Frame queries,
 * information text and the typed accessors all forward to the target held by the base class.
 * Without a target, frame queries return the global frame OXYZ, HasFrame and GetInformations
 * return false, and the accessors return null. Equality, similarity, equalising and replacement
 * only check the type and then defer to the base class. The known-object members let the
 * serialization factory identify and create instances.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Geometry;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace GalriVo.Geometry.Assemblies
{
    /// <summary>A AssemblyReference that reference an Assembly.</summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed  class AssemblyReference : BaseSceneObjectReference<IAssembly>, IAssemblyReference, IEquatable<AssemblyReference>
    {
        /// <summary>
        /// Always reports a frame provider of reference type Assembly, and FrameRefProvider is the
        /// target assembly itself.
        /// </summary>
        public GeometryProviderTypes GeometryTypes { get { return GeometryProviderTypes.Frame; } }
        public override ProviderReferenceType ReferenceType { get { return ProviderReferenceType.Assembly; } }
        public IFrameRefProvider FrameRefProvider { get { return Assembly; } }
        public bool HasFrame(ProvidedFrameType inFrameType)
        {
            // False when there is no target; otherwise the assembly decides.
            return Assembly != null && Assembly.HasFrame(inFrameType);
        }
        public Frame GetRelativeFrame(ProvidedFrameType inFrameType)
        {
            if (Assembly == null)
                return Frame.OXYZ;
            return Assembly.GetRelativeFrame(inFrameType);
        }
        /// <summary>
        /// The relative frame is expressed in the assembly's absolute display frame; like the
        /// relative query, without a target the global frame OXYZ is returned.
        /// </summary>
        public Frame GetAbsoluteFrame(ProvidedFrameType inFrameType)
        {
            if (Assembly == null)
                return Frame.OXYZ;
            Frame lDFrame = Assembly.AbsoluteDisplayPositioningFrame;
            Frame lFrame = GetRelativeFrame(inFrameType);
            lFrame = lDFrame.ToAbsolute(lFrame);
            return lFrame;
        }
        /// <summary>
        /// Assembly, PositionableSceneObject and SceneObject all return the same Target under
        /// different interfaces.
        /// </summary>
        public IAssembly Assembly { get { return Target; } }
        public IPositionableSceneObject PositionableSceneObject { get { return Target; } }
        public ISceneObject SceneObject { get { return Target; } }

        public AssemblyReference() : base() { }
        public AssemblyReference(IAssembly inAssembly) : base(inAssembly) { }
        /// <summary>
        /// Private, and reached only through GetInstanciateWithReaderKnownObjectDelegate.
        /// </summary>
        private AssemblyReference(IReader inReader) : base(inReader) { }
        public AssemblyReference(AssemblyReference inAssemblyReference)
            : base(inAssemblyReference)
        {
        }
        public AssemblyReference(AssemblyReference inAssemblyReference, CopyingInfos inInfos)
            : base(inAssemblyReference, inInfos)
        {
        }

        /// <summary>
        /// Defers to the typed Equals, which returns false for null or any other type.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as AssemblyReference);
        }

        /// <summary>
        /// Hash comes from the base class, matching the base comparison that Equals defers to.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool GetInformations(StringBuilder inStringBuilder)
        {
            if (Assembly == null)
                return false;
            // Returns whatever the assembly appends and reports.
            return Assembly.GetInformations(inStringBuilder);
        }


        /// <summary>
        /// Only the type is checked here; the comparison itself is in the base class.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            AssemblyReference lAssemblyReference = inOther as AssemblyReference;
            if (lAssemblyReference == null)
                return false;

            return base.IsSimilar(lAssemblyReference);
        }

        public bool Equals(AssemblyReference other)
        {
            if (other == null)
                return false;

            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            AssemblyReference lAssemblyReference = inOther as AssemblyReference;
            if (lAssemblyReference == null)
                return false;

            // Passes the original object, already known to be an AssemblyReference, on to the
            // base.
            return base.Equalise(inOther);
        }


        #region KnownObject
        private static readonly Guid TypeIdentifier = new System.Guid("{E1BB4124-0025-485D-A3FB-964F59B1C3A5}");
        
        /// <summary>[Internal] For serialistion purpose. Do net get. Do not delete.</summary>
        [Preserve]
        static private IEnumerable<Type> GetKnownType()
        {
            // Every type registered with the application's known-object factory, as for the other
            // known objects.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override Guid GetTypeIdentifier()
        {
            return AssemblyReference.TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new AssemblyReference();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => new AssemblyReference(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(AssemblyReference) };
        }
        #endregion

        #region ICloneable
        /// <summary>
        /// Clone goes through the base copy constructor without CopyingInfos.
        /// </summary>
        public override object Clone()
        {
            return new AssemblyReference(this);
        }
        #endregion

        #region ICopyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new AssemblyReference(this, inInfos);
        }

        #endregion

        #region IReplacable

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Any other type is rejected with false before the base performs the replacement.
            AssemblyReference lBodyReference = inOther as AssemblyReference;
            if (lBodyReference == null)
                return false;

            return base.Replace(lBodyReference, inInfos);
        }

        #endregion

    }
    
}
