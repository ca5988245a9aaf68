using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry
{
    /// <summary>
    /// Represents a point ref given by a point provider.
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public sealed class ProvidedPointRef : PointRef, IEquatable<ProvidedPointRef>
    {
        #region Fields

        /// <summary>
        /// Saved in files to identify this type; changing it breaks loading of existing data.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("1D8C5016-4D5C-4875-9585-E8E3549129AE");

        /// <summary>
        /// Null by default, and GetPoint and GetRelativePoint then throw NullReferenceException
        /// until a provider is set.
        /// </summary>
        private IPointRefProvider providerPoint;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the provider point.
        /// </summary>
        /// <value>The ProviderPoint value.</value>
        [IgnoreEntityFramework, IgnoreDataMember]
        public IPointRefProvider ProviderPoint
        {
            get { return providerPoint; }
            set { SetProviderPoint(value, true); }
        }

        /// <summary>
        /// Sets the ProviderPoint.
        /// </summary>
        /// <param name="inValue">The value to set.</param>
        /// <param name="inManageUndoRedo">true to manage undo redo else false.</param>
        public void SetProviderPoint(IPointRefProvider inValue, bool inManageUndoRedo)
        {
            // SetByReference records undo for the reference swap and skips the callback when it is
            // the same provider.
            SetByReference(providerPoint, inValue, v =>
            {
                providerPoint = v;
                OnPropertyChanged(nameof(ProviderPoint), PropertyModifications.Value);
            }, nameof(ProviderPoint), PropertyModifications.Value, inManageUndoRedo);
        }

        /// <summary>
        /// Gets or sets the provider point that store the point.
        /// </summary>
        /// <value>The ProviderPoint Id.</value>
        [DataMember(Name = "PrId")]
        public int ProviderPointId
        {
            get
            {
                // -1 is saved under the name "PrId" when there is no provider.
                if (providerPoint == null) return -1;
                return providerPoint.RefId;
            }
            set
            {
                // On load the provider is resolved from its id, possibly after it has itself been
                // read.
                ResolveReference<IPointRefProvider>(value, providerPoint, r => { providerPoint = (IPointRefProvider)r; }, nameof(ProviderPoint), PropertyModifications.Value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProvidedPointRef"/> class.
        /// </summary>
        public ProvidedPointRef()
        {
            providerPoint = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProvidedPointRef"/> class.
        /// </summary>
        /// <param name="inProviderPoint">The point provider.</param>
        public ProvidedPointRef(IPointRefProvider inProviderPoint)
        {
            providerPoint = inProviderPoint;
        }

        /// <summary>
        /// Serialize constructor
        /// </summary>
        /// <param name="inReader">Data reader</param>
        ProvidedPointRef(IReader inReader)
            : base(inReader)
        {
            // Read by reference because the provider is a separate object that is stored on its
            // own.
            inReader.ReadByReference<IPointRefProvider>(nameof(ProviderPoint), this, r => { providerPoint = r; }, PropertyModifications.Value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProvidedPointRef"/> class.
        /// </summary>
        /// <param name="inProvidedPointRef">ProvidedPointRef to copy</param>
        public ProvidedPointRef(ProvidedPointRef inProvidedPointRef)
            : this(inProvidedPointRef, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProvidedPointRef"/> class.
        /// </summary>
        /// <param name="inProvidedPointRef">ProvidedPointRef to copy</param>
        /// <param name="inInfos"></param>
        public ProvidedPointRef(ProvidedPointRef inProvidedPointRef, CopyingInfos inInfos)
            : base(inProvidedPointRef, inInfos)
        {
            // When inInfos is null the copy shares the source's provider instead of copying it.
            providerPoint = inInfos != null ? inInfos.Copy(inProvidedPointRef.providerPoint) : inProvidedPointRef.providerPoint; // Do not copy children if null copying info
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ProvidedPointRef);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Identity hash, because Equals depends on a provider reference that can change.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Unreference this from other objects.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The provider is cleared before the base runs, so the whole unreference lands in one
            // undo scope.
            SetProviderPoint(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Determines whether this PointRef has a provided point of the specified type.
        /// </summary>
        /// <param name="inPointType">Type of the in point.</param>
        /// <returns>true if inPointType is handle by this object; false otherwise.</returns>
        public override bool HasPoint(ProvidedPointType inPointType)
        {
            // With no provider, no point type is reported, which keeps callers from reaching
            // GetPoint's null dereference.
            if (providerPoint == null) return false;
            return providerPoint.HasPoint(inPointType);
        }

        /// <summary>
        /// Gets the absolute point.
        /// </summary>
        /// <returns></returns>
        public override Point GetPoint()
        {
            // The provider's Unknown relative point is treated as the absolute point.
            return providerPoint.GetRelativePoint(ProvidedPointType.Unknown);
        }

        /// <summary>
        /// Gets the relative point.
        /// </summary>
        /// <param name="inPointType">Type of the in point.</param>
        /// <returns></returns>
        public override Point GetRelativePoint(ProvidedPointType inPointType)
        {
            return providerPoint.GetRelativePoint(inPointType);
        }

        /// <summary>
        /// Determines whether instance is similar to other instance without equal to.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>
        ///     Return true if instance is similar to other instance; otherwise, false.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            ProvidedPointRef other = inOther as ProvidedPointRef;
            if (other == null) return false;
            // Similarity compares the providers through AreSimilar, while Equals requires the same
            // provider instance.
            if (!Editable.AreSimilar(providerPoint, other.providerPoint)) return false;
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified other is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(ProvidedPointRef other)
        {
            if (other == null) return false;
            if (providerPoint != other.providerPoint) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Make this equal to other.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>Return true if something has changed; otherwise, false.</returns>
        public override bool Equalise(object inOther)
        {
            ProvidedPointRef other = inOther as ProvidedPointRef;
            if (other == null) return false;
            bool result = false;
            if (providerPoint != other.providerPoint)
            {
                // Through the property, so undo and notification both happen.
                ProviderPoint = other.providerPoint;
                result = true;
            }
            return result | base.Equalise(inOther);
        }

        /// <summary>
        /// Gets the known type of this item.
        /// </summary>
        /// <returns>All known object types.</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets a unique identifier for the type of this class.
        /// </summary>
        /// <returns>A unique identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instantiate known object delegate.
        /// </summary>
        /// <returns>The instantiate known object delegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ProvidedPointRef();
        }

        /// <summary>
        /// Gets the instantiate with reader known object delegate.
        /// </summary>
        /// <returns>The instantiate with reader known object delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new ProvidedPointRef(reader);
        }

        /// <summary>
        /// Gets the known object types this object contains.
        /// This method is used to register all know object types.
        /// </summary>
        /// <returns>all types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[]
                {
                    typeof (ProvidedPointRef)
                };
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new ProvidedPointRef(this);
        }

        /// <summary>
        /// Copies the specified in infos.
        /// </summary>
        /// <param name="inInfos">The in infos.</param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new ProvidedPointRef(this, inInfos);
        }
        #endregion

        #region Read/Write method

        /// <summary>
        /// Write instance to inWriter.
        /// </summary>
        /// <param name="inWriter">The in writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long nb = base.WriteRaw(inWriter);
            // Written as a reference id instead of inline, so the provider stays one object shared
            // by everything that refers to it.
            nb += inWriter.WriteByReference(nameof(ProviderPoint), providerPoint);
            return nb;
        }

        /// <summary>
        /// Read instance to inReader.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReference<IPointRefProvider>(nameof(ProviderPoint), this, v => { providerPoint = v; }, PropertyModifications.Value);
        }
        #endregion
    }
}
