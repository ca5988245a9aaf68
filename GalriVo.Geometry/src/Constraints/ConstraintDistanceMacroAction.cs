using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// Classe représentant l'action de contrainte de distance.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ConstraintDistanceMacroAction : SceneObjectIdentifierMacroAction<Constraint>, IEquatable<ConstraintDistanceMacroAction>
    {
        /// <summary>
        /// Valeur de la distance.
        /// </summary>
        private double distance;

        #region Properties

        /// <summary>
        /// Valeur de la distance.
        /// </summary>
        [DataMember]
        public double Distance
        {
            get { return distance; }
            set
            {
                // Going through the property records undo/redo; use SetDistanceRaw or SetDistance
                // with false to bypass it.
                SetDistance(value, true);
            }
        }

        /// <summary>
        /// Change la valeur de la distance. Mise en place directe de <see cref="distance"/> avec notification.
        /// </summary>
        /// <param name="inValue">La nouvelle valeur.</param>
        /// <param name="inManageUndoRedo">Indique si le undo/redo de cette opération doit être géré.</param>
        public void SetDistance(double inValue, bool inManageUndoRedo)
        {
            // SetLength receives the old value, the new value and a setter that stores the value
            // and raises a notification, so the change can be recorded and replayed for undo/redo
            // when inManageUndoRedo is true.
            this.SetLength(distance, inValue, (v) => { distance = v; this.OnPropertyChanged("Distance", PropertyModifications.Editable); }, "Distance", inManageUndoRedo);
        }

        /// <summary>
        /// Change la valeur de la distance. Mise en place directe de <see cref="distance"/> sans notification.
        /// </summary>
        /// <param name="inValue">La nouvelle valeur.</param>
        public void SetDistanceRaw(double inValue)
        {
            // Bypasses notification and undo/redo; used by ApplyUnitsRaw so that a unit conversion
            // is not recorded as a user edit.
            distance = inValue;
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initialise la classe <see cref="ConstraintDistanceMacroAction"/>.
        /// </summary>
        public ConstraintDistanceMacroAction()
        {
            distance = 0.0;
        }

        /// <summary>
        /// Initialise la classe <see cref="ConstraintDistanceMacroAction"/>.
        /// </summary>
        /// <param name="inConstraint">La contrainte.</param>
        /// <param name="inDistance">Valeur de la distance</param>
        public ConstraintDistanceMacroAction(Constraint inConstraint, double inDistance)
            : base(inConstraint)
        {
            distance = inDistance;
        }

        /// <summary>
        /// Initialise la classe <see cref="ConstraintDistanceMacroAction"/> via <see cref="IReader"/>
        /// </summary>
        /// <param name="inReader">Le reader.</param>
        private ConstraintDistanceMacroAction(IReader inReader)
            : base(inReader)
        {
            // The base fields are read first, then Distance, in the order WriteRaw writes them.
            distance = inReader.ReadDouble("Distance");
        }

        /// <summary>
        /// Initialise la classe <see cref="ConstraintDistanceMacroAction"/> par recopie d'une autre instance.
        /// </summary>
        /// <param name="inConstraintDistanceMacroAction">L'instance à copier.</param>
        public ConstraintDistanceMacroAction(ConstraintDistanceMacroAction inConstraintDistanceMacroAction) : this(inConstraintDistanceMacroAction, null)
        {
        }

        /// <summary>
        /// Initialise la classe <see cref="ConstraintDistanceMacroAction"/> par recopie d'une autre instance.
        /// </summary>
        /// <param name="inConstraintDistanceMacroAction">L'instance à copier.</param>
        /// <param name="inInfos">Les informations de recopie.</param>
        public ConstraintDistanceMacroAction(ConstraintDistanceMacroAction inConstraintDistanceMacroAction, CopyingInfos inInfos)
            : base(inConstraintDistanceMacroAction, inInfos)
        {
            distance = inConstraintDistanceMacroAction.distance;
        }

        #endregion Constructors

        #region Object overrides

        /// <summary>
        /// Test d'égalité avec un autre élément (obtenu par introspection).
        /// </summary>
        /// <param name="obj">L'élément avec lequel tester l'égalité.</param>
        /// <returns>Le résultat du test d'égalité.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ConstraintDistanceMacroAction);
        }

        /// <summary>
        /// Calcule le code de hachage pour cet élément.
        /// </summary>
        /// <returns>Le code de hachage calculé pour cet élément.</returns>
        public override int GetHashCode()
        {
            // The hash leaves out distance, which is compared with a tolerance: values within 1e-9
            // are equal, so hashing the exact double would give equal objects different hashes.
            return base.GetHashCode();
        }

        #endregion Object overrides

        #region IUnitApplicable implementation

        /// <summary>
        /// Méthode permettant la réversion des unités.
        /// </summary>
        /// <param name="inConfiguration">Les unités utilisées.</param>
        /// <returns><value>true</value> si la méthode ApplyUnits a bien été appelé, <value>false</value> sinon.</returns>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // The stored distance is multiplied by the length factor; for example 25.0 with a
            // factor of 0.001 becomes 0.025.
            double factorDistance = inConfiguration.LengthFactorFromUnit();
            // false: the conversion is notified but not pushed to the undo/redo stack.
            SetDistance(distance * factorDistance, false);

            return base.ApplyUnits(inConfiguration);
        }

        #endregion IUnitApplicable implementation - IUnitApplicable implementation

        #region IUnitApplicable implementation

        /// <summary>
        /// Méthode permettant la réversion des unités.
        /// </summary>
        /// <param name="inConfiguration">Les unités utilisées.</param>
        /// <returns><value>true</value> si la méthode ApplyUnits a bien été appelé, <value>false</value> sinon.</returns>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            double factorDistance = inConfiguration.LengthFactorFromUnit();
            // Same conversion as ApplyUnits, but it raises no notification and records no undo
            // entry.
            SetDistanceRaw(distance * factorDistance);

            return base.ApplyUnitsRaw(inConfiguration);
        }

        #endregion IUnitApplicable implementation - IUnitApplicable implementation

        /// <summary>
        /// Liste des types connus par cette action.
        /// </summary>
        /// <returns>Les types connus.</returns>
        [Base.Attributes.Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region ICheckSimilar implementation

        /// <summary>
        /// Test la similarité avec un autre objet.
        /// </summary>
        /// <param name="inOther">L'autre objet à tester.</param>
        /// <returns><value>true</value> si l'élement est similaire; <value>false</value> sinon.</returns>
        public override bool IsSimilar(object inOther)
        {
            ConstraintDistanceMacroAction other = inOther as ConstraintDistanceMacroAction;
            if (other == null)
            {
                return false;
            }

            // Distances within 1e-9 count as similar, so rounding noise from unit conversion does
            // not break the match.
            if (!distance.EqualsWithTol(other.distance, 1e-9))
                return false;

            return base.IsSimilar(other);
        }

        #endregion ICheckSimilar implementation

        #region Equatable implementation

        /// <summary>
        /// Test l'égalité avec un autre <see cref="ConstraintDistanceMacroAction"/>.
        /// </summary>
        /// <param name="other">L'autre <see cref="ConstraintDistanceMacroAction"/> à tester.</param>
        /// <returns><value>true</value> si l'élement est égal; <value>false</value> sinon.</returns>
        public bool Equals(ConstraintDistanceMacroAction other)
        {
            if (other == null)
            {
                return false;
            }

            // Equality uses the same 1e-9 tolerance as IsSimilar, so 1.0 and 1.0000000005 are
            // equal.
            if (!distance.EqualsWithTol(other.distance, 1e-9))
                return false;

            return base.Equals(other);
        }

        #endregion Equatable implementation

        #region Equalisable implementation

        /// <summary>
        /// Méthode permettant d'égaliser les deux éléments.
        /// Retourne un booléen indiquant si a quelque chose a changé.
        /// </summary>
        /// <param name="inOther">L'autre élément qui doit servir de référense.</param>
        /// <returns>L'indicateur de modification (<see cref="bool"/>).</returns>
        public override bool Equalise(object inOther)
        {
            ConstraintDistanceMacroAction dist = inOther as ConstraintDistanceMacroAction;
            if (dist == null)
                return false;

            bool changed = false;

            // Copies only when the values differ beyond 1e-9, so equalising two nearly equal
            // actions reports no change.
            if (!distance.EqualsWithTol(dist.distance, 1e-9))
            {
                // Goes through the public setter, so the change is notified and recorded for
                // undo/redo.
                Distance = dist.distance;
                changed = true;
            }

            // A non-short-circuit | so base.Equalise always runs, even when the distance has
            // already changed.
            return changed | base.Equalise(inOther);
        }

        #endregion Equalisable implementation

        #region IKnownObject implementation

        /// <summary>
        /// Guid de cette classe.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D9A58A25-332C-4F71-BE29-9C0E29914C71");

        /// <summary>
        /// Retourne l'identifiant (le Guid) du type(classe).
        /// </summary>
        /// <returns>Le Guid.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Retourne le delegate d'instanciation pour cet objet.
        /// </summary>
        /// <returns>Le délégate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () =>
            {
                return new ConstraintDistanceMacroAction();
            };
        }

        /// <summary>
        /// Retourne le delegate d'instanciation avec <see cref="IReader"/> pour cet objet.
        /// </summary>
        /// <returns>Le délégate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) =>
            {
                return new ConstraintDistanceMacroAction(reader);
            };
        }
        /// <summary>
        /// Retourne les types "connus" par cet objet - généralement son propre type mais peut également être les types de son parent, ...
        /// </summary>
        /// <returns>Les type connus.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] {
                                GetType()
                                };
        }

        /// <summary>
        /// Clonage de l'objet par retour d'un <see cref="Object"/> correctement typé.
        /// </summary>
        /// <returns>Un <see cref="Object"/> recopiant cet élément.</returns>
        public override object Clone()
        {
            return new ConstraintDistanceMacroAction(this);
        }

        /// <summary>
        /// Recopie de l'objet par retour d'un <see cref="Object"/> correctement typé.
        /// </summary>
        /// <param name="inInfos">Les informations de recopie.</param>
        /// <returns>Un <see cref="Object"/> recopiant cet élément.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new ConstraintDistanceMacroAction(this, inInfos);
        }

        /// <summary>
        /// Ecris l'objet via <see cref="IWriter"/> et retourne la taille "écrite".
        /// </summary>
        /// <param name="inWriter">Le writer.</param>
        /// <returns>La longueur écrite.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // Written after the base fields; the key and position must match ReadRaw and the
            // reader constructor.
            size += inWriter.WriteDouble("Distance", Distance);
            return size;
        }

        /// <summary>
        /// Lis l'objet via <see cref="IReader"/>.
        /// </summary>
        /// <param name="inReader">Le reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Read in the same order as WriteRaw, after the base fields.
            distance = inReader.ReadDouble("Distance");
        }

        #endregion IKnownObject implementation
    }
}
