using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Curves;

namespace GalriVo.Geometry.Surfaces
{
    /// <summary>
    ///   A swept surface is the product of two curves translated along one another.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class SweptSurface : Surface,
                                         IEquatable<SweptSurface>
    {
        #region Attributes
        /// <summary>
        /// Radius and semi-angle edits report PropertyModifications.Value, and the swept-curve edit
        /// uses the same flag, kept in one constant.
        /// </summary>
        private const PropertyModifications SweptCurvePM = PropertyModifications.Value;
        private Curve sweptCurve;

        ///<summary>
        /// The swept curve that create the surfacing
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Curve SweptCurve
        {
            get { return sweptCurve; }
            set { SetSweptCurve(value, true); }
        }

        /// <summary>
        /// Sets the swept curve.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetSweptCurve(Curve inValue, bool inManageUndoRedo)
        {
            // SetAddress routes the change through the undo/redo system when inManageUndoRedo is
            // true. The lambda runs for both apply and undo, so the field write and the change
            // notification stay together.
            this.SetAddress(sweptCurve, inValue,
                       v =>
                       {
                           sweptCurve = v;
                           OnPropertyChanged(nameof(SweptCurve), SweptCurvePM);
                       },
                       nameof(SweptCurve),
                       inManageUndoRedo);
        }

        /// <summary>
        /// Sets the swept curve raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetSweptCurveRaw(Curve inValue)
        {
            // Writes the field only: no undo entry and no change notification. It is meant for
            // loading or bulk updates where those are handled elsewhere.
            sweptCurve = inValue;
        }

        /// <summary>
        /// Gets or sets the sweptcurve id.
        /// </summary>
        /// <value>
        /// The sweptcurve id.
        /// </value>
        [DataMember]
        public int SweptCurveId
        {
            // -1 stands for "no swept curve", so a null curve round-trips through the data
            // contract as -1.
            get { return null != sweptCurve ? sweptCurve.RefId : -1; }
            set
            {
                // The id may name a curve that is not loaded yet, so the field is set through a
                // callback rather than assigned directly.
                ResolveAddress<Curve>(value, sweptCurve,
                                      r => { sweptCurve = (Curve) r; }, nameof(SweptCurve));
            }
        }
        #endregion Attributes

        #region Methods
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SweptSurface"/> class.
        /// </summary>
        protected SweptSurface()
        {
            sweptCurve = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SweptSurface"/> class.
        /// </summary>
        /// <param name="inIsReverse">if set to <c>true</c> [in is reverse].</param>
        /// <param name="inSweptCurve">The in swept curve.</param>
        protected SweptSurface(bool inIsReverse, Curve inSweptCurve) : base(inIsReverse)
        {
            sweptCurve = inSweptCurve;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SweptSurface"/> class.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected SweptSurface(IReader inReader) : base(inReader)
        {
            // The address is resolved through a callback because the referenced curve may be read
            // later in the same stream.
            inReader.ReadAddress<Curve>(nameof(SweptCurve), this, r => { sweptCurve = r; });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SweptSurface"/> class.
        /// </summary>
        /// <param name="inSweptSurface">The in swept surface.</param>
        protected SweptSurface(SweptSurface inSweptSurface) : this(inSweptSurface, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SweptSurface"/> class.
        /// </summary>
        /// <param name="inSweptSurface">The in swept surface.</param>
        /// <param name="inInfos">The in infos.</param>
        protected SweptSurface(SweptSurface inSweptSurface, CopyingInfos inInfos) : base(inSweptSurface, inInfos)
        {
            // With copy infos the curve is copied through them, so a copied group keeps its
            // internal links. Without infos the copy shares the same curve instance.
            sweptCurve = null != inInfos && null != inSweptSurface.sweptCurve
                             ? inInfos.Copy(inSweptSurface.sweptCurve)
                             : inSweptSurface.sweptCurve;
        }
        #endregion Constructors

        #region Object Overrides
        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as SweptSurface);
        }

        /// <summary>
        /// Hash function.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is identity-based, so it does not change when properties are edited while
            // the object sits in a hash set or dictionary.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion Object Overrides

        #region IReferenceable Members
        /// <summary>
        ///   Unreferences this instance.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The curve reference is released first, through the undo-aware setter, before the
            // base class releases its own references.
            SetSweptCurve(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }
        #endregion IReferenceable Members

        #region IReferencer Members
        /// <summary>
        /// Returns a set of referenced items.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base references are yielded first, then the swept curve; a null curve is skipped.
            foreach (IEditable baseItem in base.GetReferencedItems())
            {
                yield return baseItem;
            }

            if (null!= sweptCurve)
            {
                yield return sweptCurve;
            }
        }
        #endregion IReferencer Members

        #region KnownType Methods
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Known types come from the application's factory at run time, so the data contract
            // serializer accepts every registered surface and curve type.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion KnownType Methods

        #region ISimilar Members
        /// <summary>
        /// Determines whether the specified <see cref="object" /> is similar.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns>True if similar, false otherwise</returns>
        public override bool IsSimilar(object inOther)
        {
            if (!(inOther is SweptSurface other))
            {
                return false;
            }
            // Curves are compared by similarity here, while Equals compares the references.
            if (!Editable.AreSimilar(sweptCurve, other.sweptCurve))
            {
                return false;
            }

            return base.IsSimilar(other);
        }
        #endregion ISimilar Members

        #region IEquatable<SweptSurface> Members
        /// <summary>
        /// Determines whether the specified <see cref="SweptSurface" />, is equal to this instance.
        /// </summary>
        /// <param name="inOther">The in other surface.</param>
        /// <returns></returns>
        public bool Equals(SweptSurface inOther)
        {
            if (null == inOther)
            {
                return false;
            }

            // This is a reference comparison: two distinct but identical curves make the surfaces
            // unequal.
            if (sweptCurve != inOther.sweptCurve)
            {
                return false;
            }

            return base.Equals(inOther);
        }
        #endregion IEquatable<SweptSurface> Members

        #region IEqualisable Members
        /// <summary>
        /// Equalises this instance to another one and returns wether or not this instance was modified by its equalisation to <see cref="other" />.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns><c>true</c> if the instance was modified by its equalisation to <see cref="other" />, <c>false</c> otherwise.</returns>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is SweptSurface other))
            {
                return false;
            }
            bool isDirty = false;

            if (sweptCurve != other.sweptCurve)
            {
                // The public setter is used so that the change is recorded for undo.
                SweptCurve = other.sweptCurve;
                isDirty = true;
            }

            // The non-short-circuit | makes base.Equalise always run, even when this level already
            // changed something.
            return isDirty | base.Equalise(inOther);
        }
        #endregion IEqualisable Members

        #region IReplaceable Members
        /// <summary>
        /// Replaces the specified other object with this instance
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <param name="inInfos">The in infos.</param>
        /// <returns><c>True</c> if a replacement was done, <c>False</c> otherwise</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            if (!(inOther is SweptSurface other))
            {
                return false;
            }

            return base.Replace(other, inInfos);
        }

