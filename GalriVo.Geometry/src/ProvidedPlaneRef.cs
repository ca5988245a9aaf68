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
      @class ProvidedPlaneRef
         Reference to provided plane. A provided plane is known at construction time. For example it might be a specific
         work plane, or a "spatially mapped" plane, like the result of mapping the top face of a part to another one.
     */
    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    public sealed class ProvidedPlaneRef : PlaneRef, IEquatable<ProvidedPlaneRef>
    {
        #region Data Members

        /// Provider of plane.
        private IPlaneRefProvider providerPlane;

        #endregion // !Data Members

        #region Properties

        /// Gets or sets the provider plane
        [IgnoreEntityFrameworkAttribute]
        [System.Runtime.Serialization.IgnoreDataMember]
        public IPlaneRefProvider ProviderPlane
        {
            get
            {
                return providerPlane;
            }
            set
            {
                SetProviderPlane(value, true);
            }
        }

        /// Sets the provider plane
        public void SetProviderPlane(IPlaneRefProvider inValue, bool inManageUndoRedo)
        {
            // Like the axis setter, this routes through SetByReference so undo/redo and the
            // "ProviderPlane" notification stay consistent.
            SetByReference<IPlaneRefProvider>(providerPlane, inValue, delegate (IPlaneRefProvider v) { providerPlane = v; OnPropertyChanged("ProviderPlane", PropertyModifications.Local); }, "ProviderPlane", PropertyModifications.Local, inManageUndoRedo);
        }

        /// Gets or sets the ID of the provider plane
        [DataMember(Name = "PrId")]
        public int ProviderPlaneId
        {
            get
            {
                // A missing provider is written as the ID -1.
                if (providerPlane == null)
                    return -1;
                return providerPlane.RefId;
            }
            set
            {
                // This resolves by ID during data-contract loading, and the field is set through
                // the callback once the target is known.
                ResolveReference(value, providerPlane, delegate (IReferenceable r) { providerPlane = (IPlaneRefProvider)r; }, "ProviderPlane", PropertyModifications.Local);
            }
        }

        #endregion // !Properties

        #region Methods

        /// Default constructor
        public ProvidedPlaneRef()
        {
            providerPlane = null;
        }

        /// Constructor with parameters
        public ProvidedPlaneRef(IPlaneRefProvider inProviderPlane)
        {
            providerPlane = inProviderPlane;
        }

        /// Constructor through reading for serialization
        private ProvidedPlaneRef(IReader inReader)
            : base(inReader)
        {
            // The key must match "ProviderPlane" as written in WriteRaw.
            inReader.ReadByReference<IPlaneRefProvider>("ProviderPlane", this, delegate (IPlaneRefProvider r) { providerPlane = r; }, PropertyModifications.Local);
        }

        /// Copy constructor
        /// @param inProvidedPlaneRef : Provided plane ref to copy
        public ProvidedPlaneRef(ProvidedPlaneRef inProvidedPlaneRef)
            : this(inProvidedPlaneRef, null)
        {
        }

        /// Copy constructor
        /// @param inProvidedPlaneRef : Provided plane ref to copy
        /// @param inInfos : Infos concerning the copy (scheduled links to be resolved...)
        public ProvidedPlaneRef(ProvidedPlaneRef inProvidedPlaneRef, CopyingInfos inInfos)
            : base(inProvidedPlaneRef, inInfos)
        {
            // Copy infos redirect the provider to its copy. Without them the clone shares the
            // original provider.
            providerPlane = inInfos != null ? inInfos.Copy(inProvidedPlaneRef.providerPlane) : inProvidedPlaneRef.providerPlane;
        }

        /// From Object
        public override bool Equals(object obj)
        {
            return Equals(obj as ProvidedPlaneRef);
        }

        /// From Object
        public override int GetHashCode()
        {
            // This is an identity hash, while Equals compares the provider and base state, so
            // equal instances may hash differently.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// Frees up any internal references that may be associated with this Element.
        public override void Unreference(bool inManageUndoRedo)
        {
            // The provider is released before the base, with undo handled according to
            // inManageUndoRedo.
            SetProviderPlane(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// Is this plane here for mapping spatial transformation (i.e. conception only. The result
        /// of the mapping will give the real plane.
        public override bool IsSpatialMappingResult
        {
            get
            {
                // With no provider this reads as false instead of throwing.
                return providerPlane != null && providerPlane.IsSpatialMappingResult;
            }
        }

        /// From IPlaneRef
        public override bool HasPlane(ProvidedPlaneType inPlaneType)
        {
            return providerPlane != null && providerPlane.HasPlane(inPlaneType);
        }

        /// From IPlaneRef
        public override Plane GetPlane()
        {
            // There is no null guard here; only call it when HasPlane confirms a provider.
            return providerPlane.GetRelativePlane(ProvidedPlaneType.Unknown);
        }

        /// From IPlaneRef
        public override Plane GetRelativePlane(ProvidedPlaneType inPlaneType)
        {
            // This also dereferences the provider without a check.
            return providerPlane.GetRelativePlane(inPlaneType);
        }

        /// From IPlaneRef
        public override BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
        {
            // The tolerances are passed through unchanged to the provider.
            return providerPlane.GetRelativeBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance);
        }


        /// From IEditable.
        /// @param inOther : The object against which to compare
        /// @return True if this instance and inOther are similar, false otherwise.
        public override bool IsSimilar(object inOther)
        {
            ProvidedPlaneRef providedPlaneRef = inOther as ProvidedPlaneRef;
            if (providedPlaneRef == null)
                return false;
            // This is similarity of providers, not identity, unlike Equals below.
            if (!Editable.AreSimilar(providerPlane, providedPlaneRef.providerPlane))
                return false;
            return base.IsSimilar(providedPlaneRef);
        }

        /// From IEquatable.
        /// @param inOther : The object against which to compare
        /// @return True if this instance and inOther are equal, false otherwise.
        public bool Equals(ProvidedPlaneRef other)
        {
            if (other == null)
                return false;
            // Equality requires the identical provider instance.
            if (providerPlane != other.providerPlane)
                return false;
            return base.Equals(other);
        }

        /// From IEquaizable
        /// @param inOther : The object against which to equalize this instance.
        /// @return True if this object was modified.
        public override bool Equalise(object inOther)
        {
            ProvidedPlaneRef providedPlaneRef = inOther as ProvidedPlaneRef;
            if (providedPlaneRef == null)
                return false;
            bool isModified = false;
            if (providerPlane != providedPlaneRef.providerPlane)
            {
                // Assigning through the property keeps undo/redo and notifications.
                ProviderPlane = providedPlaneRef.providerPlane;
                isModified = true;
            }
            // The single | still evaluates base.Equalise when the provider already changed.
            return isModified | base.Equalise(inOther);
        }

        /// From ITypedObject. Called by data context contract resolver to dynamically resolve 
        /// the known types of this class.
        /// @return the known Types of this class
        [PreserveAttribute]
        static private System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
        {
            // This exposes every factory-known type to the data-contract resolver.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// From ITypedObject
        public override Guid GetTypeIdentifier()
        {
            // This persisted GUID must stay stable for saved data to load.
            return TypeIdentifier;
        }

        /// From ITypedObject
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate()
            {
                return new ProvidedPlaneRef();
            };
        }

        /// From ITypedObject
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader)
            {
                return new ProvidedPlaneRef(reader);
            };
        }
        /// From ITypedObject
        public override System.Type[] GetKnownTypes()
        {
            return new System.Type[] { 
                typeof(ProvidedPlaneRef)
            };
        }

        /// From ICloneable
        public override object Clone()
        {
            return new ProvidedPlaneRef(this);
        }

        /// From ICopyable
        public override object Copy(CopyingInfos inInfos)
        {
            return new ProvidedPlaneRef(this, inInfos);
        }

        /// Writes this object to an IWriter.
        protected override long WriteRaw(IWriter inWriter)
        {
            long nByteWritten = base.WriteRaw(inWriter);
            // The key name must match the one used by ReadRaw and the reader constructor.
            nByteWritten += inWriter.WriteByReference("ProviderPlane", providerPlane);
            return nByteWritten;
        }

        /// Reads this object from an IReader.
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReference<IPlaneRefProvider>("ProviderPlane", this, delegate (IPlaneRefProvider r) { providerPlane = r; }, PropertyModifications.Local);
        }

        #endregion // !Methods

        #region Constants

        /// Type identifier
        private static readonly Guid TypeIdentifier = new Guid("C699BA6D-0691-4A41-93C3-EE63E19F205C");

        #endregion // !Constants
    }
}
