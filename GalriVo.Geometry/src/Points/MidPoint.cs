using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Points
{
    /// <summary>
    /// This construction point lies halfway between two referenced points, each read through its
    /// own provided point type.
    /// </summary>
    [DebuggerDisplay("MidPoint")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class MidPoint : ConstructionPoint, IEquatable<MidPoint>
    {
        #region Fields

        /// <summary>
        /// This identifier tags the type in serialized data. Changing it breaks reading previously
        /// saved documents.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("6EB14197-5740-4DEA-B6B5-4ABD5A1B5260");

        private const PropertyModifications FirstPointPM = PropertyModifications.General;
        private IPointProviderReference firstPoint;

        private const PropertyModifications SecondPointPM = PropertyModifications.General;
        private IPointProviderReference secondPoint;

        private ProvidedPointType firstPointType;
        private ProvidedPointType secondPointType;

        #endregion

        #region Properties

        /// <summary>
        /// Sets or gets the first point that acts as reference for calculating middle point
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IPointProviderReference FirstPoint
        {
            get { return firstPoint; }
            set
            {
                SetFirstPoint(value, true);
            }
        }
        /// <summary>
        /// Sets the first point that acts as reference for calculating middle point
        /// </summary>
        public void SetFirstPoint(IPointProviderReference inValue, bool inManageUndoRedo)
        {
            // This routes through SetReference so the change is recorded for undo and redo when
            // requested, and raises a General property change.
            SetReference(firstPoint, inValue, v => { firstPoint = v; OnPropertyChanged(nameof(FirstPoint), FirstPointPM); }, nameof(FirstPoint), FirstPointPM, inManageUndoRedo);
        }
        /// <summary>
        /// Sets the first point directly without property modifications and not storing undo redo informations
        /// </summary>
        public void SetFirstPointRaw(IPointProviderReference inValue)
        {
            // This bypasses change notification and undo. Callers must trigger any geometry update
            // themselves.
            firstPoint = inValue;
        }
        /// <summary>
        /// Sets or gets the second point that acts as reference for calculating middle point
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IPointProviderReference SecondPoint
        {
            get { return secondPoint; }
            set
            {
                SetSecondPoint(value, true);
            }
        }
        /// <summary>
        /// Sets the second point that acts as reference for calculating middle point
        /// </summary>
        public void SetSecondPoint(IPointProviderReference inValue, bool inManageUndoRedo)
        {
            SetReference(secondPoint, inValue, v => { secondPoint = v; OnPropertyChanged(nameof(SecondPoint), SecondPointPM); }, nameof(SecondPoint), SecondPointPM, inManageUndoRedo);
        }
        /// <summary>
        /// Sets the second point directly without property modifications and not storing undo redo informations
        /// </summary>
        public void SetSecondPointRaw(IPointProviderReference inValue)
        {
            // Like SetFirstPointRaw, this raises no change and records no undo.
            secondPoint = inValue;
        }
        /// <summary>
        /// Sets or gets the point type of the first point
        /// </summary>
        public ProvidedPointType FirstPointType
        {
            get { return firstPointType; }
            set
            {
                SetFirstPointType(value, true);
            }
        }
        /// <summary>
        /// Sets the point type of the first point
        /// </summary>
        public void SetFirstPointType(ProvidedPointType inValue, bool inManageUndoRedo)
        {
            // The setter lambda assigns the field and raises the change. SetValue decides whether
            // an undo entry is kept.
            SetValue(firstPointType, inValue, v => { firstPointType = v; OnPropertyChanged(nameof(FirstPointType), PropertyModifications.General); }, nameof(FirstPointType), inManageUndoRedo);
        }
        /// <summary>
        /// Sets or gets the point type of the second point
        /// </summary>
        public ProvidedPointType SecondPointType
        {
            get { return secondPointType; }
            set
            {
                SetSecondPointType(value, true);
            }
        }
        /// <summary>
        /// Sets the point type of the second point
        /// </summary>
        public void SetSecondPointType(ProvidedPointType inValue, bool inManageUndoRedo)
        {
            SetValue(secondPointType, inValue, v => { secondPointType = v; OnPropertyChanged(nameof(SecondPointType), PropertyModifications.General); }, nameof(SecondPointType), inManageUndoRedo);
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MidPoint"/> class.
        /// </summary>
        public MidPoint()
        {
            firstPoint = null;
            secondPoint = null;
            firstPointType = ProvidedPointType.Unknown;
            secondPointType = ProvidedPointType.Unknown;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MidPoint" /> class.
        /// </summary>
        protected MidPoint(IReader inReader) : base(inReader)
        {
            // Fields are read in the same order WriteRaw writes them: first reference, first type,
            // second reference, second type. Changing one side without the other corrupts the
            // stream.
            firstPoint = inReader.ReadReference<IPointProviderReference>(nameof(FirstPoint), this, FirstPointPM);
            firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(FirstPointType));
            secondPoint = inReader.ReadReference<IPointProviderReference>(nameof(SecondPoint), this, SecondPointPM);
            secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(SecondPointType));
        }
        /// <summary>
        /// Initilializes a new instance of the <see cref="MidPoint"/> by copying another one
        /// </summary>
        /// <param name="inBasicPointProvider">The basic point provider</param>
        public MidPoint(MidPoint inBasicPointProvider)
            : this(inBasicPointProvider, null)
        {
        }
        /// <summary>
        /// Initilializes a new instance of the <see cref="MidPoint"/> by copying another one
        /// </summary>
        /// <param name="inMidPoint">The mial point provider</param>
        /// <param name="inInfos">The copying informations</param>
        public MidPoint(MidPoint inMidPoint, CopyingInfos inInfos)
            : base(inMidPoint, inInfos)
        {
            // With copying infos, the references are deep copied through ICopyable so they can be
            // remapped within the copy operation. Without them, each reference is cloned with this
            // instance as the new owner.
            if (inInfos != null)
            {
                // This cast assumes every IPointProviderReference also implements ICopyable.
                // Otherwise the copy throws InvalidCastException.
                firstPoint = inMidPoint.firstPoint != null ? (IPointProviderReference)inMidPoint.firstPoint.Copy(inInfos) : null;
                secondPoint = inMidPoint.secondPoint != null ? (IPointProviderReference)inMidPoint.secondPoint.Copy(inInfos) : null;
            }
            else
            {
                firstPoint = (IPointProviderReference)inMidPoint.firstPoint?.Clone(this);
                secondPoint = (IPointProviderReference)inMidPoint.secondPoint?.Clone(this);
            }
            // Point types are plain enum values, so they are copied directly on both paths.
            firstPointType = inMidPoint.firstPointType;
            secondPointType = inMidPoint.secondPointType;
        }
        /// <summary>
        /// Initilializes a new instance of the <see cref="MidPoint"/> class corresponding to a macro action
        /// </summary>
        public MidPoint(IDocument inDocument, MidPointMacroAction inMacroAction) : base(inDocument, inMacroAction)
        {
            // An identifier that is absent or cannot be resolved in the target document leaves the
            // reference null. The rebuilt point then has no geometry until it is re-linked.
            if (inMacroAction.FirstPointIdentifier != null && inMacroAction.FirstPointIdentifier.TryCreateReference<IPointProviderReference>(inDocument, out IPointProviderReference firstPointTmp))
            {
                firstPoint = firstPointTmp;
            }
            else
            {
                firstPoint = null;
            }
            if (inMacroAction.SecondPointIdentifier != null && inMacroAction.SecondPointIdentifier.TryCreateReference<IPointProviderReference>(inDocument, out IPointProviderReference secondPointTmp))
            {
                secondPoint = secondPointTmp;
            }
            else
            {
                secondPoint = null;
            }
            // Point types are taken from the macro action even when the matching reference could
            // not be resolved.
            firstPointType = inMacroAction.FirstPointType;
            secondPointType = inMacroAction.SecondPointType;
        }
        #endregion
        #region Object

        /// <summary>
        /// Gets the referenced items
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }
            // Null references contribute nothing, so an incomplete mid point still enumerates only
            // its base items.
            if (firstPoint != null)
            {
                foreach (var item in firstPoint.ReferencedItems)
                {
                    yield return item;
                }
            }
            if (secondPoint != null)
            {
                foreach (var item in secondPoint.ReferencedItems)
                {
                    yield return item;
                }
            }
        }
        /// <summary>
        /// Gets the by reference items
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var item in base.GetByReferenceItems())
            {
                yield return item;
            }
            if (firstPoint != null)
            {
                foreach (var item in firstPoint.ReferencedItems)
                {
                    // Each item reached through a reference is tagged with the property name.
                    // Change notifications can then be matched back to FirstPoint or SecondPoint
                    // in NotifyReferenceableChanged.
                    yield return new ByReference(item, nameof(FirstPoint), FirstPointPM);
                }
            }
            if (secondPoint != null)
            {
                foreach (var item in secondPoint.ReferencedItems)
                {
                    yield return new ByReference(item, nameof(SecondPoint), SecondPointPM);
                }
            }
        }
        /// <summary>
        /// Unreferences the editable object
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The references are cleared through the undo-aware setters, so detaching can be
            // undone when inManageUndoRedo is true. The base class is unreferenced last.
            SetFirstPoint(null, inManageUndoRedo);
            SetSecondPoint(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }
        /// <summary>
        /// Notifies that a referenceable object has changed
        /// </summary>
        /// <param name="inDeepPropertyChange">The detailed property change args</param>
        /// <param name="inModifications">The property modifications</param>
        /// <param name="inBackReference">The back reference</param>
        /// <returns>The property modifications for the change</returns>
        public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            // A rebuild of either referenced point moves the midpoint as well, so the rebuild is
            // forwarded whatever the base class would decide.
            if (inModifications.Contains(PropertyModifications.Rebuild) && inBackReference.IsProperty(nameof(FirstPoint)))
            {
                return PropertyModifications.Rebuild;
            }
            // The second reference gets the same rule, because both endpoints feed the result
            // equally.
            if (inModifications.Contains(PropertyModifications.Rebuild) && inBackReference.IsProperty(nameof(SecondPoint)))
            {
                return PropertyModifications.Rebuild;
            }

            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }
        /// <summary>
        /// Makes the geometry
        /// </summary>
        protected override Base.Geometry.Point? MakeGeometry()
        {
            // If either reference is missing there is no geometry, so a half-configured mid point
            // yields null instead of throwing.
            if (firstPoint == null || secondPoint == null)
            {
                return null;
            }
            // Each endpoint is resolved in absolute coordinates using its own point type, then the
            // sum is halved. For example, (2, 4) and (6, 0) give 0.5 * (8, 4) = (4, 2).
            return 0.5 * (firstPoint.GetAbsolutePoint(firstPointType) + secondPoint.GetAbsolutePoint(secondPointType));
        }
        /// <summary>
        /// Gets a value indicating whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        ///   <c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as MidPoint);
        }
        /// <summary>
        /// Gets a macro action that corresponds to the <see cref="MidPoint"/>
        /// </summary>
        public override IMacroAction GetMacroAction()
        {
            return new MidPointMacroAction(this);
        }
        /// <summary>
        /// Check that the specified object is similar to this.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        /// <returns><c>true</c> if objects are equals, <c>false</c> otherwise.</returns>
        public override bool IsSimilar(object inOther)
        {
            MidPoint other = inOther as MidPoint;
            if (other == null)
                return false;

            // Similarity checks only the two references. Differing point types do not make two mid
            // points dissimilar here.
            if (!Editable.AreSimilar(firstPoint, other.firstPoint))
                return false;

            if (!Editable.AreSimilar(secondPoint, other.secondPoint))
                return false;

            return base.IsSimilar(other);
        }

        #endregion
        #region IEquatable<MidPoint>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(MidPoint other)
        {
            if (other == null)
                return false;

            // Equality compares references and point types, then defers to the base class.
            // IsSimilar instead uses Editable.AreSimilar and ignores point types.
            if (!Object.Equals(firstPoint, other.firstPoint))
                return false;

            if (!Object.Equals(secondPoint, other.secondPoint))
                return false;

            if (firstPointType != other.firstPointType)
                return false;

            if (secondPointType != other.secondPointType)
                return false;

            return base.Equals(other);
        }

        #endregion
        #region IEqualisable

        /// <summary>
        /// Equalizes this object with another one.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        /// <returns><c>true</c> if this instance was changed</returns>
        public override bool Equalise(object inOther)
        {
            MidPoint other = inOther as MidPoint;
            if (other == null)
                return false;

            bool changed = false;
            if (!Object.Equals(firstPoint, other.firstPoint))
            {
                // The public setters are used so every change made by Equalise is undoable and
                // raises notifications.
                FirstPoint = other.firstPoint;
                changed = true;
            }
            if (!Object.Equals(secondPoint, other.secondPoint))
            {
                SecondPoint = other.secondPoint;
                changed = true;
            }
            if (firstPointType != other.firstPointType)
            {
                FirstPointType = other.firstPointType;
                changed = true;
            }
            if (secondPointType != other.secondPointType)
            {
                SecondPointType = other.secondPointType;
                changed = true;
            }
            // The non-short-circuit | makes the base Equalise run even when a field here already
            // changed.
            return changed | base.Equalise(inOther);
        }

        #endregion
        #region IDisplayable

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        public static string LocalizedClassName
        {
            get { return Resources.MidPoint_MidPoint; }
        }
        /// <summary>
        /// Gets the localized name.
        /// </summary>
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }
        /// <summary>
        /// Gets the image resource name.
        /// </summary>
        protected override string GetImageResourceName()
        {
            return "GalriVo.Geometry.Images.construction.points.middle";
        }
        /// <summary>
        /// Gets the resource assembly.
        /// </summary>
        protected override Assembly GetResourceAssembly()
        {
            return typeof(MidPoint).GetTypeInfo().Assembly;
        }

        #endregion
        #region Serializer

        /// <summary>
        /// Gets the know subtypes
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // This returns every type registered with the application's known object factory, so
            // DataContract serialization can resolve any subtype.
            return Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        /// Gets a delegate used to instanciate an known object.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new MidPoint();
        }
        /// <summary>
        /// Gets a delegate used to instanciate an known object.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new MidPoint(reader);
        }
        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>An array of known types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(MidPoint) };
        }

        #endregion
        #region ICloneable

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public override object Clone()
        {
            return new MidPoint(this);
        }

        #endregion
        #region ICopyable

        /// <summary>
        /// Deep copies this instance.
        /// </summary>
        /// <param name="inInfos">The copying informations</param>
        public override object Copy(CopyingInfos inInfos)
        {
            return new MidPoint(this, inInfos);
        }

        #endregion
        #region IReplaceable

        /// <summary>
        /// Replaces all references to the existing object by references to the other object.
        /// </summary>
        /// <param name="inOther">The other existing object.</param>
        /// <param name="inInfos">The replacing informations</param>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            MidPoint other = inOther as MidPoint;
            if (other == null)
                return false;

            bool changed = false;
            // A null reference on this side is skipped. Only existing references can take the
            // replacement from the other object.
            if (firstPoint != null)
                changed |= firstPoint.Replace(other.firstPoint, inInfos);
            if (secondPoint != null)
                changed |= secondPoint.Replace(other.secondPoint, inInfos);

            // The single | ensures base.Replace always runs, regardless of earlier results.
            return changed | base.Replace(other, inInfos);
        }

        #endregion
        #region IWritable

        /// <summary>
        /// Writes this object to an atom.
        /// </summary>
        /// <param name="inWriter">The writer used to write this instance</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // The write order (reference, then its byte-sized type, for each point in turn) is the
            // format that ReadRaw and the reader constructor expect.
            size += inWriter.WriteReference(nameof(FirstPoint), firstPoint);
            // The point type is stored as a single byte, so ProvidedPointType values must stay
            // within byte range to round-trip.
            size += inWriter.WriteEnumAsByte<ProvidedPointType>(nameof(FirstPointType), (byte)firstPointType);
            size += inWriter.WriteReference(nameof(SecondPoint), secondPoint);
            size += inWriter.WriteEnumAsByte<ProvidedPointType>(nameof(SecondPointType), (byte)secondPointType);
            return size;
        }

        #endregion
        #region IReadable

        /// <summary>
        /// Reads this object from an atom.
        /// </summary>
        /// <param name="inReader">The reader used to read this instance</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // This order must match WriteRaw and the reader constructor exactly, since the reader
            // consumes the fields in sequence.
            firstPoint = inReader.ReadReference<IPointProviderReference>(nameof(FirstPoint), this, FirstPointPM);
            firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(FirstPointType));
            secondPoint = inReader.ReadReference<IPointProviderReference>(nameof(SecondPoint), this, SecondPointPM);
            secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(SecondPointType));
        }

        #endregion
    }
}
