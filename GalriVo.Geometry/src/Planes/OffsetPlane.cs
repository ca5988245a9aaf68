using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Maths;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Planes
{
    /// <summary>
    /// A Plane offset from another reference
    /// </summary>
    [DebuggerDisplay("OffsetPlane")]
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class OffsetPlane : ConstructionPlane, IEquatable<OffsetPlane>
    {
        /// <summary>
        /// Fixed identifier written with this type so saved documents can map the data back to
        /// OffsetPlane; changing it stops existing files from loading as offset planes.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("BF0F8519-589C-4504-8482-23712D5A01A5");

        /// <summary>
        /// Changes to the reference plane are reported as geometry changes, so dependents rebuild
        /// when the source plane moves.
        /// </summary>
        private const PropertyModifications FirstPlanePM = PropertyModifications.Geometry;
        private const PropertyModifications DistancePM = PropertyModifications.Geometry;

        /// <summary>
        /// Gets or sets the original plane the offset is applied to.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IPlaneProviderReference OriginalPlane
        {
            get { return originalPlane; }
            set
            {
                SetOriginalPlane(value, true);
            }
        }

        /// <summary>
        /// Routes the change through SetReference so back-references stay registered and, when
        /// inManageUndoRedo is true, the change can be undone.
        /// </summary>
        public void SetOriginalPlane(IPlaneProviderReference inValue, bool inManageUndoRedo)
        {
            this.SetReference(this.originalPlane, inValue, value => {
              this.originalPlane = value;
              this.OnPropertyChanged(nameof(OriginalPlane), FirstPlanePM);
            }, nameof(OriginalPlane), FirstPlanePM, inManageUndoRedo);
        }

        /// <summary>
        /// Assigns the field only: no notification, no undo entry and no back-reference update.
        /// Meant for loading or bulk restores where the caller handles those itself.
        /// </summary>
        public void SetOriginalPlaneRaw(IPlaneProviderReference inValue) 
        { 
          this.originalPlane = inValue; 
        }

      IPlaneProviderReference originalPlane = null;

      /// <summary>
      /// Gets or sets the type of the original plane.
      /// </summary>
        public ProvidedPlaneType OriginalPlaneType
        {
            get { return originalPlaneType; }
            set
            {
                SetOriginalPlaneType(value, true);
            }
        }

        /// <summary>
        /// The plane type picks which plane the reference provides, so changing it moves this plane
        /// the same way a new reference would.
        /// </summary>
        public void SetOriginalPlaneType(ProvidedPlaneType inValue, bool inManageUndoRedo)
        {
            this.SetValue(this.originalPlaneType, inValue, value => {
              this.originalPlaneType = value;
              this.OnPropertyChanged(nameof(OriginalPlaneType), FirstPlanePM);
            }, nameof(OriginalPlaneType), inManageUndoRedo);
        }

        ProvidedPlaneType originalPlaneType = ProvidedPlaneType.Unknown;

        /// <summary>
        /// Gets or sets the offset distance.
        /// </summary>
        [LengthParameterType(Name = "DistanceConstraint_Distance", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double OffsetDistance
        {
            get { return offsetDistance; }
            set 
            {
                SetOffsetDistance(value, true);
            }
        }

        /// <summary>
        /// SetLength treats the value as a length, so it takes part in unit handling and undo like
        /// the other length parameters.
        /// </summary>
        public void SetOffsetDistance(double inValue, bool inManageUndoRedo)
        {
            this.SetLength(this.offsetDistance, inValue, value => {
              this.offsetDistance = value;
              this.OnPropertyChanged(nameof(OffsetDistance), DistancePM);
            }, nameof(OffsetDistance), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the distance with no notification and no undo entry; used by ApplyUnitsRaw.
        /// </summary>
        public void SetOffsetDistanceRaw(double inValue) 
        { 
          this.offsetDistance = inValue; 
        }

      double  offsetDistance = 0;

        /// <summary>
        /// Initializes the <see cref="OffsetPlane"/> class.
        /// </summary>
        public OffsetPlane()
            : base()
        {

        }

        /// <summary>
        /// Reading order must match WriteRaw: reference, then type as a byte, then distance.
        /// Reordering either side breaks saved files.
        /// </summary>
        protected OffsetPlane(IReader inReader)
            : base(inReader)
        {
            originalPlane = inReader.ReadReference<IPlaneProviderReference>(nameof(OriginalPlane), this, FirstPlanePM);
            originalPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(nameof(OriginalPlaneType));
            offsetDistance = inReader.ReadDouble(nameof(OffsetDistance));
        }

        /// <summary>
        /// Initializes the <see cref="OffsetPlane"/> class.
        /// </summary>
        /// <param name="inBasicPlaneProvider">The in basic plane provider.</param>
        public OffsetPlane(OffsetPlane inBasicPlaneProvider)
            : this(inBasicPlaneProvider, null)
        {

        }

        /// <summary>
        /// Initializes the <see cref="OffsetPlane"/> class.
        /// </summary>
        /// <param name="inOffsetPlane">The in offset plane.</param>
        /// <param name="inInfos">The in infos.</param>
        public OffsetPlane(OffsetPlane inOffsetPlane, CopyingInfos inInfos)
            : base(inOffsetPlane, inInfos)
        {
            // With copy infos the reference is remapped through the copy context. Without them it
            // is cloned and re-owned by this new plane. A null reference stays null in both cases.
            if (inInfos != null)
            {
                originalPlane = (IPlaneProviderReference)inOffsetPlane.originalPlane?.Copy(inInfos);
            }
            else
            {
                originalPlane = (IPlaneProviderReference)inOffsetPlane.originalPlane?.Clone(this);
            }
            originalPlaneType = inOffsetPlane.originalPlaneType;
            offsetDistance = inOffsetPlane.offsetDistance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:OffsetPlane"/> class.
        /// </summary>
        /// <param name="inDocument">The in document.</param>
        /// <param name="inMacroAction">The in macro action.</param>
        public OffsetPlane(IDocument inDocument, OffsetPlaneMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // An identifier that cannot be resolved in the target document leaves the plane
            // without a reference, and MakeGeometry then yields no geometry.
            if (inMacroAction.OriginalPlaneIdentifier != null && inMacroAction.OriginalPlaneIdentifier.TryCreateReference<IPlaneProviderReference>(inDocument, out IPlaneProviderReference reference))
            {
                originalPlane = reference;
            }
            else
            {
                originalPlane = null;
            }
            originalPlaneType = inMacroAction.OriginalPlaneType;
            offsetDistance = inMacroAction.OffsetDistance;
        }

        /// <summary>
        /// Gets the referenced items.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }
            if (originalPlane != null)
            {
                foreach (var item in originalPlane.ReferencedItems)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Gets the referenced items.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var item in base.GetByReferenceItems())
            {
                yield return item;
            }
            if (originalPlane != null)
            {
                foreach (var item in originalPlane.ReferencedItems)
                {
                    yield return new ByReference(item, nameof(OriginalPlane), FirstPlanePM);
                }
            }
        }

        /// <summary>
        /// Unreferences this instance.
        /// </summary>
        /// <param name="inManageUndoRedo">Value indicating whether we should manage the Undo/Redo.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The reference is cleared before the base unreference runs, so the back-reference is
            // dropped while this object is still fully linked.
            SetOriginalPlane(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Called when a reference changed.
        /// </summary>
        /// <param name="inReference">The in reference.</param>
        /// <param name="inPropertyName">Name of the in property.</param>
        /// <param name="inModifications">The in modifications.</param>
        public override void OnReferenceChanged(IReference inReference, string inPropertyName, PropertyModifications inModifications)
        {
            // A new reference plane invalidates the cached extent. Clearing it makes MakeGeometry
            // take the size from the new source instead of keeping the old outline.
            if (originalPlane == inReference && string.Equals(inPropertyName, nameof(OriginalPlane), StringComparison.InvariantCulture))
            {
                Extent = Range2D.Empty;
            }

            base.OnReferenceChanged(inReference, inPropertyName, inModifications);
        }

        /// <summary>
        /// Notifies a property change in a referenceable object
        /// </summary>
        /// <param name="inDeepPropertyChange">The in deep property change.</param>
        /// <param name="inModifications"></param>
        /// <param name="inBackReference"></param>
        /// <returns></returns>
        public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            // A recalculation of the referenced plane must cascade here, because this plane's
            // position is derived from it.
            if (inModifications.Contains(PropertyModifications.Recalculate) && inBackReference.IsProperty(nameof(OriginalPlane)))
            {
                return PropertyModifications.Recalculate;
            }

            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        /// <summary>
        /// Calculs the geometry.
        /// </summary>
        protected override BoundedPlane? MakeGeometry()
        {
            // Without a reference there is no geometry rather than a default plane.
            if (originalPlane == null)
            {
                return null;
            }
            // The offset is applied to the absolute plane, so the result is in world coordinates
            // whatever frame the source uses.
            var lPlane = originalPlane.GetAbsolutePlane(originalPlaneType).MakeOffsetPlane(offsetDistance);
            // The extent is computed only once and then kept, so later offset changes move the
            // plane without resizing it. The 0.01 and 10 degree values are the tolerances passed
            // to build the source's bounded outline.
            if (this.Extent.IsEmpty)
            {
              var bPlaneRel = originalPlane.GetRelativeBoundedPlane(originalPlaneType, 0.01, GalriVo.Base.Maths.Angle.DegreesToRadians(10.0));
              this.Extent = bPlaneRel.Extent;
            }
            return new BoundedPlane(lPlane, this.Extent);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as OffsetPlane);
        }

        /// <summary>
        /// Applies user units.
        /// </summary>
        /// <param name="inConfiguration">The in configuration.</param>
        /// <returns></returns>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            double factor = inConfiguration.LengthFactorFromUnit();
            SetOffsetDistance(offsetDistance * factor, false);
            
            return base.ApplyUnits(inConfiguration);
        }

        /// <summary>
        /// Applies user units.
        /// </summary>
        /// <param name="inConfiguration">The in configuration.</param>
        /// <returns></returns>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            double factor = inConfiguration.LengthFactorFromUnit();
            SetOffsetDistanceRaw(offsetDistance * factor);
            
            return base.ApplyUnitsRaw(inConfiguration);
        }

        /// <summary>
        /// Gets the macro action.
        /// </summary>
        /// <returns></returns>
        public override IMacroAction GetMacroAction()
        {
            return new OffsetPlaneMacroAction(this);
        }

        /// <summary>
        /// Determines whether the specified item is similar.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns>
        ///   <c>true</c> if the specified item is similar; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            var lOther = inOther as OffsetPlane;

            if (lOther == null)
            {
                return false;
            }
            if(!Editable.AreSimilar(this.originalPlane, lOther.originalPlane))
            {
                return false;
            }
            if (!offsetDistance.EqualsWithTol(lOther.offsetDistance, 1e-9))
            {
                return false;
            }
            
            return base.IsSimilar(lOther);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(OffsetPlane other)
        {
            if (other == null)
            {
                return false;
            }
            if (!object.Equals(originalPlane, other.originalPlane))
            {
              return false;
            }
            if (originalPlaneType != other.originalPlaneType)
            {
                return false;
            }
            if (!offsetDistance.EqualsWithTol(other.offsetDistance, 1e-9))
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Equalizes this entity with the specified other.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns>a value indicating whether the value was set</returns>
        public override bool Equalise(object inOther)
        {
            var lOffsetPlane = inOther as OffsetPlane;

            if (lOffsetPlane == null)
            {
                return false;
            }

            bool lValue = false;
            
            if (!object.Equals(originalPlane, lOffsetPlane.originalPlane))
            {
              OriginalPlane = lOffsetPlane.originalPlane;
              lValue = true;
            }
            if (originalPlaneType != lOffsetPlane.originalPlaneType )
            {
              OriginalPlaneType = lOffsetPlane.originalPlaneType;
              lValue = true;
            }
            if(!offsetDistance.EqualsWithTol(lOffsetPlane.offsetDistance, 1e-9))
            {
              OffsetDistance = lOffsetPlane.offsetDistance;
              lValue = true;
            }

            // A non-short-circuit OR is used so the base Equalise always runs, even when a field
            // here already changed.
            return lValue | base.Equalise(inOther);
        }

        #region Specific Localization Information

        /// <summary>
        /// Gets the local name of the class.
        /// </summary>
        /// <value>The local name.</value>
        public static string LocalizedClassName
        {
          get
          {
            return Resources.OffsetPlane_OffsetPlane;
          }
        }

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        /// <returns></returns>
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        #endregion

        #region Specific RW Information

        /// <summary>
        /// Gets the known types (for datacontract serialization).
        /// </summary>
        /// <returns></returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the type identifier for serialization
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets a delegate that can instanciate an object with the right data contract
        /// </summary>
        /// <returns></returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return new InstanciateKnownObjectDelegate(() => new OffsetPlane());
        }

        /// <summary>
        /// Gets a delegate that can instanciate an object with the right data contract
        /// </summary>
        /// <returns></returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return new InstanciateWithReaderKnownObjectDelegate((reader) => new OffsetPlane(reader));
        }

        /// <summary>
        /// Gets the know types contained in this module.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(OffsetPlane) };
        }

        #endregion

        #region ICopyable Members

        public override object Clone()
        {
            return new OffsetPlane(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new OffsetPlane(this, inInfos);
        }

        #endregion

        #region IReplaceable Members

        /// <summary>
        /// Only the reference takes part in replacement. If this plane has no reference, nothing
        /// here is replaced and only the base runs.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var lOther = inOther as OffsetPlane;
            if (lOther == null)
            {
                return false;
            }

            bool lValue = false;

            if (originalPlane != null)
            {
                lValue |= originalPlane.Replace(lOther.originalPlane, inInfos);
            }

            return lValue | base.Replace(lOther, inInfos);
        }

        #endregion

        #region IReadWriteable Members

        /// <summary>
        /// Write order must mirror ReadRaw and the reader constructor. Returns the running byte
        /// count, including the base.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long wb = base.WriteRaw(inWriter);

            wb += inWriter.WriteReference(nameof(OriginalPlane), this.originalPlane);
            wb += inWriter.WriteEnumAsByte<ProvidedPlaneType>(nameof(OriginalPlaneType), (byte)this.originalPlaneType);
            wb += inWriter.WriteDouble(nameof(OffsetDistance), this.offsetDistance);

            return wb;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            originalPlane = inReader.ReadReference<IPlaneProviderReference>(nameof(OriginalPlane), this, FirstPlanePM);
            originalPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(nameof(OriginalPlaneType));
            offsetDistance = inReader.ReadDouble(nameof(OffsetDistance));
        }

        #endregion
    }
}
