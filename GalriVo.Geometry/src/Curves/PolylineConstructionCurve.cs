/*
 * Construction curve defined by an ordered list of point-provider references and a periodic flag.
 * Whenever geometry is needed, each reference is resolved to its current relative point, and a new
 * PolylineCurve is built through those points, so the curve follows its points as they change. The
 * point list is handled as references: it is listed among referenced items, written and read as
 * references, copied through copy infos, updated on replace and cleared on Unreference. Both
 * fields have undo-aware setters plus raw setters that bypass undo/redo.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Curves
{
    [DebuggerDisplay("PolylineConstructionCurve")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class PolylineConstructionCurve : ConstructionCurve, IEquatable<PolylineConstructionCurve>
    {
        #region Fields

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier to tell this type apart among known
        /// objects.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid(0x4cea34f0, 0xcc85, 0x4cd3, 0x8d, 0x69, 0xa, 0xe8, 0x66, 0x5f, 0xf2, 0xbe);

        #endregion

        #region Serialized Fields

        /// <summary>
        /// Ordered point references; the polyline visits them in list order. Unreference sets the
        /// list to null.
        /// </summary>
        List<IPointProviderReference> pointList;
        /// <summary>
        /// Marked to be skipped by data-contract serialization; WriteRaw and ReadRaw store it as
        /// references instead.
        /// </summary>
        [IgnoreEntityFramework()]
        [IgnoreDataMember()]
        public List<IPointProviderReference> PointList
        {
            get
            {
                return this.pointList;
            }
            set
            {
                SetPointList(value, true);
            }
        }

        public void SetPointList(List<IPointProviderReference> inValue, Boolean inManageUndoRedo)
        {
            // Routes the change through SetReferences with the old and new lists and the undo
            // option. The delegate stores the list and raises PropertyChanged with a value
            // modification.
            this.SetReferences(
                this.pointList,
                inValue,
                new SetPropertyValueDelegate<List<IPointProviderReference>>((v) => 
                    { 
                        this.pointList = v; 
                        OnPropertyChanged("PointList", PropertyModifications.Value); 
                    }), "PointList", PropertyModifications.Value, inManageUndoRedo);
        }

        public void SetPointListRaw(List<IPointProviderReference> inValue)
        {
            // Moves back-references from the old list to the new one before storing it. This
            // method records nothing for undo/redo and raises no PropertyChanged.
            this.ModifyBackReferencesRaw(this.pointList, inValue, "PointList", PropertyModifications.Value);
            this.pointList = inValue;
        }

        ///<summary>
        /// Gets or sets a value indicating whether this instance is isPeriodic.
        /// </summary>
        /// <value><c>true</c> if this instance is isPeriodic; otherwise, <c>false</c>.</value>
        Boolean isPeriodic;
        /// <summary>
        /// Unlike PointList, this flag is a data member and so is included in data-contract
        /// serialization.
        /// </summary>
        [DataMember()]
        [BooleanParameterType(Name = "PolylineCurve_IsPeriodic", ResourceType = typeof(GalriVo.Geometry.Properties.Resources))]
        public Boolean IsPeriodic
        {
            get
            {
                return this.isPeriodic;
            }
            set
            {
                SetIsPeriodic(value, true);
            }
        }

        public void SetIsPeriodic(Boolean inValue, Boolean inManageUndoRedo)
        {
            // Same pattern as SetPointList: the delegate stores the flag and raises
            // PropertyChanged with a value modification.
            this.SetValue(
                this.isPeriodic,
                inValue,
                new SetPropertyValueDelegate<Boolean>((v) => 
                { 
                    this.isPeriodic = v; 
                    OnPropertyChanged("IsPeriodic", PropertyModifications.Value); 
                }), "IsPeriodic", inManageUndoRedo);
        }

        public void SetIsPeriodicRaw(Boolean inValue)
        {
            // Writes the field directly, with no change notification and no undo/redo record.
            this.isPeriodic = inValue;
        }
        #endregion

        #region Constructors

        public PolylineConstructionCurve()
            : base()
        {
            // Starts empty, with room for ten points, and not periodic.
            this.pointList = new List<IPointProviderReference>(10);
            this.isPeriodic = false;
        }

        protected PolylineConstructionCurve(IReader inReader)
            : base(inReader)
        {
            // References are read with this object passed as owner, using the same keys that
            // WriteRaw writes.
            this.pointList = inReader.ReadReferences<IPointProviderReference>("PointList", this, PropertyModifications.Value);
            this.isPeriodic = inReader.ReadBool("IsPeriodic");
        }

        public PolylineConstructionCurve(PolylineConstructionCurve inPolylineConstructionCurve)
            : this(inPolylineConstructionCurve, null)
        {
        }

        public PolylineConstructionCurve(PolylineConstructionCurve inPolylineConstructionCurve, CopyingInfos inInfos)
            : base(inPolylineConstructionCurve, inInfos)
        {
            // With copy infos, the references are copied through CopyReferences. Without them, the
            // new list holds the same reference objects as the source. A null source list stays
            // null in both cases.
            if(inInfos != null)
                this.pointList = inPolylineConstructionCurve.pointList != null ? inInfos.CopyReferences<IPointProviderReference>(inPolylineConstructionCurve.pointList) : null;
            else
                this.pointList = inPolylineConstructionCurve.pointList != null ? new List<IPointProviderReference>(inPolylineConstructionCurve.pointList) : null;

            this.isPeriodic = inPolylineConstructionCurve.isPeriodic;
        }

        #endregion

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Yields the base items first, then every item that each point reference refers to. A
            // null list adds nothing.
            foreach(IEditable aEditable in base.GetReferencedItems())
                yield return aEditable;

            if(this.pointList != null)
                foreach(IPointProviderReference aReference in this.pointList)
                    foreach(IEditable aTarget in aReference.ReferencedItems)
                        yield return aTarget;
        }

        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach(ByReference aByReference in base.GetByReferenceItems())
                yield return aByReference;

            // Each point target is reported as held through PointList with a value modification,
            // the same property name and kind the setters use.
            if(this.pointList != null)
                foreach(IPointProviderReference aReference in this.pointList)
                    foreach(IEditable aTarget in aReference.ReferencedItems)
                        yield return new ByReference(aTarget, "PointList", PropertyModifications.Value);
        }

        public override void Unreference(Boolean inManageUndoRedo)
        {
            // Clears the point list first, through the undo-aware setter when requested, and then
            // lets the base drop its own references.
            SetPointList(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        protected override Curve MakeGeometry()
        {
            // Resolves each reference to its current relative point in list order. For example,
            // three references give a three-point PolylineCurve, with isPeriodic passed through.
            // Each call builds a new curve.
            List<Point> aPointList = new List<Point>(this.pointList.Count);

            for(Int32 i = 0; i < this.pointList.Count; i++)
                aPointList.Add(this.pointList[i].GetRelativePoint(ProvidedPointType.Unknown));

            return new PolylineCurve(aPointList, this.isPeriodic);
        }

        public override Boolean Equals(object obj)
        {
            return Equals(obj as PolylineConstructionCurve);
        }

        /// <summary>
        /// Builds the same polyline as MakeGeometry and does not call Curve.GetPolyline, so the
        /// tolerances and inEval are not used here.
        /// </summary>
        public override PolylineCurve GetRelativePolylineCurve(Double inLinearTolerance, Double inAngularTolerance, Func<Curve, GalriVo.Base.Geometry.Point, GalriVo.Base.Geometry.Point, bool> inEval)
        {
            List<Point> aPointList = new List<Point>(this.pointList.Count);

            for(Int32 i = 0; i < this.pointList.Count; i++)
                aPointList.Add(this.pointList[i].GetRelativePoint(ProvidedPointType.Unknown));

            return new PolylineCurve(aPointList, this.isPeriodic);
        }

        public override IMacroAction GetMacroAction()
        {
            // This curve type provides no macro action.
            return null;
        }

        public override bool IsSimilar(object inOther)
        {
            PolylineConstructionCurve aPolylineConstructionCurve = inOther as PolylineConstructionCurve;

            if(aPolylineConstructionCurve == null)
                return false;

            // Points are compared with Editable.AreSimilar first, then the flag, then the base.
            if(!Editable.AreSimilar(this.pointList, aPolylineConstructionCurve.pointList))
                return false;

            if(this.isPeriodic != aPolylineConstructionCurve.isPeriodic)
                return false;

            return base.IsSimilar(aPolylineConstructionCurve);
        }

        #region IEquatable<PolylineConstructionCurve> Members

        public bool Equals(PolylineConstructionCurve other)
        {
            if(other == null)
                return false;

            // Point lists are compared with ListReferenceEquals, then the flag, then base
            // equality.
            if(!this.pointList.ListReferenceEquals(other.pointList))
                return false;

            if(this.isPeriodic != other.isPeriodic)
                return false;

            return base.Equals(other);
        }

        #endregion

        public override bool Equalise(object inOther)
        {
            PolylineConstructionCurve aPolylineConstructionCurve = inOther as PolylineConstructionCurve;

            if(aPolylineConstructionCurve == null)
                return false;

            Boolean aModified = false;

            if(this.isPeriodic != aPolylineConstructionCurve.isPeriodic)
            {
                // Only IsPeriodic is copied in this method, through the undo-aware property. The
                // point list is not touched here.
                this.IsPeriodic = aPolylineConstructionCurve.isPeriodic;
                aModified = true;
            }

            // The non-short-circuit | keeps base.Equalise running whatever the flag step did.
            return aModified | base.Equalise(inOther);
        }

        public static string LocalizedClassName
        {
            get
            {
                // Localized display name from resources; GetLocalizedName returns the same value.
                return Properties.Resources.PolylineConstructionCurve_Name;
            }
        }
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        #region IKnownObject Members

        [Preserve()]
        static IEnumerable<Type> GetKnownType()
        {
            // Returns every type registered with the known-object factory, for the data contract
            // serializer.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate()
            {
                return new PolylineConstructionCurve();
            };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader)
            {
                // Reader-based factory delegate; it uses the protected reader constructor.
                return new PolylineConstructionCurve(reader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PolylineConstructionCurve) };
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            return new PolylineConstructionCurve(this);
        }

        #endregion

        #region ICopyable Members

        public override object Copy(CopyingInfos inInfos)
        {
            // Passes the copy infos on, so the point references are copied through CopyReferences.
            return new PolylineConstructionCurve(this, inInfos);
        }

        #endregion

        #region IReplaceable Members

        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            PolylineConstructionCurve aPolylineConstructionCurve = inOther as PolylineConstructionCurve;

            if(aPolylineConstructionCurve == null)
                return false;

            Boolean aModified = false;

            if(pointList != null)
                aModified |= inInfos.ReplaceReferences(this, pointList, aPolylineConstructionCurve.pointList);

            return aModified | base.Replace(aPolylineConstructionCurve, inInfos);
        }

        #endregion

        #region ISerializable Members

        protected override long WriteRaw(IWriter inWriter)
        {
            // Writes the base data, then PointList as references, then IsPeriodic. ReadRaw and the
            // reader constructor read the same keys in this order.
            long aReturn = base.WriteRaw(inWriter);

            aReturn += inWriter.WriteReferences<IPointProviderReference>("PointList", this.pointList);
            aReturn += inWriter.WriteBool("IsPeriodic", this.isPeriodic);

            return aReturn;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.pointList = inReader.ReadReferences<IPointProviderReference>("PointList", this, PropertyModifications.Value);
            this.isPeriodic = inReader.ReadBool("IsPeriodic");
        }

        #endregion
    }
}
