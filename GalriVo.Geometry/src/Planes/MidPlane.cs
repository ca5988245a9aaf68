/*
 * Defines a construction plane whose geometry comes from two referenced planes: each reference is
 * paired with a ProvidedPlaneType that picks which plane is taken from it, and MakeGeometry feeds
 * both absolute planes to MakeMidPlane. Changes to the references or types go through undo-aware
 * setters that raise Geometry modifications, and NotifyReferenceableChanged turns a Recalculate
 * from either referenced item into a recalculation of this plane. The extent is borrowed once from
 * the first plane and then kept. The reader constructor, WriteRaw and ReadRaw share one field
 * order: first reference, first type, second reference, second type. Copying, cloning, equality,
 * equalising and replacing all handle both references and both types, and the macro action can
 * rebuild the plane from identifiers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Planes
{
    /// <summary>
    /// A Mid plane
    /// </summary>
    [DebuggerDisplay("MidPlane")]
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class MidPlane : ConstructionPlane, IEquatable<MidPlane>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier as this type's serialization identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("A86CDCBF-A527-4F3E-90B1-11DD78A05443");

        /// <summary>
        /// Modification kind raised when the first plane or its type changes, and tagged on its
        /// reads and back-references; it is Geometry, so dependents see a shape change.
        /// </summary>
        private const PropertyModifications FirstPlanePM = PropertyModifications.Geometry;
        /// <summary>
        /// Same value as FirstPlanePM, used for the second plane's setter and back-references.
        /// </summary>
        private const PropertyModifications SecondPlanePM = PropertyModifications.Geometry;

        /// <summary>
        /// Gets or sets the first plane.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IPlaneProviderReference FirstPlane
        {
            get { return firstPlane; }
            set
            {
                // The property setter always passes true, so assigning through it records
                // undo/redo; call SetFirstPlane with false, or SetFirstPlaneRaw, to avoid that.
                SetFirstPlane(value, true);
            }
        }

        public void SetFirstPlane(IPlaneProviderReference inValue, bool inManageUndoRedo)
        {
            // SetReference gets the old value, the new value and a callback; the callback is what
            // stores the field and raises the change notification with FirstPlanePM.
            this.SetReference(this.firstPlane, inValue, value => {
              this.firstPlane = value;
              this.OnPropertyChanged(nameof(FirstPlane), FirstPlanePM);
            }, nameof(FirstPlane), FirstPlanePM, inManageUndoRedo);
        }

        public void SetFirstPlaneRaw(IPlaneProviderReference inValue) 
        { 
          // Plain field store: no SetReference call and no OnPropertyChanged, so nothing is
          // notified that the geometry changed.
          this.firstPlane = inValue; 
        }

      /// <summary>
      /// Stays null until assigned; while either plane is null MakeGeometry returns null.
      /// </summary>
      IPlaneProviderReference firstPlane = null;

      /// <summary>
      /// Gets or sets the second plane.
      /// </summary>
      [IgnoreEntityFramework]
      [IgnoreDataMember]
      public IPlaneProviderReference SecondPlane
      {
        get { return secondPlane; }
        set
        {
          // Like FirstPlane, the property setter always manages undo/redo.
          SetSecondPlane(value, true);
        }
      }

        public void SetSecondPlane(IPlaneProviderReference inValue, bool inManageUndoRedo)
        {
            // Mirrors SetFirstPlane but reports SecondPlane with SecondPlanePM.
            this.SetReference(this.secondPlane, inValue, value => {
              this.secondPlane = value;
              this.OnPropertyChanged(nameof(SecondPlane), SecondPlanePM);
            }, nameof(SecondPlane), SecondPlanePM, inManageUndoRedo);
        }

        public void SetSecondPlaneRaw(IPlaneProviderReference inValue) 
        { 
          // Stores the field without notification or undo, like SetFirstPlaneRaw.
          this.secondPlane = inValue; 
        }

      /// <summary>
      /// Null until assigned; a null second plane also makes MakeGeometry return null.
      /// </summary>
      IPlaneProviderReference secondPlane = null;

      /// <summary>
      /// Gets or sets the type of the first plane.
      /// </summary>
        public ProvidedPlaneType FirstPlaneType
        {
            get { return firstPlaneType; }
            set
            {
                // Assigning through the property always manages undo/redo.
                SetFirstPlaneType(value, true);
            }
        }

        public void SetFirstPlaneType(ProvidedPlaneType inValue, bool inManageUndoRedo)
        {
            // Uses SetValue rather than SetReference because the type is a plain enum, not a
            // reference; the callback stores it and raises a Geometry change.
            this.SetValue(this.firstPlaneType, inValue, value => {
              this.firstPlaneType = value;
              this.OnPropertyChanged(nameof(FirstPlaneType), FirstPlanePM);
            }, nameof(FirstPlaneType), inManageUndoRedo);
        }

      /// <summary>
      /// Passed to GetAbsolutePlane and GetRelativeBoundedPlane to choose which plane the first
      /// reference yields.
      /// </summary>
      ProvidedPlaneType firstPlaneType = ProvidedPlaneType.Unknown;

      /// <summary>
      /// Gets or sets the type of the second plane.
      /// </summary>
        public ProvidedPlaneType SecondPlaneType
        {
            get { return secondPlaneType; }
            set
            {
                SetSecondPlaneType(value, true);
            }
        }

        public void SetSecondPlaneType(ProvidedPlaneType inValue, bool inManageUndoRedo)
        {
            this.SetValue(this.secondPlaneType, inValue, value => {
              this.secondPlaneType = value;
              // Raised with FirstPlanePM, which has the same Geometry value as SecondPlanePM.
              this.OnPropertyChanged(nameof(SecondPlaneType), FirstPlanePM);
            }, nameof(SecondPlaneType), inManageUndoRedo);
        }

        /// <summary>
        /// Chooses which plane the second reference yields in MakeGeometry.
        /// </summary>
        ProvidedPlaneType secondPlaneType = ProvidedPlaneType.Unknown;

        /// <summary>
        /// Initializes the <see cref="MidPlane"/> class.
        /// </summary>
        public MidPlane()
            : base()
        {

        }

        /// <summary>
        /// Reads fields after the base has consumed its own data, in the exact order WriteRaw
        /// writes them; reordering either side would misread the stream.
        /// </summary>
        protected MidPlane(IReader inReader)
            : base(inReader)
        {
            firstPlane = inReader.ReadReference<IPlaneProviderReference>(nameof(FirstPlane), this, FirstPlanePM);
            // The type is stored as a single byte and cast back to the enum.
            firstPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(nameof(FirstPlaneType));
            secondPlane = inReader.ReadReference<IPlaneProviderReference>(nameof(SecondPlane), this, FirstPlanePM);
            secondPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(nameof(SecondPlaneType));
        }
        /// <summary>
        /// Initializes the <see cref="MidPlane"/> class.
        /// </summary>
        /// <param name="inBasicPlaneProvider">The in basic plane provider.</param>
        public MidPlane(MidPlane inBasicPlaneProvider)
            : this(inBasicPlaneProvider, null)
        {

        }

        /// <summary>
        /// Initializes the <see cref="MidPlane"/> class.
        /// </summary>
        /// <param name="inMidPlane">The in mid plane.</param>
        /// <param name="inInfos">The in infos.</param>
        public MidPlane(MidPlane inMidPlane, CopyingInfos inInfos)
            : base(inMidPlane, inInfos)
        {
            // With CopyingInfos each reference is copied through Copy(inInfos); without it (the
            // path Clone takes) each is cloned with the new instance as argument. The
            // null-conditional keeps a null reference null.
            if (inInfos != null)
            {
                firstPlane = (IPlaneProviderReference)inMidPlane.firstPlane?.Copy(inInfos);
                secondPlane = (IPlaneProviderReference)inMidPlane.secondPlane?.Copy(inInfos);
            }
            else
            {
                firstPlane = (IPlaneProviderReference)inMidPlane.firstPlane?.Clone(this);
                secondPlane = (IPlaneProviderReference)inMidPlane.secondPlane?.Clone(this);
            }
            // Enum values are copied directly, whichever branch ran above.
            firstPlaneType = inMidPlane.firstPlaneType;
            secondPlaneType = inMidPlane.secondPlaneType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:MidPlane"/> class.
        /// </summary>
        /// <param name="inDocument">The in document.</param>
        /// <param name="inMacroAction">The in macro action.</param>
        public MidPlane(IDocument inDocument, MidPlaneMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // A null identifier and a failed resolution both leave the plane null, so the new
            // plane produces no geometry until a reference is set. The out variable is reused for
            // the second lookup.
            if (inMacroAction.FirstPlaneIdentifier != null && inMacroAction.FirstPlaneIdentifier.TryCreateReference<IPlaneProviderReference>(inDocument, out IPlaneProviderReference reference))
            {
                firstPlane = reference;
            }
            else
            {
                firstPlane = null;
            }
            if (inMacroAction.SecondPlaneIdentifier != null && inMacroAction.SecondPlaneIdentifier.TryCreateReference<IPlaneProviderReference>(inDocument, out reference))
            {
                secondPlane = reference;
            }
            else
            {
                secondPlane = null;
            }
            firstPlaneType = inMacroAction.FirstPlaneType;
            secondPlaneType = inMacroAction.SecondPlaneType;
        }

        /// <summary>
        /// Gets the referenced items.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Lazy sequence: base items first, then those behind the first plane, then the second;
            // an item reachable through both references is yielded twice.
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }
            if (firstPlane != null)
            {
                foreach (var item in firstPlane.ReferencedItems)
                {
                    yield return item;
                }
            }
            if (secondPlane != null)
            {
                foreach (var item in secondPlane.ReferencedItems)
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
            // Each item is wrapped with the property name and modification kind; these are the
            // names that NotifyReferenceableChanged checks with IsProperty.
            foreach (var item in base.GetByReferenceItems())
            {
                yield return item;
            }
            if (firstPlane != null)
            {
                foreach (var item in firstPlane.ReferencedItems)
                {
                    yield return new ByReference(item, nameof(FirstPlane), FirstPlanePM);
                }
            }
            if (secondPlane != null)
            {
                foreach (var item in secondPlane.ReferencedItems)
                {
                    yield return new ByReference(item, nameof(SecondPlane), SecondPlanePM);
                }
            }
        }

        /// <summary>
        /// Unreferences this instance.
        /// </summary>
        /// <param name="inManageUndoRedo">Value indicating whether we should manage the Undo/Redo.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Clearing through the setters rather than the fields routes each removal through
            // SetReference and raises change notifications, honouring inManageUndoRedo; the base
            // is unreferenced afterwards.
            SetFirstPlane(null, inManageUndoRedo);
            SetSecondPlane(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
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
            // Only a change carrying Recalculate that arrives through FirstPlane or SecondPlane is
            // answered with just Recalculate, without consulting the base; any other combination,
            // e.g. Geometry alone or Recalculate via another property, falls through to the base.
            if (inModifications.Contains(PropertyModifications.Recalculate) && inBackReference.IsProperty(nameof(FirstPlane)))
            {
                return PropertyModifications.Recalculate;
            }
            if (inModifications.Contains(PropertyModifications.Recalculate) && inBackReference.IsProperty(nameof(SecondPlane)))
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
            // Both references are required; with only one set there is no plane to build.
            if (firstPlane == null || secondPlane == null)
            {
                return null;
            }
            // Each reference is resolved to an absolute plane using its own type selector, then
            // MakeMidPlane is applied to the first with the second as argument.
            var lMidPlane = firstPlane.GetAbsolutePlane(firstPlaneType).MakeMidPlane(secondPlane.GetAbsolutePlane(secondPlaneType));
            // The extent is only filled when empty: it is taken from the first plane's relative
            // bounded plane, called with 0.01 and 10 degrees converted to radians. Once set it is
            // reused on every later call, so a change of either plane keeps the old extent unless
            // something empties it.
            if (this.Extent.IsEmpty)
            {
              var bPlaneRel = firstPlane.GetRelativeBoundedPlane(firstPlaneType, 0.01, Angle.DegreesToRadians(10.0));
              this.Extent = bPlaneRel.Extent;
            }
            return new BoundedPlane(lMidPlane, this.Extent);
        }

        public override bool Equals(object obj)
        {
            // The as-cast turns any non-MidPlane into null, which the typed Equals answers with
            // false.
            return this.Equals(obj as MidPlane);
        }

        /// <summary>
        /// Gets the macro action.
        /// </summary>
        /// <returns></returns>
        public override IMacroAction GetMacroAction()
        {
            // Snapshots this plane into a macro action; the macro constructor above rebuilds the
            // references from that action's identifiers.
            return new MidPlaneMacroAction(this);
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
            // Compares only the two references via Editable.AreSimilar and then the base; unlike
            // Equals, the plane types take no part here.
            var lOther = inOther as MidPlane;

            if (lOther == null)
            {
                return false;
            }
            if (!Editable.AreSimilar(this.firstPlane, lOther.firstPlane))
            {
                return false;
            }
            if (!Editable.AreSimilar(this.secondPlane, lOther.secondPlane))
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
        public bool Equals(MidPlane other)
        {
            // Checks references with object.Equals, so equal reference objects match even if not
            // the same instance, then both types, then the base.
            if (other == null)
            {
                return false;
            }
            if (!object.Equals(firstPlane, other.firstPlane))
            {
              return false;
            }
            if (!object.Equals(secondPlane, other.secondPlane))
            {
              return false;
            }
            if (firstPlaneType != other.firstPlaneType )
            {
                return false;
            }
            if (secondPlaneType != other.secondPlaneType)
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
            // Non-MidPlane input changes nothing and returns false.
            var lMidPlane = inOther as MidPlane;

            if (lMidPlane == null)
            {
                return false;
            }

            bool lValue = false;
            
            if (!object.Equals(firstPlane, lMidPlane.firstPlane))
            {
              // Assigning through the public properties means every differing field records
              // undo/redo and raises its notification.
              FirstPlane = lMidPlane.firstPlane;
              lValue = true;
            }
            if (!object.Equals(secondPlane, lMidPlane.secondPlane))
            {
              SecondPlane = lMidPlane.secondPlane;
              lValue = true;
            }
            if (firstPlaneType != lMidPlane.firstPlaneType )
            {
              FirstPlaneType = lMidPlane.firstPlaneType;
              lValue = true;
            }
            if(secondPlaneType != lMidPlane.secondPlaneType)
            {
              SecondPlaneType = lMidPlane.secondPlaneType;
              lValue = true;
            }
            // The non-short-circuit | makes base.Equalise run even when a field here already
            // changed; the result is true if anything changed at either level.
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
                // Localized display name taken from the Resources table.
                return Resources.MidPlane_MidPlane;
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
            // The DataContract known types are everything registered in the current
            // ApplicationContext's known-object factory, not just this class.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the type identifier for serialization
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            // Lets serialization tag and later recognise MidPlane data.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets a delegate that can instanciate an object with the right data contract
        /// </summary>
        /// <returns></returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory for an empty instance, whose references stay null until filled.
            return new InstanciateKnownObjectDelegate(() => new MidPlane());
        }

        /// <summary>
        /// Gets a delegate that can instanciate an object with the right data contract
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Factory routed to the protected reader constructor, which reads fields in WriteRaw
            // order.
            return new InstanciateWithReaderKnownObjectDelegate((reader) => new MidPlane(reader));
        }

        /// <summary>
        /// Gets the know types contained in this module.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            // The only type this class contributes to the known-type list.
            return new[] { typeof(MidPlane) };
        }

        #endregion

        #region ICopyable Members

        public override object Clone()
        {
            // Goes through the one-argument constructor, so infos are null and both references are
            // cloned rather than copied.
            return new MidPlane(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            // Copies references with the given CopyingInfos.
            return new MidPlane(this, inInfos);
        }

        #endregion

        #region IReplaceable Members

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Non-MidPlane input replaces nothing and returns false.
            var lOther = inOther as MidPlane;
            if (lOther == null)
            {
                return false;
            }

            bool lValue = false;

            // A null reference here is skipped even if the other plane has one; a non-null one
            // delegates to its own Replace with the matching reference of the other plane. Plane
            // types are not touched.
            if (firstPlane != null)
            {
                lValue |= firstPlane.Replace(lOther.firstPlane, inInfos);
            }
            if (secondPlane != null)
            {
                lValue |= secondPlane.Replace(lOther.secondPlane, inInfos);
            }

            // | keeps base.Replace running regardless of the result so far.
            return lValue | base.Replace(lOther, inInfos);
        }

        #endregion

        #region IReadWriteable Members

        protected override long WriteRaw(IWriter inWriter)
        {
            // The running total starts with the base's written byte count and each field's write
            // count is added to it.
            long wb = base.WriteRaw(inWriter);

            wb += inWriter.WriteReference(nameof(FirstPlane), this.firstPlane);
            // The enum is narrowed to a byte, matching ReadEnumAsByte on the read side.
            wb += inWriter.WriteEnumAsByte<ProvidedPlaneType>(nameof(FirstPlaneType), (byte)this.firstPlaneType);
            wb += inWriter.WriteReference(nameof(SecondPlane), this.secondPlane);
            wb += inWriter.WriteEnumAsByte<ProvidedPlaneType>(nameof(SecondPlaneType), (byte)this.secondPlaneType);

            return wb;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Base data is read first, then the four fields in the same order as WriteRaw and the
            // reader constructor.
            base.ReadRaw(inReader);

            firstPlane = inReader.ReadReference<IPlaneProviderReference>(nameof(FirstPlane), this, FirstPlanePM);
            firstPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(nameof(FirstPlaneType));
            // Read with FirstPlanePM, which equals SecondPlanePM, so the tag matches the one used
            // in GetByReferenceItems.
            secondPlane = inReader.ReadReference<IPlaneProviderReference>(nameof(SecondPlane), this, FirstPlanePM);
            secondPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(nameof(SecondPlaneType));
        }

        #endregion
    }
}
