/*
 * Describes a cellar record: a name, a 3D shape name, a colour split into alpha, red, green and
 * blue bytes, and a bar code, all editable and serialized through data contracts. Each setter
 * hands the old and new values to the base SetValue with a delegate that stores the field and
 * raises PropertyChanged. Equals and GetHashCode draw on the same seven fields, with strings under
 * current-culture rules, and Equals then defers to the base. Equalise copies only the differing
 * fields through the setters and reports whether any changed. Clone duplicates the record through
 * the copy constructor.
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
    /// CellarData Data class for CellarData.
    /// </summary>
    [DataContract()]
    [KnownType("GetKnownType")]
    public sealed class CellarData : ObjectInEditable, IEquatable<CellarData>
    {
        private string name;
        private string shape3DName;
        /// <summary>
        /// The colour is kept as four separate bytes, each 0 to 255, rather than as one packed
        /// value.
        /// </summary>
        private byte argbColorA;
        private byte argbColorR;
        private byte argbColorG;
        private byte argbColorB;
        private long barCode;

        /// <summary>
        /// EmitDefaultValue false drops null strings and zero numbers from serialized output.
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
                    // The string must match the property name exactly, or listeners watching Name
                    // miss the change.
                    OnPropertyChanged("Name");

                }, "Name");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Shape3DName
        {
            get
            {
                return shape3DName;
            }
            set
            {
                SetValue(shape3DName, value, delegate (string v)
                {
                    shape3DName = v;
                    OnPropertyChanged("Shape3DName");

                }, "Shape3DName");
            }
        }

        /// <summary>
        /// A zero alpha byte equals the type default, so it is not written when serializing.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public byte ArgbColorA
        {
            get
            {
                return argbColorA;
            }
            set
            {
                SetValue(argbColorA, value, delegate (byte v)
                {
                    argbColorA = v;
                    OnPropertyChanged("ArgbColorA");

                }, "ArgbColorA");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public byte ArgbColorR
        {
            get
            {
                return argbColorR;
            }
            set
            {
                SetValue(argbColorR, value, delegate (byte v)
                {
                    argbColorR = v;
                    OnPropertyChanged("ArgbColorR");

                }, "ArgbColorR");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public byte ArgbColorG
        {
            get
            {
                return argbColorG;
            }
            set
            {
                SetValue(argbColorG, value, delegate (byte v)
                {
                    argbColorG = v;
                    OnPropertyChanged("ArgbColorG");

                }, "ArgbColorG");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public byte ArgbColorB
        {
            get
            {
                return argbColorB;
            }
            set
            {
                SetValue(argbColorB, value, delegate (byte v)
                {
                    argbColorB = v;
                    OnPropertyChanged("ArgbColorB");

                }, "ArgbColorB");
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
        public CellarData() : base()
        {
            // New cellars start with null names, all four colour bytes at zero and a bar code of
            // zero; the IEditable constructor sets the same values.
            name = null;
            shape3DName = null;
            argbColorA = 0;
            argbColorR = 0;
            argbColorG = 0;
            argbColorB = 0;
            barCode = 0L;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CellarData(IEditable inEditable)
            : base(inEditable)
        {
            name = null;
            shape3DName = null;
            argbColorA = 0;
            argbColorR = 0;
            argbColorG = 0;
            argbColorB = 0;
            barCode = 0L;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inCellarData"></param>
        public CellarData(CellarData inCellarData)
            : base(inCellarData)
        {
            // These are plain field copies; the strings are immutable, so the copy shares no
            // mutable state with the source.
            name = inCellarData.name;
            shape3DName = inCellarData.shape3DName;
            argbColorA = inCellarData.argbColorA;
            argbColorR = inCellarData.argbColorR;
            argbColorG = inCellarData.argbColorG;
            argbColorB = inCellarData.argbColorB;
            barCode = inCellarData.barCode;
        }

        /// <summary>
        /// ToString method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the name only, which may be null.
            return name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CellarData);
        }

        public override int GetHashCode()
        {
            // Built from the fields that Equals compares, so equal cellars hash alike.
            unchecked
            {
                // Uses the same 17/31 scheme, unchecked so that multiplication wraps on overflow.
                // Each colour byte is added directly, so an ArgbColorA of 255 adds 255 after the
                // multiply.
                int lHash = 17;
                lHash = lHash * 31 + (name == null ? 0 : StringComparer.CurrentCulture.GetHashCode(name));
                lHash = lHash * 31 + (shape3DName == null ? 0 : StringComparer.CurrentCulture.GetHashCode(shape3DName));
                lHash = lHash * 31 + argbColorA;
                lHash = lHash * 31 + argbColorR;
                lHash = lHash * 31 + argbColorG;
                lHash = lHash * 31 + argbColorB;
                // The long bar code is reduced to an int by its own GetHashCode; the hash changes
                // whenever any of these properties is set.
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

        public bool Equals(CellarData other)
        {
            if (other == null)
            {
                return (false);
            }
            // Stops at the first differing field; strings compare under the current culture, with
            // two nulls counted as equal.
            if (!String.Equals(name, other.name, StringComparison.CurrentCulture))
            {
                return (false);
            }
            if (!String.Equals(shape3DName, other.shape3DName, StringComparison.CurrentCulture))
            {
                return (false);
            }
            // Each colour channel is compared separately, so two colours are equal only when all
            // four bytes match.
            if (argbColorA != other.argbColorA)
            {
                return (false);
            }
            if (argbColorR != other.argbColorR)
            {
                return (false);
            }
            if (argbColorG != other.argbColorG)
            {
                return (false);
            }
            if (argbColorB != other.argbColorB)
            {
                return (false);
            }
            if (barCode != other.barCode)
            {
                return (false);
            }
            // The base comparison runs only after all seven fields match.
            return (base.Equals(other));
        }

        public override bool Equalise(Object inOther)
        {
            // A null or non-CellarData argument returns false and leaves this instance unchanged.
            CellarData lOther = inOther as CellarData;
            if (lOther == null)
            {
                return (false);
            }
            Boolean lIsEqualise = false;
            if (!String.Equals(name, lOther.name, StringComparison.CurrentCulture))
            {
                // Setting through the property keeps SetValue and PropertyChanged in the path for
                // each copied value.
                Name = lOther.name;
                lIsEqualise = true;
            }
            if (!String.Equals(shape3DName, lOther.shape3DName, StringComparison.CurrentCulture))
            {
                Shape3DName = lOther.shape3DName;
                lIsEqualise = true;
            }
            if (argbColorA != lOther.argbColorA)
            {
                ArgbColorA = lOther.argbColorA;
                lIsEqualise = true;
            }
            if (argbColorR != lOther.argbColorR)
            {
                ArgbColorR = lOther.argbColorR;
                lIsEqualise = true;
            }
            if (argbColorG != lOther.argbColorG)
            {
                ArgbColorG = lOther.argbColorG;
                lIsEqualise = true;
            }
            if (argbColorB != lOther.argbColorB)
            {
                ArgbColorB = lOther.argbColorB;
                lIsEqualise = true;
            }
            if (barCode != lOther.barCode)
            {
                BarCode = lOther.barCode;
                lIsEqualise = true;
            }
            // True when at least one of the seven fields was copied.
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
                // Known-object factory; it produces a default cellar with no owning editable.
                return new CellarData();
            };
        }

        public override Type[] GetKnownTypes()
        {
            // Only the class itself is listed; its members are all built-in types.
            return (new Type[] {
                typeof(CellarData)});
        }

        /// <summary>
        /// Overrides. 
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Returns a copy built by the copy constructor.
            return (new CellarData(this));
        }

        /// <summary>
        /// One identifier for every CellarData, returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("AB99B873-271B-49D1-8268-0812FAC9E38A");
    }
}
