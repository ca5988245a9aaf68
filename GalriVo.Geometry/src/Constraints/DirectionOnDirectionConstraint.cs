using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Mechanisms.Joints;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// Classe concret représentant une contrainte d'angle entre deux directions.
    /// </summary>
    [DebuggerDisplay("DirectionOnDirectionConstraint {ToString()}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class DirectionOnDirectionConstraint : PairConstraint<IDirectionProviderReference, IDirectionProviderReference>, IEquatable<DirectionOnDirectionConstraint>
    {
        /// <summary>
        /// La valeur du type de direction source.
        /// </summary>
        private ProvidedDirectionType sourceDirectionType;

        /// <summary>
        /// La valeur du type de direction de destination.
        /// </summary>
        private ProvidedDirectionType destinationDirectionType;

        /// <summary>
        /// L'angle en radians.
        /// </summary>
        private double angle;

        #region Properties

        /// <summary>
        /// Obtient le type de direction source.
        /// </summary>
        [Base.Attributes.EnumByteParameterType(Name = "DirectionOnDirectionConstraint_SourceDirectionType", ResourceType = typeof(Properties.Resources), EnumType = typeof(ProvidedDirectionType))]
        public ProvidedDirectionType SourceDirectionType
        {
            get { return sourceDirectionType; }
            set
            {
                SetSourceDirectionType(value, true);
            }
        }

        /// <summary>
        /// Change la valeur du type de direction source. Mise en place directe de <see cref="sourceDirectionType"/> avec notification.
        /// </summary>
        /// <param name="inValue">La nouvelle valeur.</param>
        /// <param name="inManageUndoRedo">Indique si le undo/redo de cette opération doit être géré.</param>
        public void SetSourceDirectionType(ProvidedDirectionType inValue, bool inManageUndoRedo)
        {
            // SetValue gets the old value and a setter that stores the value and notifies, so the
            // change can be replayed for undo/redo when inManageUndoRedo is true.
            this.SetValue(sourceDirectionType, inValue, (v) => { sourceDirectionType = v; OnPropertyChanged("SourceDirectionType", PropertyModifications.Editable); }, "SourceDirectionType", inManageUndoRedo);
        }

        /// <summary>
        /// Obtient le type de direction de destination.
        /// </summary>
        [Base.Attributes.EnumByteParameterType(Name = "DirectionOnDirectionConstraint_DestinationDirectionType", ResourceType = typeof(Properties.Resources), EnumType = typeof(ProvidedDirectionType))]
        public ProvidedDirectionType DestinationDirectionType
        {
            get { return destinationDirectionType; }
            set
            {
                SetDestinationDirectionType(value, true);
            }
        }

        /// <summary>
        /// Change la valeur du type de direction de destination. Mise en place directe de <see cref="destinationDirectionType"/> avec notification.
        /// </summary>
        /// <param name="inValue">La nouvelle valeur.</param>
        /// <param name="inManageUndoRedo">Indique si le undo/redo de cette opération doit être géré.</param>
        public void SetDestinationDirectionType(ProvidedDirectionType inValue, bool inManageUndoRedo)
        {
            this.SetValue(destinationDirectionType, inValue, (v) => { destinationDirectionType = v; OnPropertyChanged("DestinationDirectionType", PropertyModifications.Editable); }, "DestinationDirectionType", inManageUndoRedo);
        }

        /// <summary>
        /// Obtient l'angle en radians.
        /// </summary>
        [Base.Attributes.AngleParameterType(Name = "DirectionOnDirectionConstraint_Angle", ResourceType = typeof(Properties.Resources), Unit = Base.Parameters.Units.Angle.Radian)]
        [DataMember]
        public double Angle
        {
            get { return angle; }
            set
            {
                SetAngle(value, true);
            }
        }

        /// <summary>
        /// Change la valeur de l'angle. Mise en place directe de <see cref="angle"/> avec notification.
        /// </summary>
        /// <param name="inValue">La nouvelle valeur.</param>
        /// <param name="inManageUndoRedo">Indique si le undo/redo de cette opération doit être géré.</param>
        public void SetAngle(double inValue, bool inManageUndoRedo)
        {
            // The angle is in radians; SetAngle records it for undo/redo when inManageUndoRedo is
            // true.
            this.SetAngle(angle, inValue, (v) => { angle = v; OnPropertyChanged("Angle", PropertyModifications.Editable); }, "Angle", inManageUndoRedo);
        }

        /// <summary>
        /// Change la valeur de l'angle. Mise en place directe de <see cref="angle"/> sans notification.
        /// </summary>
        /// <param name="inValue">La nouvelle valeur.</param>
        public void SetAngleRaw(double inValue)
        {
            // Bypasses notification and undo/redo; used by ApplyUnitsRaw.
            angle = inValue;
        }

        /// <summary>
        /// Obtient une valeur indiquant si la contrainte est réversible.
        /// </summary>
        public override bool IsReversible
        {
            // Always true, so IsReversed applies: AddToMechanism flips the source direction when
            // it is set.
            get { return true; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionOnDirectionConstraint"/> class.
        /// </summary>
        public DirectionOnDirectionConstraint() : base()
        {
            // Unknown until set, so HasSourceValid and HasDestinationValid depend on what the
            // providers answer for Unknown.
            sourceDirectionType = ProvidedDirectionType.Unknown;
            destinationDirectionType = ProvidedDirectionType.Unknown;

            angle = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionOnDirectionConstraint" /> class.
        /// </summary>
        /// <param name="inDestinationOwner">The destination owner.</param>
        public DirectionOnDirectionConstraint(IConstrainable inDestinationOwner)
            : base(inDestinationOwner)
        {
            sourceDirectionType = ProvidedDirectionType.Unknown;
            destinationDirectionType = ProvidedDirectionType.Unknown;
            angle = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionOnDirectionConstraint" /> class.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected DirectionOnDirectionConstraint(IReader inReader)
            : base(inReader)
        {
            // The field order here (source type, destination type, angle) must match WriteRaw;
            // both enums are stored as one byte each.
            sourceDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte("SourceDirectionType");
            destinationDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte("DestinationDirectionType");

            angle = inReader.ReadDouble("Angle");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionOnDirectionConstraint" /> class.
        /// </summary>
        /// <param name="inDirectionOnDirectionConstraint">The in direction on direction constraint.</param>
        public DirectionOnDirectionConstraint(DirectionOnDirectionConstraint inDirectionOnDirectionConstraint) : this(inDirectionOnDirectionConstraint, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionOnDirectionConstraint" /> class.
        /// </summary>
        /// <param name="inDirectionOnDirectionConstraint">The in direction on direction constraint.</param>
        /// <param name="inInfos">The in infos.</param>
        public DirectionOnDirectionConstraint(DirectionOnDirectionConstraint inDirectionOnDirectionConstraint, CopyingInfos inInfos)
            : base(inDirectionOnDirectionConstraint, inInfos)
        {
            sourceDirectionType = inDirectionOnDirectionConstraint.sourceDirectionType;
            destinationDirectionType = inDirectionOnDirectionConstraint.destinationDirectionType;

            angle = inDirectionOnDirectionConstraint.angle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionOnDirectionConstraint" /> class.
        /// </summary>
        /// <param name="inDocument">The in document.</param>
        /// <param name="inMacroAction">The in macro action.</param>
        public DirectionOnDirectionConstraint(Base.Documents.IDocument inDocument, IDirectionOnDirectionConstraintMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // Takes both direction types and the angle straight from the macro action; the base
            // handles the source and destination references.
            sourceDirectionType = inMacroAction.SourceDirectionType;
            destinationDirectionType = inMacroAction.DestinationDirectionType;
            angle = inMacroAction.Angle;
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
            return Equals(obj as DirectionOnDirectionConstraint);
        }

        /// <summary>
        /// Calcule le code de hachage pour cet élément.
        /// </summary>
        /// <returns>Le code de hachage calculé pour cet élément.</returns>
        public override int GetHashCode()
        {
            // The hash leaves out angle, which is compared with a tolerance, so equal constraints
            // still get equal hashes.
            return base.GetHashCode();
        }

        #endregion Object overrides

        #region IProvideShape implementation

        /// <summary>
        /// Retourne le nom de la ressource pour la forme.
        /// </summary>
        /// <returns>Un <see cref="string"/> représentant la forme associée à cet objet.</returns>
        protected override string GetImageResourceName()
        {
            return "GalriVo.Geometry.Images.constraint.directionondirection";
        }

        /// <summary>
        /// Retourne l'<see cref="Assembly"/> utilisée pours les ressources.
        /// </summary>
        /// <returns>Un <see cref="Assembly"/> correspondant à cette classe.</returns>
        protected override Assembly GetResourceAssembly()
        {
            // Images are loaded from the assembly that holds Stores; the resource name above must
            // exist in that assembly.
            return typeof(Stores).GetTypeInfo().Assembly;
        }

        #endregion IProvideShape implementation

        #region IUnitApplicable implementation

        /// <summary>
        /// Méthode permettant la réversion des unités.
        /// </summary>
        /// <param name="inConfiguration">Les unités utilisées.</param>
        /// <returns><value>true</value> si la méthode ApplyUnits a bien été appelé, <value>false</value> sinon.</returns>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // Only the angle is converted here; the base converts its own values afterwards.
            double factorAngle = inConfiguration.AngleFactorFromUnit();
            // false: the conversion is notified but not recorded for undo/redo.
            SetAngle(angle * factorAngle, false);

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
            double factorAngle = inConfiguration.AngleFactorFromUnit();
            // The raw variant does the same conversion without notification or undo.
            SetAngleRaw(angle * factorAngle);

            return base.ApplyUnitsRaw(inConfiguration);
        }

        #endregion IUnitApplicable implementation - IUnitApplicable implementation

        #region Constraint implementation

        /// <summary>
        /// Obtient le titre de la contrainte.
        /// </summary>
        /// <value>Le titre de la contrainte.</value>
        public override string Title
        {
            get { return Properties.Resources.Constraint_DirectionOnDirection; }
        }

        /// <summary>
        /// Obtient la description de la contrainte.
        /// </summary>
        /// <value>La description de la contrainte.</value>
        public override string Descr
        {
            get { return Properties.Resources.Constraint_DirectionOnDirection; }
        }

        /// <summary>
        /// Obtient une valeur indiquant si la source est valide.
        /// </summary>
        /// <value>La valeur.</value>
        public override bool HasSourceValid
        {
            // The cast requires Source to implement IDirectionProvider; the property is false when
            // Source is null or the provider lacks the chosen direction type.
            get { return (Source != null) && Source.HasDirection(sourceDirectionType); }
        }

        /// <summary>
        /// Obtient une valeur indiquant si la destination est valide.
        /// </summary>
        /// <value>La valeur.</value>
        public override bool HasDestinationValid
        {
            get { return (Destination != null) && Destination.HasDirection(destinationDirectionType); }
        }

        /// <summary>
        /// Méthode permettant l'ajout des joints à un mécanisme.
        /// </summary>
        /// <param name="inFirstBody">Le premier body.</param>
        /// <param name="inSecondBody">Le second body.</param>
        /// <param name="ioMechanism">Le mécanisme.</param>
        /// <returns>Un booléen indiquant si l'ajout s'est passé correctement.</returns>
        public override bool AddToMechanism(Body inFirstBody, Body inSecondBody, Mechanism ioMechanism)
        {
            // Returns false and adds no joint when either end is missing.
            if (Source == null || Destination == null)
            {
                return false;
            }

            // Both ends must supply the direction types the constraint selects, otherwise no joint
            // is added.
            if (!Source.HasDirection(SourceDirectionType) || !Destination.HasDirection(DestinationDirectionType))
            {
                return false;
            }

            // Only angles in [0, about pi] are accepted; the upper bound is slightly above pi
            // (3.14159265...), so a converted value of exactly pi still passes.
            if (angle < 0.0 || angle > 3.1416101068823132)
            {
                return false;
            }

            Base.Geometry.Point source, destination;

            // The out point is not used; only the direction goes to the joint.
            Base.Geometry.UnitVector sourceDir = Source.GetAbsoluteDirection(SourceDirectionType, out source);
            // The source direction is expressed relative to the first body's frame.
            sourceDir = inFirstBody.Frame.ToRelative(sourceDir);

            // The reversal happens after the frame change, so a reversed constraint asks for the
            // opposite source direction at the same angle.
            if (IsReversed)
                sourceDir.Reverse();

            Base.Geometry.UnitVector destDir = Destination.GetAbsoluteDirection(DestinationDirectionType, out destination);
            // The destination uses the second body's Frame, as the source uses the first body's.
            destDir = inSecondBody.Frame.ToRelative(destDir);

            Joint joint = new SpatialAngleJoint(inFirstBody, inSecondBody, sourceDir, destDir, angle);
            // Tag points back to this constraint so the joint can be traced to the constraint that
            // created it.
            joint.Tag = this;
            ioMechanism.AddJoint(joint);

            return true;
        }

        /// <summary>
        /// Méthode permettant la création d'une macro action réprésentant cette contrainte.
        /// </summary>
        /// <param name="inPositionableSceneObject">L'élement déplacé.</param>
        /// <returns>La macro action.</returns>
        public override IConstraintMacroAction CreateMacroAction(Scenes.IPositionableSceneObject inPositionableSceneObject)
        {
            return new DirectionOnDirectionConstraintMacroAction(this, inPositionableSceneObject);
        }

        #endregion Constraint implementation

        #region ICheckSimilar implementation

        /// <summary>
        /// Test la similarité avec un autre objet.
        /// </summary>
        /// <param name="inOther">L'autre objet à tester.</param>
        /// <returns><value>true</value> si l'élement est similaire; <value>false</value> sinon.</returns>
        public override bool IsSimilar(object inOther)
        {
            DirectionOnDirectionConstraint other = inOther as DirectionOnDirectionConstraint;
            if (other == null)
            {
                return false;
            }

            if (this.sourceDirectionType != other.sourceDirectionType)
                return false;

            if (this.destinationDirectionType != other.destinationDirectionType)
                return false;

            // Angles within 1.7453292519943296e-05 rad count as similar, which is 0.001 degree
            // (pi/180 * 0.001).
            if (!angle.EqualsWithTol(other.angle, GalriVo.Base.Maths.Tolerances.AngleRadian))
                return false;

            return base.IsSimilar(other);
        }

        #endregion ICheckSimilar implementation

        #region Equatable implementation

        /// <summary>
        /// Test l'égalité avec un autre <see cref="DirectionOnDirectionConstraint"/>.
        /// </summary>
        /// <param name="other">L'autre <see cref="DirectionOnDirectionConstraint"/> à tester.</param>
        /// <returns><value>true</value> si l'élement est égal; <value>false</value> sinon.</returns>
        public bool Equals(DirectionOnDirectionConstraint other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.sourceDirectionType != other.sourceDirectionType)
                return false;

            if (this.destinationDirectionType != other.destinationDirectionType)
                return false;

            // Equality uses the same 0.001 degree tolerance as IsSimilar.
            if (!angle.EqualsWithTol(other.angle, GalriVo.Base.Maths.Tolerances.AngleRadian))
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
            DirectionOnDirectionConstraint cons = inOther as DirectionOnDirectionConstraint;
            if (cons == null)
                return false;

            bool changed = false;

            if (this.sourceDirectionType != cons.SourceDirectionType)
            {
                // Uses the public setter, so the change is notified and recorded for undo/redo.
                SourceDirectionType = cons.SourceDirectionType;
                changed = true;
            }

            if (this.destinationDirectionType != cons.destinationDirectionType)
            {
                DestinationDirectionType = cons.DestinationDirectionType;
                changed = true;
            }

            if (!angle.EqualsWithTol(cons.angle, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                Angle = cons.Angle;
                changed = true;
            }

            // A non-short-circuit | so base.Equalise always runs, even when a field of this class
            // has already changed.
            return changed | base.Equalise(inOther);
        }

        #endregion Equalisable implementation

        #region IKnownObject implementation

        /// <summary>
        /// Liste des types connus par cet objet.
        /// </summary>
        /// <returns>Les types connus.</returns>
        [Base.Attributes.Preserve]
        private static new IEnumerable<Type> GetKnownType()
        {
            // new hides the base's GetKnownType, so the KnownType attribute on this class binds to
            // this method.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Guid de cette classe.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("A848EEA1-19E9-437D-94DF-096B72E2FC36");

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
                return new DirectionOnDirectionConstraint();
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
                return new DirectionOnDirectionConstraint(reader);
            };
        }
        /// <summary>
        /// Retourne les types "connus" par cet objet - généralement son propre type mais peut également être les types de son parent, ...
        /// </summary>
        /// <returns>Les type connus.</returns>
        public override Type[] GetKnownTypes()
        {
            // typeof rather than GetType(), so a derived class that does not override this still
            // reports DirectionOnDirectionConstraint.
            return new Type[] {
                                typeof(DirectionOnDirectionConstraint)
                                };
        }

        /// <summary>
        /// Clonage de l'objet par retour d'un <see cref="Object"/> correctement typé.
        /// </summary>
        /// <returns>Un <see cref="Object"/> recopiant cet élément.</returns>
        public override object Clone()
        {
            return new DirectionOnDirectionConstraint(this);
        }

        /// <summary>
        /// Copie de l'objet par retour d'un <see cref="Object"/> correctement typé.
        /// </summary>
        /// <param name="inInfos">Les informations de copie.</param>
        /// <returns>Un <see cref="Object"/> recopiant cet élément.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new DirectionOnDirectionConstraint(this, inInfos);
        }

        /// <summary>
        /// Ecris l'objet via <see cref="IWriter"/> et retourne la taille "écrite".
        /// </summary>
        /// <param name="inWriter">Le writer.</param>
        /// <returns>La longueur écrite.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // Enums are written as one byte each, so ProvidedDirectionType values must fit in a
            // byte; the order must match ReadRaw and the reader constructor.
            size += inWriter.WriteEnumAsByte<ProvidedDirectionType>("SourceDirectionType", (byte)sourceDirectionType);
            size += inWriter.WriteEnumAsByte<ProvidedDirectionType>("DestinationDirectionType", (byte)destinationDirectionType);
            size += inWriter.WriteDouble("Angle", angle);
            return size;
        }

        /// <summary>
        /// Lis l'objet via <see cref="IReader"/>.
        /// </summary>
        /// <param name="inReader">Le reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // The read order is source type, destination type, angle, after the base fields,
            // matching WriteRaw.
            sourceDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte("SourceDirectionType");
            destinationDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte("DestinationDirectionType");
            angle = inReader.ReadDouble("Angle");
        }

        #endregion IKnownObject implementation
    }
}
