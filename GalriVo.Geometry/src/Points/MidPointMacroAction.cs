using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Points
{
    /// <summary>
    /// This macro step stores the two points as identifiers rather than live references, so it can
    /// be replayed against another document.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class MidPointMacroAction : SceneObjectMacroAction<IPointReferenceable>, IPointMacroAction, IEquatable<MidPointMacroAction>
    {
        #region Fields

        /// <summary>
        /// This tags serialized macro actions of this type. It must stay stable so recorded macros
        /// can be read back.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("55F0B1A7-CA95-44CE-8EFD-305BF08B62DE");

        private IReferenceableIdentifier firstPointIdentifier;
        private IReferenceableIdentifier secondPointIdentifier;
        private ProvidedPointType firstPointType;
        private ProvidedPointType secondPointType;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the firstPointIdentifier.
        /// </summary>
        public IReferenceableIdentifier FirstPointIdentifier
        {
            get { return firstPointIdentifier; }
            set
            {
                // Equality here is reference equality on the interface, so an equal but distinct
                // identifier instance is still assigned.
                if (firstPointIdentifier == value)
                    return;

                firstPointIdentifier = value;
            }
        }
        /// <summary>
        /// Gets or sets the secondPointIdentifier.
        /// </summary>
        public IReferenceableIdentifier SecondPointIdentifier
        {
            get { return secondPointIdentifier; }
            set
            {
                if (secondPointIdentifier == value)
                    return;

                secondPointIdentifier = value;
            }
        }
        /// <summary>
        /// Gets or sets the point type of the first point
        /// </summary>
        public ProvidedPointType FirstPointType
        {
            get { return firstPointType; }
            set
            {
                firstPointType = value;
            }
        }
        /// <summary>
        /// Gets or sets the point type of the second point
        /// </summary>
        public ProvidedPointType SecondPointType
        {
            get { return secondPointType; }
            set
            {
                secondPointType = value;
            }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MidPointMacroAction"/> class.
        /// </summary>
        public MidPointMacroAction()
        {
            firstPointIdentifier = null;
            secondPointIdentifier = null;
            firstPointType = ProvidedPointType.Unknown;
            secondPointType = ProvidedPointType.Unknown;
        }
        /// <summary>
        /// Initilailizes a new macro action
        /// </summary>
        /// <param name="inSceneObject">The middle point</param>
        public MidPointMacroAction(MidPoint inSceneObject)
            : base(inSceneObject)
        {
            // A missing reference is stored as a null identifier. Replaying then yields a MidPoint
            // with that reference unset.
            firstPointIdentifier = inSceneObject.FirstPoint == null ? null : inSceneObject.FirstPoint.CreateIdentifier();
            secondPointIdentifier = inSceneObject.SecondPoint == null ? null : inSceneObject.SecondPoint.CreateIdentifier();
            firstPointType = inSceneObject.FirstPointType;
            secondPointType = inSceneObject.SecondPointType;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MidPointMacroAction" /> class.
        /// </summary>
        public MidPointMacroAction(IReader inReader) : base(inReader)
        {
            // The read order must match WriteRaw: first identifier, first type, second identifier,
            // second type.
            firstPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(FirstPointIdentifier));
            firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(FirstPointType));
            secondPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(SecondPointIdentifier));
            secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(SecondPointType));
        }
        /// <summary>
        /// Initilializes a new instance of the <see cref="MidPointMacroAction"/> by copying another one
        /// </summary>
        /// <param name="inMidPointMacroAction">The middle point</param>
        public MidPointMacroAction(MidPointMacroAction inMidPointMacroAction)
            : this(inMidPointMacroAction, null)
        {
        }
        /// <summary>
        /// Initilializes a new instance of the <see cref="MidPointMacroAction"/> by copying another one
        /// </summary>
        /// <param name="inMidPointMacroAction">The middle point</param>
        /// <param name="inInfos">The copying informations</param>
        public MidPointMacroAction(MidPointMacroAction inMidPointMacroAction, CopyingInfos inInfos)
            : base(inMidPointMacroAction, inInfos)
        {
            // Identifiers are shared with the source rather than copied, even when copying infos
            // are supplied.
            firstPointIdentifier = inMidPointMacroAction.firstPointIdentifier;
            secondPointIdentifier = inMidPointMacroAction.secondPointIdentifier;
            firstPointType = inMidPointMacroAction.firstPointType;
            secondPointType = inMidPointMacroAction.secondPointType;
        }

        #endregion
        #region IPointMacroAction

        /// <summary>
        /// Gets the scene object contained in this macro action.
        /// </summary>
        public ConstructionPoint GetSceneObject(IDocument inDocument)
        {
            // Each call builds a new MidPoint that resolves the identifiers against the given
            // document.
            return new MidPoint(inDocument, this);
        }

        #endregion
        #region object

        /// <summary>
        /// Gets a value indicating whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        ///   <c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as MidPointMacroAction);
        }
        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is identity-based while Equals compares contents. Two equal actions can
            // therefore hash differently, so hashed collections treat them as distinct.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion
        #region IEquatable<MidPointMacroAction>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(MidPointMacroAction other)
        {
            if (other == null)
                return false;

            // Two actions are equal only when both identifiers, both point types and the base
            // state match.
            if (!Object.Equals(firstPointIdentifier, other.firstPointIdentifier))
                return false;

            if (!Object.Equals(secondPointIdentifier, other.secondPointIdentifier))
                return false;

            if (firstPointType != other.firstPointType)
                return false;

            if (secondPointType != other.secondPointType)
                return false;

            return base.Equals(other);
        }

        #endregion
        #region Serializer

        /// <summary>
        /// Gets the know subtypes
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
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
            return () => new MidPointMacroAction();
        }
        /// <summary>
        /// Gets a delegate used to instanciate an known object.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new MidPointMacroAction(reader);
        }
        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>An array of known types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(MidPointMacroAction) };
        }

        #endregion
        #region ICloneable

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public override object Clone()
        {
            return new MidPointMacroAction(this);
        }

        #endregion
        #region ICopyable

        /// <summary>
        /// Deep copies this instance.
        /// </summary>
        /// <param name="inInfos">The copying informations</param>
        public override object Copy(CopyingInfos inInfos)
        {
            return new MidPointMacroAction(this, inInfos);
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
            // The identifiers are written as nested writables rather than references, so the
            // action stays self-contained outside any document.
            size += inWriter.WriteWritable<IReferenceableIdentifier>(nameof(FirstPointIdentifier), firstPointIdentifier);
            // The point type is stored as one byte. Its position between the identifiers must
            // match ReadRaw and the reader constructor.
            size += inWriter.WriteEnumAsByte<ProvidedPointType>(nameof(FirstPointType), (byte)firstPointType);
            size += inWriter.WriteWritable<IReferenceableIdentifier>(nameof(SecondPointIdentifier), secondPointIdentifier);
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
            // This must mirror the WriteRaw order field by field, because the reader consumes
            // fields in sequence.
            firstPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(FirstPointIdentifier));
            firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(FirstPointType));
            secondPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(SecondPointIdentifier));
            secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(SecondPointType));
        }

        #endregion
    }
}
