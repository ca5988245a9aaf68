/*
 * Records a levelling constraint's settings in a form that can be stored and replayed later. The
 * source is kept as an identifier instead of a live reference, next to the direction kind,
 * levelling type, angle and reversal flag. One constructor takes a snapshot of an existing
 * constraint. CreateConstraint hands the action to that constraint's document-and-macro
 * constructor, which resolves the identifier against a document. The values sit in plain
 * properties that raise no notifications, and reading and writing use the same field order as the
 * constraint, with the identifier handled as a readable and writable object.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Constraints
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class LevellingConstraintMacroAction : ConstraintMacroAction<LevellingConstraint>, ILevellingConstraintMacroAction, IEquatable<LevellingConstraintMacroAction>
    {
        #region Constants

        private static readonly Guid TypeIdentifier = new Guid("5785225D-3BF1-44D3-935C-917A52352DA5");

        #endregion

        #region Properties

        /// <summary>
        /// Names the source so it can be resolved in a document later; null means the snapshotted
        /// constraint had no source, and the rebuilt constraint then gets none either.
        /// </summary>
        private IReferenceableIdentifier sourceIdentifier;
        [DataMember]
        public IReferenceableIdentifier SourceIdentifier
        {
            get => sourceIdentifier;
            set
            {
                if (sourceIdentifier == value) return;
                sourceIdentifier = value;
            }
        }

        /// <summary>
        /// Copied unchanged into the rebuilt constraint, since no setter here checks the value.
        /// </summary>
        private ProvidedDirectionType sourceDirectionType;
        [DataMember]
        public ProvidedDirectionType SourceDirectionType
        {
            get => sourceDirectionType;
            set => sourceDirectionType = value;
        }

        private LevellingType levellingType;
        [DataMember]
        public LevellingType LevellingType
        {
            get => levellingType;
            set => levellingType = value;
        }

        /// <summary>
        /// Stored as given; AddToMechanism on the rebuilt constraint refuses values outside 0 to π
        /// plus the radian tolerance.
        /// </summary>
        private double angle;
        [DataMember]
        public double Angle
        {
            get => angle;
            set => angle = value;
        }

        private bool isReversed;
        [DataMember]
        public bool IsReversed
        {
            get => isReversed;
            set
            {
                if (isReversed == value) return;
                isReversed = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// sourceIdentifier and isReversed keep their defaults of null and false.
        /// </summary>
        public LevellingConstraintMacroAction() : base()
        {
            this.sourceDirectionType = ProvidedDirectionType.Unknown;
            this.levellingType = LevellingType.Horizontal;
            this.angle = 0.0;
        }

        public LevellingConstraintMacroAction(LevellingConstraint inLevellingConstraint,
                                              IPositionableSceneObject inPositionableSceneObject) : base(inLevellingConstraint,
                                                                                                         inPositionableSceneObject)
        {
            // A missing source gives a null identifier; otherwise the reference is turned into an
            // identifier, so the action does not hold the live reference.
            this.sourceIdentifier = inLevellingConstraint.Source == null ? null : inLevellingConstraint.Source.CreateIdentifier();
            this.sourceDirectionType = inLevellingConstraint.SourceDirectionType;
            this.levellingType = inLevellingConstraint.LevellingType;
            this.angle = inLevellingConstraint.Angle;
            this.isReversed = inLevellingConstraint.IsReversed;
        }

        /// <summary>
        /// Reads the base fields, then the same fields in the order WriteRaw writes them.
        /// </summary>
        protected LevellingConstraintMacroAction(IReader inReader) : base(inReader)
        {
            this.sourceIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SourceIdentifier");
            this.sourceDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte("SourceDirectionType");
            this.levellingType = (LevellingType)inReader.ReadEnumAsInt("LevellingType");
            this.angle = inReader.ReadDouble("Angle");
            this.isReversed = inReader.ReadBool("IsReversed");
        }

        public LevellingConstraintMacroAction(LevellingConstraintMacroAction inLevellingConstraintMacroAction) : this(inLevellingConstraintMacroAction,
                                                                                                                     null)
        { }

        /// <summary>
        /// The identifier object is shared with the original even when copying infos are given;
        /// only the base class receives inInfos.
        /// </summary>
        public LevellingConstraintMacroAction(LevellingConstraintMacroAction inLevellingConstraintMacroAction,
                                              CopyingInfos inInfos) : base(inLevellingConstraintMacroAction,
                                                                           inInfos)
        {
            this.sourceIdentifier = inLevellingConstraintMacroAction.sourceIdentifier;
            this.sourceDirectionType = inLevellingConstraintMacroAction.sourceDirectionType;
            this.levellingType = inLevellingConstraintMacroAction.levellingType;
            this.angle = inLevellingConstraintMacroAction.angle;
            this.isReversed = inLevellingConstraintMacroAction.isReversed;
        }

        #endregion

        #region Class methods

        public override bool Equals(object obj)
        {
            return Equals(obj as LevellingConstraintMacroAction);
        }

        /// <summary>
        /// An identity hash, independent of the fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region IConstraintMacroAction implementation

        /// <summary>
        /// Rebuilds the constraint in the given document, where the source is resolved again and
        /// left empty if resolution fails.
        /// </summary>
        public override IConstraint CreateConstraint(IDocument inDocument)
        {
            return new LevellingConstraint(inDocument,
                                           this);
        }

        /// <summary>
        /// Compares the identifier by reference, the angle within the radian tolerance and the
        /// other fields exactly, then checks base equality.
        /// </summary>
        public bool Equals(LevellingConstraintMacroAction other)
        {
            if (other == null) return false;

            if (sourceIdentifier != other.sourceIdentifier) return false;
            if (sourceDirectionType != other.sourceDirectionType) return false;
            if (levellingType != other.levellingType) return false;
            if (!angle.EqualsWithTol(other.angle, GalriVo.Base.Maths.Tolerances.AngleRadian)) return false;
            if (isReversed != other.isReversed) return false;

            return base.Equals(other);
        }

        #endregion

        #region Knowable implementation

        /// <summary>
        /// Supplies the data-contract serializer with every type from the known-object factory, as
        /// named by the KnownType attribute.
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
        /// Factory delegates create either a blank action or one read from a reader.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate ()
            {
                return new LevellingConstraintMacroAction();
            };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new LevellingConstraintMacroAction(reader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[]
            {
                typeof(LevellingConstraintMacroAction)
            };
        }

        #endregion

        #region ICloneable implementation

        /// <summary>
        /// Clone passes no copying infos; both Clone and Copy end up sharing the identifier object.
        /// </summary>
        public override object Clone()
        {
            return new LevellingConstraintMacroAction(this);
        }

        #endregion

        #region ICopyable implementation

        public override object Copy(CopyingInfos inInfos)
        {
            return new LevellingConstraintMacroAction(this,
                                                      inInfos);
        }

        #endregion

        #region IWritable implementation

        /// <summary>
        /// The identifier is written as a writable object, followed by the direction kind as a byte
        /// and the levelling type as an int. ReadRaw and the reader constructor must match this
        /// order.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long totalSize = base.WriteRaw(inWriter);

            totalSize += inWriter.WriteWritable("SourceIdentifier", this.sourceIdentifier);
            totalSize += inWriter.WriteEnumAsByte<ProvidedDirectionType>("SourceDirectionType", (byte)this.sourceDirectionType);
            totalSize += inWriter.WriteEnumAsInt<LevellingType>("LevellingType", (int)this.levellingType);
            totalSize += inWriter.WriteDouble("Angle", this.angle);
            totalSize += inWriter.WriteBool("IsReversed", this.isReversed);

            return totalSize;
        }

        #endregion

        #region IReadable implementation

        /// <summary>
        /// Assigns fields directly after the base class has read its own, repeating the reader
        /// constructor's sequence on an existing instance.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.sourceIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SourceIdentifier");
            this.sourceDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte("SourceDirectionType");
            this.levellingType = (LevellingType)inReader.ReadEnumAsInt("LevellingType");
            this.angle = inReader.ReadDouble("Angle");
            this.isReversed = inReader.ReadBool("IsReversed");
        }

        #endregion
    }
}
