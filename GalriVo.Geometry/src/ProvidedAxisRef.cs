using System;
using System.Collections.Generic;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using System.Runtime.Serialization;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Providers;
using GalriVo.Base;
using GalriVo.Base.Context;

namespace GalriVo.Geometry
{
    /**
      @class ProvidedAxisRef
         Reference to provided axis. A provided axis is known at construction time. For example it might be a specific
         work axis, or the main planar face of a planar shape.
     */

    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    public sealed class ProvidedAxisRef : AxisRef, IEquatable<ProvidedAxisRef>
    {
        #region Data Members

        /// Provider of axis.
        private IAxisRefProvider providerAxis;

        #endregion // !Data Members

        #region Properties

        /// Gets or sets the provider axis
        [IgnoreEntityFrameworkAttribute]
        [System.Runtime.Serialization.IgnoreDataMember]
        public IAxisRefProvider ProviderAxis
        {
            get
            {
                return providerAxis;
            }
            set
            {
                SetProviderAxis(value, true);
            }
        }

        /// Sets the provider axis
        public void SetProviderAxis(IAxisRefProvider inValue, bool inManageUndoRedo)
        {
            // Assigning the field directly skips undo recording and change notification; go
            // through SetByReference so undo/redo and the "ProviderAxis" notification stay in
            // step.
            SetByReference<IAxisRefProvider>(providerAxis, inValue, delegate (IAxisRefProvider v) { providerAxis = v; OnPropertyChanged("ProviderAxis", PropertyModifications.Local); }, "ProviderAxis", PropertyModifications.Local, inManageUndoRedo);
        }

        /// Gets or sets the ID of the provider axis
        [DataMember(Name = "PrId")]
        public int ProviderAxisId
        {
            get
            {
                // With no provider the ID reads as -1, so a saved reference with no provider has a
                // value distinct from any real RefId.
                if (providerAxis == null)
                    return -1;
                return providerAxis.RefId;
            }
            set
            {
                // Called while data-contract deserializing. The ID is handed to ResolveReference
                // and the field is filled through the callback, because the provider object may
                // not be loaded yet.
                ResolveReference(value, providerAxis, delegate (IReferenceable r) { providerAxis = (IAxisRefProvider)r; }, "ProviderAxis", PropertyModifications.Local);
            }
        }

        #endregion // !Properties

        #region Methods

        /// Default constructor
        public ProvidedAxisRef()
        {
            providerAxis = null;
        }

        /// Constructor with parameters
        public ProvidedAxisRef(IAxisRefProvider inProviderAxis)
        {            
            providerAxis = inProviderAxis;
        }

        /// Constructor through reading for serialization
        private ProvidedAxisRef(IReader inReader) : base(inReader)
        {
            // Must read the same "ProviderAxis" key that WriteRaw writes, or saved files will not
            // load back.
            inReader.ReadByReference<IAxisRefProvider>("ProviderAxis", this, delegate (IAxisRefProvider r) { providerAxis = r; }, PropertyModifications.Local);
        }

        /// Copy constructor
        /// @param inProvidedAxisRef : Provided axis ref to copy
        public ProvidedAxisRef(ProvidedAxisRef inProvidedAxisRef) : this(inProvidedAxisRef, null)
        {
        }

        /// Copy constructor
        /// @param inProvidedAxisRef : Provided axis ref to copy
        /// @param inInfos : Infos concerning the copy (scheduled links to be resolved...)
        public ProvidedAxisRef(ProvidedAxisRef inProvidedAxisRef, CopyingInfos inInfos) : base(inProvidedAxisRef, inInfos)
        {
            // With copy infos the provider is mapped through inInfos.Copy, so a copied group can
            // point to its own copied provider. Without them the copy shares the source's
            // provider.
            providerAxis = inInfos != null ? inInfos.Copy(inProvidedAxisRef.providerAxis) : inProvidedAxisRef.providerAxis;
        }

        /// From Object
        public override bool Equals(object obj)
        {
            return Equals(obj as ProvidedAxisRef);
        }

        /// From Object
        public override int GetHashCode()
        {
            // Uses identity hashing while Equals compares content. Equal but distinct instances
            // can therefore hash differently, so do not rely on this type as a content key in
            // hashed collections.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// Frees up any internal references that may be associated with this Element.
        public override void Unreference(bool inManageUndoRedo)
        {
            // The provider is cleared before the base class, so the provider link is released
            // first and, when requested, recorded for undo.
            SetProviderAxis(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// Gets the geometry of this reference
        protected override Axis GetGeometry()
        {
            // Unlike HasAxis, this does not check for null. Call it only when a provider is set,
            // for example after HasAxis returns true.
            return providerAxis.GetRelativeAxis(ProvidedAxisType.Unknown);
        }

        /// From IAxisProvider
        public override bool HasAxis(ProvidedAxisType inAxisType)
        {
            // A missing provider reads as "no axis" instead of throwing, so callers can test this
            // first.
            return providerAxis != null && providerAxis.HasAxis(inAxisType);
        }

        /// From IAxisProvider
        public override Axis GetAxis(ProvidedAxisType inAxisType)
        {
            // The relative axis is returned here too, so GetAxis and GetRelativeAxis give the same
            // result for this type.
            return providerAxis.GetRelativeAxis(inAxisType);
        }

        /// From IAxisProvider
        public override Axis GetRelativeAxis(ProvidedAxisType inAxisType)
        {
            return providerAxis.GetRelativeAxis(inAxisType);
        }

        /// From IDirectionProvider
        public override bool HasDirection(ProvidedDirectionType inDirectionType)
        {
            // Only the Z-type directions are served, and all of them come from the provider's
            // Unknown axis; any other type reports false.
            if (providerAxis == null)
                return false;
            switch (inDirectionType)
            {
                case ProvidedDirectionType.Unknown:
                case ProvidedDirectionType.PositiveZ:
                case ProvidedDirectionType.NegativeZ:
                    return providerAxis.HasAxis(ProvidedAxisType.Unknown);
                default:
                    return false;
            }
        }

        /// From IDirectionProvider
        public override UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
        {
            // No null check on the provider. Keep this consistent with HasDirection: callers
            // should check it before asking for a direction.
            Axis axis = providerAxis.GetRelativeAxis(ProvidedAxisType.Unknown);
            outOrigin = axis.Po;
            switch (inDirectionType)
            {
                case ProvidedDirectionType.Unknown:
                case ProvidedDirectionType.PositiveZ:
                    // The axis direction Vx is treated as the positive Z direction of this
                    // reference. For NegativeZ it is negated, e.g. (0,0,1) becomes (0,0,-1).
                    return axis.Vx;
                case ProvidedDirectionType.NegativeZ:
                    return -axis.Vx;
                default:
                    // Any type not handled above falls back to the global Z unit vector and is not
                    // an error; HasDirection reports false for these.
                    return UnitVector.VZ;
            }
        }


        /// From IEditable.
        /// @param inOther : The object against which to compare
        /// @return True if this instance and inOther are similar, false otherwise.
        public override bool IsSimilar(object inOther)
        {
            ProvidedAxisRef providedAxisRef = inOther as ProvidedAxisRef;
            if (providedAxisRef == null)
                return false;
            // Providers are compared by similarity, not by reference, so references to equivalent
            // providers count as similar.
            if (!Editable.AreSimilar(providerAxis, providedAxisRef.providerAxis))
                return false;
            return base.IsSimilar(providedAxisRef);
        }

        /// From IEquatable.
        /// @param inOther : The object against which to compare
        /// @return True if this instance and inOther are equal, false otherwise.
        public bool Equals(ProvidedAxisRef other)
        {
            if (other == null)
                return false;
            // Equality needs the very same provider instance, which is stricter than IsSimilar.
            if (providerAxis != other.providerAxis)
                return false;
            return base.Equals(other);
        }

        /// From IEquaizable
        /// @param inOther : The object against which to equalize this instance.
        /// @return True if this object was modified.
        public override bool Equalise(object inOther)
        {
            ProvidedAxisRef providedAxisRef = inOther as ProvidedAxisRef;
            if (providedAxisRef == null)
                return false;
            bool isModified = false;
            if (providerAxis != providedAxisRef.providerAxis)
            {
                // Going through the property records undo/redo and raises change notification.
                ProviderAxis = providedAxisRef.providerAxis;
                isModified = true;
            }
            // The non-short-circuit | makes sure base.Equalise always runs, even when this level
            // already changed something.
            return isModified | base.Equalise(inOther);
        }

        /// From ITypedObject. Called by data context contract resolver to dynamically resolve 
        /// the known types of this class.
        /// @return the known Types of this class
        [PreserveAttribute]
        static private System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
        {
            // Every type registered in the factory is returned, so data-contract deserialization
            // can resolve any provider type.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// From ITypedObject
        public override Guid GetTypeIdentifier()
        {
            // This fixed GUID identifies the type in saved data; changing it stops existing files
            // from loading.
            return TypeIdentifier;
        }

        /// From ITypedObject
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate()
            {
                return new ProvidedAxisRef();
            };
        }

        /// From ITypedObject
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new ProvidedAxisRef(reader);
            };
        }
        /// From ITypedObject
        public override System.Type[] GetKnownTypes()
        {
            return new System.Type[] { 
                typeof(ProvidedAxisRef)
            };
        }

        /// From ICloneable
        public override object Clone()
        {
            return new ProvidedAxisRef(this);
        }

        /// From ICopyable.
        public override object Copy(CopyingInfos inInfos)
        {
            return new ProvidedAxisRef(this, inInfos);
        }

        /// Writes this object to an IWriter.
        protected override long WriteRaw(IWriter inWriter)
        {
            long nByteWritten = base.WriteRaw(inWriter);
            // The key name must match the one read in ReadRaw and in the reader constructor.
            nByteWritten += inWriter.WriteByReference("ProviderAxis", providerAxis);
            return nByteWritten;
        }

        /// Reads this object from an IReader.
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReference<IAxisRefProvider>("ProviderAxis", this, delegate (IAxisRefProvider r) { providerAxis = r; }, PropertyModifications.Local);
        }

        #endregion // !Methods

        #region Constants

        /// Type identifier
        private static readonly Guid TypeIdentifier = new Guid("170DC4E5-10F5-445F-96B1-13D4612C014A");

        #endregion // !Constants
    }
}
