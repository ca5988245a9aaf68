/*
 * Wraps a single UnitVector value in a referenceable, persistable object. The value can be set
 * through the UnitVector property or SetUnitVector, which route through the base SetValue with an
 * undo/redo flag and raise a "UnitVector" change marked as affecting the referenceable.
 * SetUnitVectorRaw instead only assigns the field. Binary persistence writes and reads the base
 * data first and then the vector under the key "UnitVector", and the known-object delegates let
 * the serialisation layer create instances empty or from a reader.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Geometry
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class UnitVectorRef : Referenceable, IEquatable<UnitVectorRef>
    {
        /// <summary>
        /// GetTypeIdentifier returns this fixed value for every instance of the type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("128BF66C-ACB2-42EC-82E5-35B2F5592915");


        //
        // Vx::UnitVector
        //
        private UnitVector unitVector;

        /// <summary>
        /// The data-contract name is "Vx", while WriteRaw, ReadRaw and the reader constructor use
        /// the key "UnitVector".
        /// </summary>
        [UnitVectorParameterType(Name = "UnitVectorRef_UnitVector", ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "Vx")]
        public UnitVector UnitVector
        {
            get { return unitVector; }
            set
            {
                // Assigning the property always passes true, so it always requests undo/redo
                // handling.
                SetUnitVector(value, true);
            }
        }
        

        public void SetUnitVector(UnitVector inValue, bool inManageUndoRedo)
        {
            // The callback does both the field assignment and the change notification, so the
            // notification is raised only when SetValue applies the new value.
            SetValue(unitVector, inValue,
                v =>
                {
                    unitVector = v;
                    OnPropertyChanged("UnitVector", Base.Editables.PropertyModifications.WithImpactOnReferenceable);
                }, nameof(UnitVector), inManageUndoRedo);
        }
        /// <summary>
        /// Bypasses SetValue entirely: no undo/redo entry and no property-changed notification.
        /// </summary>
        public void SetUnitVectorRaw(UnitVector inValue)
        {
            unitVector = inValue;
        }

        //
        // Ctors
        //
        public UnitVectorRef()
        {
            // A parameterless instance starts as UnitVector.VZ rather than a default struct value.
            unitVector = UnitVector.VZ;
        }
        public UnitVectorRef(UnitVector inUnitVector)
        {
            unitVector = inUnitVector;
        }

        private UnitVectorRef(IReader inReader)
            : base(inReader)
        {
            // The reader constructor reads key "UnitVector", as ReadRaw/WriteRaw do. Each
            // path must stay consistent with its writer.
            unitVector = inReader.ReadReadableStruct<UnitVector>("UnitVector");
        }
        public UnitVectorRef(UnitVectorRef inUnitVectorRef)
            : this(inUnitVectorRef, null)
        { }
        public UnitVectorRef(UnitVectorRef inUnitVectorRef, CopyingInfos inInfos)
            : base(inUnitVectorRef, inInfos)
        {
            // unitVector is a struct, so the copy gets its own value; later edits to either object
            // don't affect the other.
            unitVector = inUnitVectorRef.unitVector;
        }

        //
        // System.Object
        //
        public override bool Equals(object obj) { return Equals(obj as UnitVectorRef); }
        /// <summary>
        /// The hash is based on object identity rather than on unitVector, so it stays the same
        /// when the vector changes.
        /// </summary>
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        //
        // IObject
        //
        public override bool IsSimilar(object inOther)
        {
            UnitVectorRef lOther = inOther as UnitVectorRef;
            if (lOther == null)
                return false;

            // The vector is compared first, so base.IsSimilar only runs when the vectors are
            // equal.
            if (!unitVector.Equals(lOther.unitVector))
                return false;

            return base.IsSimilar(lOther);
        }

        // IEquatable<UnitVectorRef>
        public bool Equals(UnitVectorRef other)
        {
            if (other == null)
                return false;

            if (!unitVector.Equals(other.unitVector))
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// returns true if difference pertains to Data
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns>returns true if Data has been modified</returns>
        public override bool Equalise(object inOther)
        {
            UnitVectorRef lOther = inOther as UnitVectorRef;
            if (lOther == null)
                return false;

            bool lDataModified = false;

            if (!unitVector.Equals(lOther.unitVector))
            {
                // The copy goes through the property setter, so it records undo/redo and raises
                // change notifications like a user edit.
                UnitVector = lOther.unitVector;
                lDataModified = true;
            }

            // The non-short-circuit | makes base.Equalise run even when the vector has already
            // been changed.
            return lDataModified | base.Equalise(inOther);
        }

        //
        // IPersistent
        //

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Supplies the data-contract serialiser with every type the current application's
            // KnownObjectFactory reports.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        public override Base.Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new UnitVectorRef();
        }
        public override Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => new UnitVectorRef(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(UnitVectorRef) };
        }
        
        public override object Clone()
        {
            return new UnitVectorRef(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new UnitVectorRef(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long lChunkSize = base.WriteRaw(inWriter);
            // The field is written after the base chunk and its size is added to the base size;
            // ReadRaw must read in the same order.
            lChunkSize += inWriter.WriteWritableStruct("UnitVector", ref unitVector);
            return lChunkSize;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            unitVector = inReader.ReadReadableStruct<UnitVector>("UnitVector");
        }
    }
}
