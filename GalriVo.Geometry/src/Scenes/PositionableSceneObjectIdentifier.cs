/*
 * Stores a positionable scene object's Guid together with a reversed flag, so that a reference to
 * it can be saved and rebuilt later from a document. TryGetByIdentifier resolves the Guid to the
 * object. TryCreateReference resolves it the same way and wraps the object in a
 * PositionableSceneObjectReference that carries the flag, and its generic overload narrows the
 * result to a requested reference type. The stream format is Identifier followed by IsReversed,
 * and both the reader constructor and Read skip the flag for older file versions. Equality and the
 * hash code both use the two members.
 */
namespace GalriVo.Geometry.Scenes
{
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Documents;
    using GalriVo.Base.Editables;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Types;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a <see cref="PositionableSceneObjectIdentifier"/> in the system.
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public sealed class PositionableSceneObjectIdentifier : IReferenceableIdentifier, IWritable, IKnownObject, IReadable, IEquatable<PositionableSceneObjectIdentifier>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier as this type's fixed identity among known objects.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("C91BF572-BE8E-42B3-9974-F3C5D921DDB0");

        /// <summary>
        /// Guid of the target object; Guid.Empty after the parameterless constructor.
        /// </summary>
        private Guid identifier;
        /// <summary>
        /// Kept apart from the identifier, so the same object can be named twice, once reversed and
        /// once not, and the two do not compare equal.
        /// </summary>
        private bool isReversed;

        [DataMember]
        public Guid Identifier
        {
            get { return identifier; }
            set
            {
                if (identifier == value)
                {
                    return;
                }

                identifier = value;
            }
        }

        /// <summary>
        /// EmitDefaultValue false leaves the member out of data-contract output when it is false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsReversed
        {
            get { return isReversed; }
            set
            {
                if (isReversed == value)
                {
                    return;
                }

                isReversed = value;
            }
        }

        /// <summary>
        /// Used by the factory delegate; it names no object until a read or the setters fill it in.
        /// </summary>
        public PositionableSceneObjectIdentifier()
        {
            identifier = Guid.Empty;
            isReversed = false;
        }

        /// <summary>
        /// Captures the object's Identifier at this moment; inPositionableSceneObject must not be
        /// null.
        /// </summary>
        public PositionableSceneObjectIdentifier(IPositionableSceneObject inPositionableSceneObject, bool inIsReversed)
        {
            identifier = inPositionableSceneObject.Identifier;
            isReversed = inIsReversed;
        }

        /// <summary>
        /// Files older than 1.0.38 have no IsReversed entry, so it defaults to false and is not
        /// read, which keeps the stream aligned.
        /// </summary>
        private PositionableSceneObjectIdentifier(IReader inReader)
        {
            // Identifier comes first in the stream, matching Write.
            identifier = inReader.ReadGuid("Identifier");

            if (inReader.FileVersion.IsBefore(1, 0, 38))
            {
                isReversed = false;
            }
            else
            {
                isReversed = inReader.ReadBool("IsReversed");
            }
        }

        /// <summary>
        /// Used by Clone; both members are value types, so the clone shares no state with the
        /// source.
        /// </summary>
        public PositionableSceneObjectIdentifier(PositionableSceneObjectIdentifier inPositionableSceneObjectIdentifier)
        {
            identifier = inPositionableSceneObjectIdentifier.identifier;
            isReversed = inPositionableSceneObjectIdentifier.isReversed;
        }

        #region Methods.Object

