/*
 * Defines an offset construction point and a macro action that records a basic point. OffsetPoint
 * computes its position as a referenced point plus a referenced direction scaled by a distance,
 * and returns no geometry while either reference is missing. Each property has an undo-aware
 * setter and a Raw setter that only assigns the field. The same five fields flow through several
 * paths: copying, macro actions, binary write/read, unit conversion, equality and equalising.
 * BasicPointMacroAction stores a single point value, can be serialised, and rebuilds a BasicPoint
 * in a document through GetSceneObject.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using System.Runtime.Serialization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Points
{
    [DebuggerDisplay("OffsetPoint")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class OffsetPoint : ConstructionPoint, IEquatable<OffsetPoint>
    {
        /// <summary>
        /// All three modification kinds map to Geometry, so any change to the source point, the
        /// direction or the distance is reported to listeners as a geometry change.
        /// </summary>
        private const PropertyModifications FirstPointPM = PropertyModifications.Geometry;
        private const PropertyModifications DirectionPM = PropertyModifications.Geometry;
        private const PropertyModifications DistancePM = PropertyModifications.Geometry;

        private IPointProviderReference originalPoint;
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IPointProviderReference OriginalPoint
        {
            get { return originalPoint; }
            set { SetOriginalPoint(value, true); }
        }
        public void SetOriginalPoint(IPointProviderReference inValue, bool inManageUndoRedo)
        {
            // Routes the change through the undo/redo helper; the lambda is what undo and redo
            // replay, so it must both assign the field and raise the change notification.
            this.SetReference(originalPoint, inValue,
                // Undoing/Redoing lambda
                (v) => { originalPoint = v; OnPropertyChanged("OriginalPoint", FirstPointPM); }, "OriginalPoint", FirstPointPM, inManageUndoRedo);
        }
        /// <summary>
        /// Assigns the field only, with no undo entry and no notification; meant for callers that
        /// manage those themselves.
        /// </summary>
        public void SetOriginalPointRaw(IPointProviderReference inValue)
        {
            originalPoint = inValue;
        }

        private ProvidedPointType originalPointType;
        public ProvidedPointType OriginalPointType
        {
            get { return originalPointType; }
            set { SetOriginalPointType(value, true); }
        }
        public void SetOriginalPointType(ProvidedPointType inValue, bool inManageUndoRedo)
        {
            // Unlike the reference setters, SetValue receives no modification kind, yet the replay
            // lambda still raises the notification with FirstPointPM.
            this.SetValue(originalPointType, inValue,
                // Undoing/Redoing lambda
                (v) => { originalPointType = v; OnPropertyChanged("OriginalPointType", FirstPointPM); }, "OriginalPointType", inManageUndoRedo);
        }

        private IDirectionProviderReference offsetDirection;
        /// <summary>
        /// Excluded from data-contract serialisation like OriginalPoint; among these properties
        /// only OffsetDistance carries DataMember, and references are persisted through WriteRaw
        /// instead.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IDirectionProviderReference Direction
        {
            get { return offsetDirection; }
            set { SetDirection(value, true); }
        }
        public void SetDirectionRaw(IDirectionProviderReference inValue)
        {
            offsetDirection = inValue;
        }
        public void SetDirection(IDirectionProviderReference inValue, bool inManageUndoRedo)
        {
            this.SetReference(offsetDirection, inValue,
                // Undoing/Redoing lambda
                (v) => { offsetDirection = v; OnPropertyChanged("Direction", DirectionPM); }, "Direction", DirectionPM, inManageUndoRedo);
        }

        private ProvidedDirectionType offsetDirectionType;
        public ProvidedDirectionType OffsetDirectionType
        {
            get { return offsetDirectionType; }
            set { SetOffsetDirectionType(value, true); }
        }
        public void SetOffsetDirectionType(ProvidedDirectionType inValue, bool inManageUndoRedo)
        {
            this.SetValue(offsetDirectionType, inValue,
                // Undoing/Redoing lambda
                (v) => { offsetDirectionType = v; OnPropertyChanged("OffsetDirectionType", DirectionPM); }, "OffsetDirectionType", inManageUndoRedo);
        }


        private double offsetDistance;
        /// <summary>
        /// The length attribute marks the distance as a length parameter, which is why ApplyUnits
        /// scales it while the enum type fields stay untouched.
        /// </summary>
        [LengthParameterType(Name = "DistanceConstraint_Distance", ResourceType = typeof(GalriVo.Geometry.Properties.Resources))]
        [DataMember]
        public double OffsetDistance
        {
            get { return offsetDistance; }
            set { SetOffsetDistance(value, true); }
        }
        public void SetOffsetDistance(double inValue, bool inManageUndoRedo)
        {
            // SetLength is used instead of SetValue so the value is handled as a length; the
            // lambda restores the field and raises the notification on undo or redo.
            this.SetLength(offsetDistance, inValue,
                // Undoing/Redoing lambda
                (v) => { offsetDistance = v; OnPropertyChanged("OffsetDistance", DistancePM); }, "OffsetDistance", inManageUndoRedo);
        }
        public void SetOffsetDistanceRaw(double inValue)
        {
            offsetDistance = inValue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OffsetPoint()
            : base()
        {
            // A default instance has no references, so MakeGeometry yields null until both
            // OriginalPoint and Direction are set.
            originalPoint = null;
            originalPointType = ProvidedPointType.Unknown;
            offsetDirection = null;
            offsetDirectionType = ProvidedDirectionType.Unknown;
            offsetDistance = 0;
        }

        /// <summary>
        /// Constructor using reader
        /// </summary>
        /// <param name="inReader"></param>
        protected OffsetPoint(IReader inReader)
            : base(inReader)
        {
            // Reads the fields under the same keys and types that WriteRaw writes; ReadRaw repeats
            // this sequence, so all three must change together or saved files stop loading.
            originalPoint = inReader.ReadReference<IPointProviderReference>("OriginalPoint", this, FirstPointPM);
            // Enums are stored as a single byte; the casts back to the enum types rely on every
            // stored value fitting in a byte.
            originalPointType = (ProvidedPointType)inReader.ReadEnumAsByte("OriginalPointType");
            offsetDirection = inReader.ReadReference<IDirectionProviderReference>("Direction", this, DirectionPM);
            offsetDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte("OffsetDirectionType");
            offsetDistance = inReader.ReadDouble("OffsetDistance");
        }

        /// <summary>
        /// Constructor used to copy the entity
        /// </summary>
        public OffsetPoint(OffsetPoint inBasicPointProvider)
            : this(inBasicPointProvider, null)
        { }

        /// <summary>
        /// Constructor used to copy the entity when it must be added into an existing scene
        /// </summary>
        public OffsetPoint(OffsetPoint inOffsetPoint, CopyingInfos inInfos)
            : base(inOffsetPoint, inInfos)
        {
            // With copying infos the references are copied through Copy(inInfos), for insertion
            // into an existing scene; without them each reference is cloned with this new point
            // passed as the argument.
            if (inInfos != null)
            {
                originalPoint = inOffsetPoint.originalPoint != null ? (IPointProviderReference)inOffsetPoint.originalPoint.Copy(inInfos) : null;
                offsetDirection = inOffsetPoint.offsetDirection != null ? (IDirectionProviderReference)inOffsetPoint.offsetDirection.Copy(inInfos) : null;
            }
            else
            {
                originalPoint = inOffsetPoint.originalPoint != null ? (IPointProviderReference)inOffsetPoint.originalPoint.Clone(this) : null;
                offsetDirection = inOffsetPoint.offsetDirection != null ? (IDirectionProviderReference)inOffsetPoint.offsetDirection.Clone(this) : null;
            }

            // Types and distance are plain values and are assigned directly in both copy modes.
            originalPointType = inOffsetPoint.originalPointType;
            offsetDirectionType = inOffsetPoint.offsetDirectionType;

            offsetDistance = inOffsetPoint.offsetDistance;
        }

        /// <summary>
        /// Constructor using a macro action
        /// </summary>
        /// <param name="inDocument"></param>
        /// <param name="inMacroAction"></param>
        public OffsetPoint(IDocument inDocument, OffsetPointMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // An identifier that is null or cannot be resolved in inDocument leaves the reference
            // null rather than throwing, so the new point simply has no geometry until a reference
            // is set.
            if (inMacroAction.OriginalPointIdentifier != null && inMacroAction.OriginalPointIdentifier.TryCreateReference<IPointProviderReference>(inDocument, out var reference))
                originalPoint = reference;
            else
                originalPoint = null;

            if (inMacroAction.DirectionIdentifier != null && inMacroAction.DirectionIdentifier.TryCreateReference<IDirectionProviderReference>(inDocument, out var d))
                offsetDirection = d;
            else
                offsetDirection = null;

            originalPointType = inMacroAction.OriginalPointType;
            offsetDirectionType = inMacroAction.OffsetDirectionType;

            offsetDistance = inMacroAction.OffsetDistance;
        }

        /// <summary>
        /// Retrieves all referenced items
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, then the items behind each non-null reference; a missing
            // reference contributes nothing.
            foreach (var ri in base.GetReferencedItems())
                yield return ri;

            if (originalPoint != null)
            {
                foreach (var r in originalPoint.ReferencedItems)
                    yield return r;
            }

            if (offsetDirection != null)
            {
                foreach (var r in offsetDirection.ReferencedItems)
                    yield return r;
            }
        }

        /// <summary>
        /// Pairs every item behind a reference with the property name and modification kind; these
        /// names are the ones that back-references carry to NotifyReferenceableChanged.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var ri in base.GetByReferenceItems())
                yield return ri;

            if (originalPoint != null)
                foreach (var el in originalPoint.ReferencedItems)
                    yield return new ByReference(el, "OriginalPoint", FirstPointPM);

            if (offsetDirection != null)
                foreach (var r in offsetDirection.ReferencedItems)
                    yield return new ByReference(r, "Direction", DirectionPM);
        }

        /// <summary>
        /// Des-references all referenced items
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Clearing goes through the undo-aware setters, so with inManageUndoRedo true the
            // unlinking can be undone; the base part is cleared last.
            SetOriginalPoint(null, inManageUndoRedo);
            SetDirection(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Called to notify that something that is referenceable with this has changed.
        /// </summary>
        /// <param name="inDeepPropertyChange"></param>
        /// <param name="inModifications"></param>
        /// <param name="inBackReference"></param>
        public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            // A Reference change arriving through the OriginalPoint back-reference is answered
            // with Reference straight away and skips the base handling; changes arriving through
            // Direction fall through to the base class.
            if (inModifications.Contains(PropertyModifications.Reference) && inBackReference.IsProperty("OriginalPoint"))
                return PropertyModifications.Reference;

            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        /// <summary>
        /// Generates the geometry
        /// </summary>
        protected override GalriVo.Base.Geometry.Point? MakeGeometry()
        {
            // No geometry if references are null
            if (originalPoint == null || offsetDirection == null)
                return null;

            GalriVo.Base.Geometry.Point p2;
            // The result is source point plus direction times distance; for example a point at (1,
            // 2, 0), a direction of (1, 0, 0) and a distance of 5 give (6, 2, 0). The second point
            // returned by GetAbsoluteDirection is not used.
            return originalPoint.GetAbsolutePoint(originalPointType) + offsetDirection.GetAbsoluteDirection(offsetDirectionType, out p2) * offsetDistance;
        }

        /// <summary>
        /// Returns if the entity equals another
        /// </summary>
        public override bool Equals(object obj)
        {
            // A non-OffsetPoint argument becomes null through the as cast, so the typed Equals
            // returns false for it.
            return Equals(obj as OffsetPoint);
        }
        /// <summary>
        /// Applies the given units to (if any) the parameters.
        /// </summary>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // The distance is multiplied by the length factor and stored with undo disabled; for
            // example a factor of 1000 turns 2.5 into 2500.
            var lLengthFactor = inConfiguration.LengthFactorFromUnit();
            SetOffsetDistance(offsetDistance * lLengthFactor, false);

            return base.ApplyUnits(inConfiguration);
        }
        /// <summary>
        /// Applies the given units to (if any) the parameters but keeps the same raw values.
        /// </summary>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            var lLengthFactor = inConfiguration.LengthFactorFromUnit();
            // Same scaling as ApplyUnits, but it writes the field directly, so no undo entry or
            // notification is produced by this class.
            SetOffsetDistanceRaw(offsetDistance * lLengthFactor);

            return base.ApplyUnitsRaw(inConfiguration);
        }

        public override IMacroAction GetMacroAction()
        {
            // The macro action snapshots the current identifiers, types and distance; the
            // constructor taking an OffsetPointMacroAction rebuilds a point from it.
            return new OffsetPointMacroAction(this);
        }

        public override bool IsSimilar(object inOther)
        {
            var lOther = inOther as OffsetPoint;
            if (lOther == null)
                return false;

            // Similarity compares the two references and the distance within tolerance but not the
            // point or direction types, so it is looser than Equals.
            if (!Editable.AreSimilar(originalPoint, lOther.originalPoint))
                return false;
            if (!Editable.AreSimilar(offsetDirection, lOther.offsetDirection))
                return false;
            if (!offsetDistance.EqualsWithTol(lOther.offsetDistance))
                return false;

            return base.IsSimilar(lOther);
        }
        /// <summary>
        /// Checks all five fields: references and enum types exactly, the distance within the
        /// EqualsWithTol tolerance, and then the base fields.
        /// </summary>
        public bool Equals(OffsetPoint other)
        {
            if (other == null)
                return false;

            if (!object.Equals(originalPoint, other.originalPoint))
                return false;
            if (originalPointType != other.originalPointType)
                return false;
            if (!object.Equals(offsetDirection, other.offsetDirection))
                return false;
            if (offsetDirectionType != other.offsetDirectionType)
                return false;
            if (!offsetDistance.EqualsWithTol(other.offsetDistance))
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Equalizes all non-geometric properties
        /// </summary>
        /// <param name="inOther"></param>
        public override bool Equalise(object inOther)
        {
            // Copies each differing field from the other point through the public setters, so
            // every change is recorded for undo and raises its notification.
            var lOther = inOther as OffsetPoint;
            if (lOther == null)
                return false;

            bool lRet = false;
            if (!object.Equals(originalPoint, lOther.originalPoint))
            {
                OriginalPoint = lOther.originalPoint;
                lRet = true;
            }
            if (originalPointType != lOther.originalPointType)
            {
                OriginalPointType = lOther.originalPointType;
                lRet = true;
            }
            if (!object.Equals(offsetDirection, lOther.offsetDirection))
            {
                Direction = lOther.offsetDirection;
                lRet = true;
            }
            if (offsetDirectionType != lOther.offsetDirectionType)
            {
                OffsetDirectionType = lOther.offsetDirectionType;
                lRet = true;
            }
            if (!offsetDistance.EqualsWithTol(lOther.offsetDistance))
            {
                OffsetDistance = lOther.offsetDistance;
                lRet = true;
            }

            // The non-short-circuit | makes base.Equalise run even when this class already changed
            // something; the result is true if any level changed a value.
            return lRet | base.Equalise(inOther);
        }

        /// <summary>
        /// Fixed identity of this type returned by GetTypeIdentifier; changing it would stop
        /// existing data from mapping back to this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("6E5DD5EB-42A3-4F6F-9824-11FE4E134D98");
        public static string LocalizedClassName
        {
            get { return Resources.OffsetPoint_OffsetPoint; }
        }

        /// <summary>
        /// Gets the display name resource key
        /// </summary>
        /// <returns></returns>
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }
        protected override string GetImageResourceName()
        {
            // Names an embedded image resource looked up in the assembly returned by
            // GetResourceAssembly.
            return "GalriVo.Geometry.Images.construction.points.shifted";
        }
        protected override Assembly GetResourceAssembly()
        {
            return typeof(OffsetPoint).GetTypeInfo().Assembly;
        }
        /// <summary>
        /// Called by name through the KnownType attribute on the class, so it has no direct
        /// callers; it supplies every type registered with the application's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the delegates to instanciate the object.
        /// </summary>
        /// <returns></returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory used to build an empty instance; fields then come from ReadRaw or the
            // setters.
            return () => new OffsetPoint();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Factory for the reader path; it calls the protected reader constructor, which cannot
            // be reached from outside the class hierarchy.
            return (reader) => new OffsetPoint(reader);
        }
        /// <summary>
        /// Gets the Known Types associated to this entity.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(OffsetPoint) };
        }
        /// <summary>
        /// Clones this entity.
        /// </summary>
        public override object Clone()
        {
            // Clone goes through the copy constructor with null infos, so references are cloned
            // rather than copied into a scene.
            return new OffsetPoint(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new OffsetPoint(this, inInfos);
        }
        /// <summary>
        /// Replaces possible values of this with ones from other
        /// </summary>
        /// <param name="inOther"></param>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Returns false for a non-OffsetPoint argument without changing anything.
            var lOther = inOther as OffsetPoint;
            if (lOther == null)
                return false;

            bool lRes = false;
            // Replacement is delegated to the existing references only; a null reference here is
            // not filled from the other point, and types and distance are left as they are.
            if (originalPoint != null)
                lRes |= originalPoint.Replace(lOther.originalPoint, inInfos);
            if (offsetDirection != null)
                lRes |= offsetDirection.Replace(lOther.offsetDirection, inInfos);

            // The single | again makes sure the base replacement always runs and its result is
            // merged in.
            return lRes | base.Replace(lOther, inInfos);
        }

        /// <summary>
        /// Writes the entity to file
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long lSize = 0;
            // Base fields are written first and their size is included in the total, matching
            // ReadRaw, which reads the base part before this class's fields.
            lSize += base.WriteRaw(inWriter);

            lSize += inWriter.WriteReference("OriginalPoint", originalPoint);
            lSize += inWriter.WriteEnumAsByte<ProvidedPointType>("OriginalPointType", (byte)originalPointType);
            lSize += inWriter.WriteReference("Direction", offsetDirection);
            lSize += inWriter.WriteEnumAsByte<ProvidedDirectionType>("OffsetDirectionType", (byte)offsetDirectionType);
            // Returns the sum of the sizes reported by each write call, including the base part.
            lSize += inWriter.WriteDouble("OffsetDistance", offsetDistance);

            return lSize;
        }
        /// <summary>
        /// Reads the entity from file
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            // Overwrites every field of this instance from the reader; the key order matches
            // WriteRaw and the reader constructor.
            base.ReadRaw(inReader);

            originalPoint = inReader.ReadReference<IPointProviderReference>("OriginalPoint", this, FirstPointPM);
            originalPointType = (ProvidedPointType)inReader.ReadEnumAsByte("OriginalPointType");
            offsetDirection = inReader.ReadReference<IDirectionProviderReference>("Direction", this, DirectionPM);
            offsetDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte("OffsetDirectionType");
            offsetDistance = inReader.ReadDouble("OffsetDistance");
        }
    }

    /// <summary>
    /// Macro action describing a basic point by a single stored point value; GetSceneObject turns
    /// it into a BasicPoint in a document.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class BasicPointMacroAction : SceneObjectMacroAction<IPointReferenceable>, IPointMacroAction
    {
        /// <summary>
        /// A struct value, so it is copied on assignment and the copy constructor needs no special
        /// handling for it.
        /// </summary>
        private GalriVo.Base.Geometry.Point point;
        public GalriVo.Base.Geometry.Point Point
        {
            get { return point; }
            set { point = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BasicPointMacroAction()
            : base()
        { }
        /// <summary>
        /// Constructor using a scene object
        /// </summary>
        /// <param name="inSceneObject"></param>
        public BasicPointMacroAction(BasicPoint inSceneObject)
            : base(inSceneObject)
        {
            // Captures the scene object's point at construction time; later moves of that object
            // do not update this action.
            point = inSceneObject.Point;
        }

        /// <summary>
        /// Constructor using reader
        /// </summary>
        /// <param name="inReader"></param>
        public BasicPointMacroAction(IReader inReader)
            : base(inReader)
        {
            // Reads the point under the same key that WriteRaw uses.
            point = inReader.ReadReadableStruct<GalriVo.Base.Geometry.Point>("Point");
        }

        /// <summary>
        /// Constructor used to copy the entity
        /// </summary>
        public BasicPointMacroAction(BasicPointMacroAction inBasicPointMacroAction)
            : this(inBasicPointMacroAction, null)
        {
        }

        /// <summary>
        /// Constructor used to copy the entity
        /// </summary>
        public BasicPointMacroAction(BasicPointMacroAction inBasicPointMacroAction, CopyingInfos inInfos)
            : base(inBasicPointMacroAction, inInfos)
        {
            point = inBasicPointMacroAction.point;
        }

        public ConstructionPoint GetSceneObject(IDocument inDocument)
        {
            // Each call builds a new BasicPoint from this action's data.
            return new BasicPoint(inDocument, this);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BasicPointMacroAction);
        }
        public override int GetHashCode()
        {
            // Uses the runtime identity hash of this instance, so the value does not depend on the
            // stored point.
            return RuntimeHelpers.GetHashCode(this);
        }
        public bool Equals(BasicPointMacroAction other)
        {
            if (other == null)
                return false;

            // Points are compared with CoincidesWith instead of exact equality, then the base
            // fields decide.
            if (!point.CoincidesWith(other.point))
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Fixed type identity for this macro action, separate from the one OffsetPoint uses.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D412E7F9-4792-48D6-867B-98CCC6E4D2D3");

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <summary>
        /// Gets the type unique identifier.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        /// Gets the delegates to instanciate the object.
        /// </summary>
        /// <returns></returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new BasicPointMacroAction();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new BasicPointMacroAction(reader);
        }
        /// <summary>
        /// Gets the Known Types associated to this entity.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(BasicPointMacroAction) };
        }
        /// <summary>
        /// Clones this entity.
        /// </summary>
        public override object Clone()
        {
            // Copy constructor with null infos; the point struct is copied and the base class
            // handles the rest.
            return new BasicPointMacroAction(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new BasicPointMacroAction(this, inInfos);
        }

        /// <summary>
        /// Writes the entity to file
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long lSize = 0;

            lSize += base.WriteRaw(inWriter);
            // The point is passed by ref to the struct writer; the written size is added to the
            // base total.
            lSize += inWriter.WriteWritableStruct("Point", ref point);

            return lSize;
        }
        /// <summary>
        /// Reads the entity from file
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Reads the base part first, then the point under the key WriteRaw used.
            point = inReader.ReadReadableStruct<GalriVo.Base.Geometry.Point>("Point");
        }
    }
}