        /// <summary>
        /// Replaces in this instance the occurences of the reference to the specified old item by the reference to the new item.
        /// </summary>
        /// <param name="inOld">The old referenced item to search.</param>
        /// <param name="inNew">The new referenced item that will replace the old item.</param>
        /// <param name="inInfos">The in Infos.</param>
        /// <returns><c>True</c> if the old item was effectively found, remplaced and the new referenced in this instance, <c>False</c> otherwise.</returns>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The infos decide whether sweptCurve matches inOld and call SetSweptCurve with the
            // new value and the undo flag.
            bool isDirty = inInfos.Replace(this, sweptCurve, inOld, inNew, (v, b) => SetSweptCurve(v, b));
            // The | is non-short-circuit, so base references are replaced too.
            return isDirty | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion IReplaceable Members

        #region IKnownObject Members
        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            return new[] {typeof(SweptSurface)};
        }
        #endregion IKnownObject Members

        #region IBinarySerializable Members
        /// <summary>
        /// Write raw data to stream.
        /// </summary>
        /// <param name="inWriter">A Writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The write order is base data, then the curve address. ReadRaw must read in the same
            // order.
            long totalSize = base.WriteRaw(inWriter);

            totalSize += inWriter.WriteAddress(nameof(SweptCurve), sweptCurve);
            return totalSize;
        }

        /// <summary>
        /// Read raw data from stream.
        /// </summary>
        /// <param name="inReader">A Reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Same callback resolution as in the reader constructor, since the curve may not exist
            // yet.
            inReader.ReadAddress<Curve>(nameof(SweptCurve), this, r => { sweptCurve = r; });
        }
        #endregion IBinarySerializable Members
        #endregion Methods
    }
}