        public override string ToString()
        {
            // Leaves out IsReversed, so a reversed and a plain identifier print the same text.
            return string.Format("{0}=[{1}]", GetType().Name, identifier);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PositionableSceneObjectIdentifier);
        }

        /// <summary>
        /// Combines the identifier and flag, the same members that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiply wrap instead of throwing on overflow.
                // bool.GetHashCode gives 1 for true and 0 for false, so with an identifier hash h
                // the result is h*397 for false and (h*397)^1 for true, differing only in the
                // lowest bit.
                return (identifier.GetHashCode() * 397) ^ isReversed.GetHashCode();
            }
        }

        #endregion Methods.Object

        #region Methods.IIdentifier

        /// <summary>
        /// Returns false with a null output when the document has no positionable scene object with
        /// this identifier.
        /// </summary>
        public bool TryGetByIdentifier(IDocument inDocument, out IReferenceable outReferenceable)
        {
            IPositionableSceneObject positionableSceneObject;
            // The document lookup is typed as IPositionableSceneObject, and only a successful
            // match fills outReferenceable.
            if (inDocument.TryGetByIdentifier(Identifier, out positionableSceneObject))
            {
                outReferenceable = positionableSceneObject;
                return true;
            }

            outReferenceable = null;
            return false;
        }

        #endregion Methods.IIdentifier

        #region Methods.IReferenceableIdentifier

        /// <summary>
        /// The reversed flag goes into the created reference; only the identifier is used for the
        /// lookup.
        /// </summary>
        public bool TryCreateReference(IDocument inDocument, out IReference outReference)
        {
            // Assigned up front so every false return leaves the output null.
            outReference = null;

            IPositionableSceneObject positionableSceneObject;
            if (!inDocument.TryGetByIdentifier(Identifier, out positionableSceneObject))
            {
                return false;
            }

            // Each call builds a new reference, so two calls give two separate instances for the
            // same object.
            outReference = new PositionableSceneObjectReference(positionableSceneObject, isReversed);
            return true;
        }

        /// <summary>
        /// Also returns false when a reference exists but is not a TReference, and the output is
        /// then null.
        /// </summary>
        public bool TryCreateReference<TReference>(IDocument inDocument, out TReference outReference) where TReference : class, IReference
        {
            outReference = null;

            IReference reference;
            // Reuses the non-generic overload, so lookup failure and type mismatch both end in
            // false.
            if (!TryCreateReference(inDocument, out reference))
            {
                return false;
            }

            // The as-cast yields null when the built reference is not a TReference, and that null
            // decides the return value.
            outReference = reference as TReference;
            return outReference != null;
        }

        #endregion Methods.IReferenceableIdentifier

        #region Methods.IKnownObject

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PositionableSceneObjectIdentifier();
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new PositionableSceneObjectIdentifier(reader);
        }

        public Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PositionableSceneObjectIdentifier) };
        }

        #endregion Methods.IKnownObject

        #region Methods.IEquatable<PositionableSceneObjectIdentifier>

        /// <summary>
        /// Compares the Guid first and then the reversed flag; both must match.
        /// </summary>
        public bool Equals(PositionableSceneObjectIdentifier other)
        {
            if (other == null)
            {
                return false;
            }

            if (identifier != other.identifier)
            {
                return false;
            }
            if (isReversed != other.isReversed)
            {
                return false;
            }

            return true;
        }

        #endregion Methods.IEquatable<PositionableSceneObjectIdentifier>

        #region Methods.IClonable

        public object Clone()
        {
            return new PositionableSceneObjectIdentifier(this);
        }

        #endregion Methods.IClonable

        #region Methods.RW

        /// <summary>
        /// Always writes IsReversed, so new files carry it and are read by the version-gated branch
        /// in Read.
        /// </summary>
        public long Write(IWriter inWriter)
        {
            // Writes Identifier and then IsReversed, and adds the byte counts returned by each
            // write.
            long writingSize = inWriter.WriteGuid("Identifier", ref identifier);
            writingSize += inWriter.WriteBool("IsReversed", isReversed);
            return writingSize;
        }

        /// <summary>
        /// Refills an existing instance with the same steps and version check as the reader
        /// constructor.
        /// </summary>
        public void Read(IReader inReader)
        {
            identifier = inReader.ReadGuid("Identifier");

            // For older files the flag is not read at all, so the next field in the stream is not
            // consumed by mistake.
            if (inReader.FileVersion.IsBefore(1, 0, 38))
            {
                isReversed = false;
            }
            else
            {
                isReversed = inReader.ReadBool("IsReversed");
            }
        }

        /// <summary>
        /// Nothing remains after reading, since both members are plain values and no link to other
        /// objects is resolved here.
        /// </summary>
        public void AfterRead(IReader inReader)
        { }

        #endregion Methods.RW
    }
}
