/*
 * Describes a bottle record: a name, a BottleType, an NFC tag type, id and info text, a flash code
 * and a bar code, all editable and serialized through data contracts. Setters pass through the
 * base SetValue with a delegate that stores the field and raises PropertyChanged. Equals checks
 * all seven fields in order, strings under current-culture rules, before deferring to the base,
 * and GetHashCode is built from the same fields. Equalise copies only the differing fields through
 * the setters so that notifications fire, and Clone duplicates the record through the copy
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{

    /// <summary>
    /// BottleData Data class for BottleData.
    /// </summary>
    [DataContract()]
    [KnownType("GetKnownType")]
    public sealed class BottleData : ObjectInEditable, IEquatable<BottleData>
    {
        private string name;
        /// <summary>
        /// Both constructors start this at BottleType.Bouteille, matching the DefaultValue
        /// attribute on Type.
        /// </summary>
        private BottleType type;
        private int nfcTagType;
        private int nfcTagId;
        private string nfcTagInfos;
        private int flashCode;
        /// <summary>
        /// Held as a long, so bar codes beyond int range fit.
        /// </summary>
        private long barCode;

        /// <summary>
        /// EmitDefaultValue false drops a null name from serialized output; the same rule omits the
        /// zero-valued numbers below.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                SetValue(name, value, delegate (string v)
                {
                    name = v;
                    OnPropertyChanged("Name");

                }, "Name");
            }
        }

        /// <summary>
        /// DefaultValue here is a component-model hint; the serializer's omission rule looks
        /// instead at the enum's zero value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(BottleType.Bouteille)]
        public BottleType Type
        {
            get
            {
                return type;
            }
            set
            {
                SetValue(type, value, delegate (BottleType v)
                {
                    type = v;
                    // The string must match the property name exactly so that listeners watching
                    // Type see the change.
                    OnPropertyChanged("Type");

                }, "Type");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public int NfcTagType
        {
            get
            {
                return nfcTagType;
            }
            set
            {
                SetValue(nfcTagType, value, delegate (int v)
                {
                    nfcTagType = v;
                    OnPropertyChanged("NfcTagType");

                }, "NfcTagType");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public int NfcTagId
        {
            get
            {
                return nfcTagId;
            }
            set
            {
                SetValue(nfcTagId, value, delegate (int v)
                {
                    nfcTagId = v;
                    OnPropertyChanged("NfcTagId");

                }, "NfcTagId");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string NfcTagInfos
        {
            get
            {
                return nfcTagInfos;
            }
            set
            {
                SetValue(nfcTagInfos, value, delegate (string v)
                {
                    nfcTagInfos = v;
                    OnPropertyChanged("NfcTagInfos");

                }, "NfcTagInfos");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public int FlashCode
        {
            get
            {
                return flashCode;
            }
            set
            {
                SetValue(flashCode, value, delegate (int v)
                {
                    flashCode = v;
                    OnPropertyChanged("FlashCode");

                }, "FlashCode");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public long BarCode
        {
            get
            {
                return barCode;
            }
            set
            {
                SetValue(barCode, value, delegate (long v)
                {
                    barCode = v;
                    OnPropertyChanged("BarCode");

                }, "BarCode");
            }
        }


        /// <summary>
        /// Default constructor.
        /// </summary>
        public BottleData() : base()
        {
            // New bottles start with null strings, the Bouteille type and zero numbers; the
            // IEditable constructor below sets the same values.
            name = null;
            type = BottleType.Bouteille;
            nfcTagType = 0;
            nfcTagId = 0;
            nfcTagInfos = null;
            flashCode = 0;
            barCode = 0L;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public BottleData(IEditable inEditable)
            : base(inEditable)
        {
            name = null;
            type = BottleType.Bouteille;
            nfcTagType = 0;
            nfcTagId = 0;
            nfcTagInfos = null;
            flashCode = 0;
            barCode = 0L;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inBottleData"></param>
        public BottleData(BottleData inBottleData)
            : base(inBottleData)
        {
            // Every field is a value type or an immutable string, so this copy shares no mutable
            // state with the source.
            name = inBottleData.name;
            type = inBottleData.type;
            nfcTagType = inBottleData.nfcTagType;
            nfcTagId = inBottleData.nfcTagId;
            nfcTagInfos = inBottleData.nfcTagInfos;
            flashCode = inBottleData.flashCode;
            barCode = inBottleData.barCode;
        }

        /// <summary>
        /// ToString method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Shows the enum member name, e.g. Bouteille for a new instance; the name and the
            // codes are not shown.
            return type.ToString();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BottleData);
        }

        public override int GetHashCode()
        {
            // Hash over the fields compared in Equals, with strings hashed by the same culture
            // comparison, so equal records hash alike.
            unchecked
            {
                // Starts at 17, then for each field multiplies by 31 and adds that field's hash;
                // unchecked lets the products wrap on overflow instead of throwing. With name
                // null, the first step gives 17 * 31 + 0 = 527.
                int lHash = 17;
                lHash = lHash * 31 + (name == null ? 0 : StringComparer.CurrentCulture.GetHashCode(name));
                lHash = lHash * 31 + type.GetHashCode();
                // Int fields are added as they are, so an nfcTagType of 2 contributes 2 after the
                // multiply.
                lHash = lHash * 31 + nfcTagType;
                lHash = lHash * 31 + nfcTagId;
                lHash = lHash * 31 + (nfcTagInfos == null ? 0 : StringComparer.CurrentCulture.GetHashCode(nfcTagInfos));
                lHash = lHash * 31 + flashCode;
                // The long is folded to an int by its own GetHashCode. Base state is left out of
                // the hash, and the result changes whenever one of these properties is set.
                lHash = lHash * 31 + barCode.GetHashCode();
                return lHash;
            }
        }

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Supplies the serializer's known types from the application's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(BottleData other)
        {
            if (other == null)
            {
                return (false);
            }
            // Checks run in declaration order and return false at the first difference; strings
            // compare under the current culture, with two nulls counted as equal.
            if (!String.Equals(name, other.name, StringComparison.CurrentCulture))
            {
                return (false);
            }
            if (type != other.type)
            {
                return (false);
            }
            if (nfcTagType != other.nfcTagType)
            {
                return (false);
            }
            if (nfcTagId != other.nfcTagId)
            {
                return (false);
            }
            if (!String.Equals(nfcTagInfos, other.nfcTagInfos, StringComparison.CurrentCulture))
            {
                return (false);
            }
            if (flashCode != other.flashCode)
            {
                return (false);
            }
            if (barCode != other.barCode)
            {
                return (false);
            }
            // Reached only when all seven fields match.
            return (base.Equals(other));
        }

        public override bool Equalise(Object inOther)
        {
            // Null or a different type returns false without touching this instance.
            BottleData lOther = inOther as BottleData;
            if (lOther == null)
            {
                return (false);
            }
            Boolean lIsEqualise = false;
            if (!String.Equals(name, lOther.name, StringComparison.CurrentCulture))
            {
                // Assigns through the property so each copied value goes through SetValue and
                // raises its change notification.
                Name = lOther.name;
                lIsEqualise = true;
            }
            if (type != lOther.type)
            {
                Type = lOther.type;
                lIsEqualise = true;
            }
            if (nfcTagType != lOther.nfcTagType)
            {
                NfcTagType = lOther.nfcTagType;
                lIsEqualise = true;
            }
            if (nfcTagId != lOther.nfcTagId)
            {
                NfcTagId = lOther.nfcTagId;
                lIsEqualise = true;
            }
            if (!String.Equals(nfcTagInfos, lOther.nfcTagInfos, StringComparison.CurrentCulture))
            {
                NfcTagInfos = lOther.nfcTagInfos;
                lIsEqualise = true;
            }
            if (flashCode != lOther.flashCode)
            {
                FlashCode = lOther.flashCode;
                lIsEqualise = true;
            }
            if (barCode != lOther.barCode)
            {
                BarCode = lOther.barCode;
                lIsEqualise = true;
            }
            // True if any of the seven fields was copied.
            return (lIsEqualise);
        }

        public override Guid GetTypeIdentifier()
        {
            return (TypeIdentifier);
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate ()
            {
                // Factory for the known-object mechanism; it yields a default bottle with no
                // owning editable.
                return new BottleData();
            };
        }

        public override Type[] GetKnownTypes()
        {
            // BottleType is listed so the enum type is known alongside the class.
            return (new Type[] {
                typeof(BottleData),
                typeof(BottleType)});
        }

        /// <summary>
        /// Overrides. 
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Returns an independent copy made by the copy constructor.
            return (new BottleData(this));
        }

        /// <summary>
        /// Shared by every BottleData and returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("C9011982-9AB4-4F1B-A49C-A6854BD4F8E8");
    }
}
