/*
 * Names one point of a points cloud by the owner shape's Guid and the point's index, in a form
 * that can be stored and later resolved against a document. Write and both reading paths handle
 * the owner Guid first and the index second, so stored data keeps that order. To resolve it, the
 * owner is looked up as a points-cloud shape. TryGetByIdentifier hands back the whole shape,
 * TryCreateReference wraps the shape and the index in a new PointInCloudReference, and the generic
 * overload narrows that result to the requested reference type. Equality and hashing rest on the
 * same two fields.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Clouds
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class PointInCloudIdentifier : IReferenceableIdentifier, System.IEquatable<PointInCloudIdentifier>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier as this type's identity among known objects, so it has to
        /// stay the same for data keyed on it.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("F17E7F6A-32E4-4B56-A6C1-859D3567CB17");

        private Guid ownerIdentifier;
        private int id;

        [DataMember]
        public Guid OwnerIdentifier
        {
            get { return ownerIdentifier; }
            set
            {
                if (this.ownerIdentifier == value)
                    return;

                this.ownerIdentifier = value;
            }
        }

        [DataMember]
        public int Id
        {
            get { return id; }
            set
            {
                if (this.id == value)
                    return;

                this.id = value;
            }
        }

        /// <summary>
        /// Guid.Empty and -1 stand for no owner and no point; -1 is also the index that
        /// PointInCloudReference.HasPoint treats as having no point.
        /// </summary>
        public PointInCloudIdentifier()
        {
            this.ownerIdentifier = Guid.Empty;
            this.id = -1;
        }

        /// <summary>
        /// inShape must not be null, because its Identifier is read straight away; only the shape's
        /// Guid is kept, not the shape object.
        /// </summary>
        public PointInCloudIdentifier(IPointsCloudShape inShape, int inPointId)
        {
            this.ownerIdentifier = inShape.Identifier;
            this.id = inPointId;
        }

        /// <summary>
        /// Reached through GetInstanciateWithReaderKnownObjectDelegate; it reads the same names in
        /// the same order that Write uses.
        /// </summary>
        private PointInCloudIdentifier(IReader inReader)
        {
            this.ownerIdentifier = inReader.ReadGuid(nameof(OwnerIdentifier));
            this.id = inReader.ReadInt(nameof(Id));
        }

        /// <summary>
        /// Used by Clone; both fields are value types, so the copy shares nothing with its source.
        /// </summary>
        public PointInCloudIdentifier(PointInCloudIdentifier inPointInCloudIdentifier)
        {
            this.ownerIdentifier = inPointInCloudIdentifier.ownerIdentifier;
            this.id = inPointInCloudIdentifier.id;
        }

        #region Methods - Others

        public override string ToString()
        {
            return $"{nameof(PointInCloudIdentifier)}=[{ownerIdentifier}][{id}]";
        }

        public override bool Equals(object obj)
        {
            // The as cast gives null for any other type, and the typed Equals returns false for
            // null.
            return this.Equals(obj as PointInCloudIdentifier);
        }

        /// <summary>
        /// The hash is built from the same fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(this.ownerIdentifier, this.id);
        }
        #endregion Methods - Others
        #region IReferenceableIdentifier Members

        public bool TryGetByIdentifier(Base.Documents.IDocument inDocument, out IReferenceable outReferenceable)
        {
            // The owner is looked up as a points-cloud shape, as TryCreateReference does; the
            // whole shape is given, as it is the target of the point's reference.
            if (inDocument.TryGetByIdentifier(OwnerIdentifier, out IPointsCloudShape tPointsCloudShape))
            {
                outReferenceable = tPointsCloudShape;
                return true;
            }

            // If the document has no points-cloud shape under OwnerIdentifier, the out value is
            // null and the call returns false.
            outReferenceable = null;
            return false;
        }

        public bool TryCreateReference(Base.Documents.IDocument inDocument, out IReference outReference)
        {
            outReference = null;

            // The owner is resolved again on each call, so a reference is made only while the
            // document holds a points-cloud shape with that Guid; the index is passed on without
            // being checked against the cloud.
            if (!inDocument.TryGetByIdentifier(ownerIdentifier, out IPointsCloudShape tPointsCloudShape))
                return false;

            outReference = new PointInCloudReference(tPointsCloudShape, id);
            return true;
        }

        public bool TryCreateReference<TReference>(Base.Documents.IDocument inDocument, out TReference outReference) where TReference : class, Base.Editables.IReference
        {
            outReference = default;

            IReference tReference;
            if (!this.TryCreateReference(inDocument, out tReference))
                return false;

            // If the reference can't be cast to TReference, the out value stays null and false is
            // returned, even though the owner was found.
            outReference = tReference as TReference;
            return outReference != null;
        }
        #endregion IReferenceableIdentifier Members

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Named by the KnownType attribute, so data-contract serialization accepts every type
            // registered with the application's known object factory.
            return Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IKnownObject Members

        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new PointInCloudIdentifier(); };
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => { return new PointInCloudIdentifier(reader); };
        }

        public Type[] GetKnownTypes()
        {
            return new[] { typeof(PointInCloudIdentifier) };
        }

        #endregion IKnownObject Members
        #region IEquatable<PointInCloudIdentifier> Members

        /// <summary>
        /// Value equality: for example owner G with index 5 equals another owner G with index 5,
        /// but not owner G with index 6.
        /// </summary>
        public bool Equals(PointInCloudIdentifier other)
        {
            if (other == null)
                return false;

            if (this.ownerIdentifier != other.ownerIdentifier)
                return false;

            if (this.id != other.id)
                return false;

            return true;
        }
        #endregion IEquatable<PointInCloudIdentifier> Members
        #region ICloneable Members

        public object Clone()
        {
            return new PointInCloudIdentifier(this);
        }
        #endregion ICloneable Members
        #region IWritable Members

        public long Write(IWriter inWriter)
        {
            long rWroteBytes = 0;

            // The byte counts returned by the writer for each field are summed and returned.
            rWroteBytes += inWriter.WriteGuid(nameof(OwnerIdentifier), ref ownerIdentifier);
            rWroteBytes += inWriter.WriteInt(nameof(Id), id);

            return rWroteBytes;
        }

        /// <summary>
        /// Refills an existing instance in the same order as the reader constructor, overwriting
        /// both fields.
        /// </summary>
        public void Read(IReader inReader)
        {
            this.ownerIdentifier = inReader.ReadGuid(nameof(OwnerIdentifier));
            this.id = inReader.ReadInt(nameof(Id));
        }

        /// <summary>
        /// Nothing is done after reading, because this type holds only a Guid and an int and no
        /// object references to resolve.
        /// </summary>
        public void AfterRead(IReader inReader)
        {
        }
        #endregion IWritable Members
    }
}
