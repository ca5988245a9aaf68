/*
 * Adds a distance value to the pair constraint data for actions whose constraint exposes Distance.
 * The value is taken from the live constraint when captured. It is written and read as a double
 * after all pair and constraint fields, and copied exactly. Equals compares it within a tolerance
 * before passing on to the pair level.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;
using System;
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Constraints
{
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class DistanceConstraintMacroAction<TSceneObject> :
        PairConstraintMacroAction<TSceneObject>,
        IDistanceConstraintMacroAction
        where TSceneObject : class, IDistanceConstraint
    {
        /// <summary>
        /// The distance captured from the constraint; its range and sign are kept as given, with no
        /// checks here.
        /// </summary>
        private double distance;
        [DataMember]
        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }

        protected DistanceConstraintMacroAction() : base()
        {
        }

        protected DistanceConstraintMacroAction(TSceneObject inSceneObject, GalriVo.Geometry.Scenes.IPositionableSceneObject inPositionableSceneObject) : base(inSceneObject, inPositionableSceneObject)
        {
            // Set after the base levels have captured identifiers, owner and invalid flag.
            this.distance = inSceneObject.Distance;
        }

        /// <summary>
        /// Read after all base fields, at the position WriteRaw writes it.
        /// </summary>
        protected DistanceConstraintMacroAction(IReader inReader) : base(inReader)
        {
            this.distance = inReader.ReadDouble("Distance");
        }

        protected DistanceConstraintMacroAction(DistanceConstraintMacroAction<TSceneObject> inDistanceConstraintMacroAction) : this(inDistanceConstraintMacroAction, null)
        {

        }

        protected DistanceConstraintMacroAction(DistanceConstraintMacroAction<TSceneObject> inDistanceConstraintMacroAction, CopyingInfos inInfos) : base(inDistanceConstraintMacroAction, inInfos)
        {
            // Copied exactly, even though Equals later allows a tolerance.
            distance = inDistanceConstraintMacroAction.distance;
        }

        public override bool Equals(object obj)
        {
            // Non-matching types become null and so compare as not equal.
            return this.Equals(obj as DistanceConstraintMacroAction<TSceneObject>);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Distance is compared within the tolerance of EqualsWithTol, not exactly, so two values
        /// that differ only by rounding count as equal. The pair fields are then compared by the
        /// base class.
        /// </summary>
        public bool Equals(DistanceConstraintMacroAction<TSceneObject> other)
        {
            if (other == null)
                return false;

            if (!distance.EqualsWithTol(other.distance))
                return false;

            return base.Equals(other);
        }

        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            // Lets the data contract serializer resolve every type the known object factory lists.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long len = base.WriteRaw(inWriter);

            // Written last in this level, after every base field. Derived levels such as the plane
            // and axis actions append their enum bytes after it.
            len += inWriter.WriteDouble("Distance", distance);

            return len;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Must stay in step with WriteRaw, one double after the base fields.
            distance = inReader.ReadDouble("Distance");
        }
    }
}
