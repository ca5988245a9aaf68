/*
 * Pairs a reference to a curve-providing scene object with a direction flag, IsReversed, and
 * forwards every curve query to the referenced Target. Relative curves come straight from the
 * target. Absolute ones are converted with the target's absolute display positioning frame.
 * IsReversed takes part in equality, similarity, equalising, copying and serialization, while the
 * target itself is handled by BaseSceneObjectReference. The other members plug the type into the
 * known-object factory, cloning and copying.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Curves
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class CurveReference : BaseSceneObjectReference<ICurveReferenceable>, ICurveReference, IEquatable<CurveReference>
    {
        #region Fields

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier to tell this type apart among known
        /// objects.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid(0xd6bd147, 0xa678, 0x410b, 0x85, 0xb1, 0x30, 0xed, 0x86, 0x9b, 0x50, 0xfa);

        #endregion

        #region Properties

        public ISceneObject SceneObject
        {
            get
            {
                // The same object as Target, exposed through the ISceneObject interface.
                return Target;
            }
        }

        #endregion

        #region Serialized Fields


        ///<summary>
        /// Gets or sets a value indicating whether this instance is isReversed.
        /// </summary>
        /// <value><c>true</c> if this instance is isReversed; otherwise, <c>false</c>.</value>
        Boolean isReversed;
        /// <summary>
        /// Assigning the property always goes through SetIsReversed with undo/redo managed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [BooleanParameterType(Name = "EdgeReference_IsReversed",ResourceType = typeof(Resources))]
        public Boolean IsReversed
        {
            get
            {
                return this.isReversed;
            }
            set
            {
                SetIsReversed(value, true);
            }
        }

        public void SetIsReversed(Boolean inValue, Boolean inManageUndoRedo)
        {
            // SetValue receives the old and new values and a delegate that stores the field and
            // raises PropertyChanged for IsReversed. inManageUndoRedo is passed through unchanged.
            this.SetValue(
                this.isReversed,
                inValue,
                new SetPropertyValueDelegate<Boolean>((v) => 
                { 
                    this.isReversed = v; 
                    OnPropertyChanged("IsReversed"); 
                }), "IsReversed", inManageUndoRedo);
        }

        public void SetIsReversedRaw(Boolean inValue)
        {
            // Writes the field directly, with no change notification and no undo/redo record.
            this.isReversed = inValue;
        }
        
        #endregion

        #region Constructors

        /// <summary>
        /// The parameterless form is what the known-object factory delegate creates; the reference
        /// starts not reversed.
        /// </summary>
        public CurveReference()
        {
            this.isReversed = false;
        }

        public CurveReference(ICurveReferenceable inSceneObject, Boolean inIsReversed)
            : base(inSceneObject)
        {
            this.isReversed = inIsReversed;
        }

        /// <summary>
        /// Private; it is reached through GetInstanciateWithReaderKnownObjectDelegate. It reads the
        /// same IsReversed key that WriteRaw writes.
        /// </summary>
        CurveReference(IReader inReader)
            : base(inReader)
        {
            this.isReversed = inReader.ReadBool("IsReversed");
        }

        public CurveReference(CurveReference inCurveReference)
            : base(inCurveReference)
        {
            this.isReversed = inCurveReference.isReversed;
        }

        public CurveReference(CurveReference inCurveReference, CopyingInfos inInfos)
            : base(inCurveReference, inInfos)
        {
            this.isReversed = inCurveReference.isReversed;
        }

        #endregion

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as CurveReference);
        }

        public override int GetHashCode()
        {
            // Hashes only the base. IsReversed is left out, so two references that differ only in
            // direction get the same hash.
            return base.GetHashCode();
        }

        public override Boolean IsSimilar(Object inOther)
        {
            CurveReference aCurveReference = inOther as CurveReference;

            if(aCurveReference == null)
                return false;

            // Direction is compared before the base. A reversed and a non-reversed reference to
            // the same target are never similar.
            if(this.isReversed != aCurveReference.isReversed)
                return false;

            return base.IsSimilar(aCurveReference);
        }

        #region IEquatable<CurveReference> Members

        public bool Equals(CurveReference other)
        {
            if(other == null)
                return false;

            // The cheap flag check returns early, before the base comparison runs.
            if(this.isReversed != other.isReversed)
                return false;

            return base.Equals(other);
        }

        #endregion

        #region IEqualisable Members

        public override bool Equalise(object inOther)
        {
            CurveReference aCurveReference = inOther as CurveReference;

            if(aCurveReference == null)
                return false;

            Boolean aModified = false;

            if(this.isReversed != aCurveReference.isReversed)
            {
                // Assigns through the property, so the change is recorded for undo/redo and
                // notified.
                this.IsReversed = aCurveReference.isReversed;
                aModified = true;
            }

            // The non-short-circuit | makes base.Equalise run even when the flag has already
            // changed. The result is true if either part modified something.
            return aModified | base.Equalise(inOther);
        }

        #endregion

        [Preserve()]
        static IEnumerable<Type> GetKnownType()
        {
            // Returns every type registered with the known-object factory, for the data contract
            // serializer.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IKnownObject Members

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory delegate that creates an empty instance, which starts not reversed.
            return delegate()
            {
                return new CurveReference();
            };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader)
            {
                return new CurveReference(reader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(CurveReference) };
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            return new CurveReference(this);
        }

        #endregion

        #region ICopyable Members

        public override object Copy(CopyingInfos inInfos)
        {
            return new CurveReference(this, inInfos);
        }

        #endregion

        #region IReplaceable Members

        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            CurveReference aCurveReference = inOther as CurveReference;

            if(aCurveReference == null)
                return false;

            // Only the base part is replaced; IsReversed is left as it is.
            return base.Replace(aCurveReference, inInfos);
        }

        #endregion

        #region ISerializable Members

        protected override long WriteRaw(IWriter inWriter)
        {
            // Writes the base data first, then IsReversed. ReadRaw and the reader constructor read
            // the same key in the same order. The values returned by each write are added
            // together.
            long aReturn = base.WriteRaw(inWriter);

            aReturn += inWriter.WriteBool("IsReversed", this.isReversed);

            return aReturn;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.isReversed = inReader.ReadBool("IsReversed");
        }

        #endregion

        public GeometryProviderTypes GeometryTypes
        {
            get { return GeometryProviderTypes.Curve2D | GeometryProviderTypes.Curve3D | GeometryProviderTypes.Layer; }
        }
        public Boolean HasCurve()
        {
            // False when there is no target; otherwise the target decides, which may mean building
            // its geometry.
            return Target != null && Target.HasCurve();;
        }


        /// <summary>
        /// Takes the target's relative curve and converts it with CopyAbsolute into absolute
        /// coordinates using the target's absolute display positioning frame. A target that
        /// provides a curve is required, which HasCurve can check first.
        /// </summary>
        public Curve GetAbsoluteCurve()
        {
            Frame aFrame = this.Target.AbsoluteDisplayPositioningFrame;
            return this.GetRelativeCurve().CopyAbsolute(aFrame);
        }

        public PolylineCurve GetAbsolutePolylineCurve(Double inLinearTolerance, Double inAngularTolerance)
        {
            // Requests the relative polyline with no evaluation callback. It returns null if the
            // target gives none; otherwise ToAbsolute converts that polyline in place using the
            // target's frame.
            PolylineCurve aPolylineCurve = this.GetRelativePolylineCurve(inLinearTolerance, inAngularTolerance, null);

            if(aPolylineCurve == null)
                return null;

            Frame aFrame = this.Target.AbsoluteDisplayPositioningFrame;
            aPolylineCurve.ToAbsolute(aFrame);

            return aPolylineCurve;
        }

        public Curve GetRelativeCurve()
        {
            // Passes straight to the target, with no frame conversion.
            return this.Target.GetRelativeCurve();
        }

        public PolylineCurve GetRelativePolylineCurve(Double inLinearTolerance, Double inAngularTolerance, Func<Curve, Point, Point, Boolean> inEval)
        {
            return this.Target.GetRelativePolylineCurve(inLinearTolerance, inAngularTolerance, inEval);
        }

        public ICurveRefProvider CurveRefProvider
        {
            get
            {
                // The target itself serves as the curve reference provider.
                return this.Target;
            }
        }
    }
}
