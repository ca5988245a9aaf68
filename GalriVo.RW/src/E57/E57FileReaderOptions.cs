/*
 * Holds the user-editable settings for reading E57 files: the length unit, whether density is
 * limited, and the maximum density. They are serialized both through data contracts and through
 * the binary IWriter/IReader pair. Each setter passes the old and new values to SetValue or
 * SetVolume, along with a callback that stores the field and raises a change notification. Binary
 * data older than file version 1.0.12 carries only the unit, so the density settings fall back to
 * their defaults. WriteRaw must keep the same field order that ReadRaw and the reader constructor
 * use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.RW.Properties;

namespace GalriVo.RW.E57
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class E57FileReaderOptions : Options, IEquatable<E57FileReaderOptions>
    {
        Length length;

        [EnumByteParameterType(Name = "E57FileReaderOptions_Length", ResourceType = typeof(Resources), EnumType = typeof(Length))]
        [DataMember]
        public Length Length
        {
            get => length;
            set
            {
                SetValue(
                      length, value,
                      l =>
                      {
                          length = l;
                          OnPropertyChanged(nameof(Length), PropertyModifications.Other);
                      },
                      nameof(Length));
            }
        }


        bool limitDensity;

        [BooleanParameterType(Name = "E57FileReaderOptions_LimitDensity", ResourceType = typeof(Resources))]
        [DataMember]
        public bool LimitDensity
        {
            get => limitDensity;
            set
            {
                SetValue(
                      limitDensity, value,
                      b =>
                      {
                          limitDensity = b;
                          OnPropertyChanged(nameof(LimitDensity), PropertyModifications.Other);
                      },
                      nameof(LimitDensity));
            }
        }

        double maximumDensity;

        [VolumeParameterType(Name = "E57FileReaderOptions_MaximumDensity", ResourceType = typeof(Resources), Prompt = "E57FileReaderOptions_MaximumDensity_Prompt")]
        [DataMember]
        public double MaximumDensity
        {
            get => maximumDensity;
            set
            {
                SetVolume(
                    maximumDensity, value,
                     e =>
                     {
                         maximumDensity = e;
                         // Reported as PropertyModifications.Geometry, whereas Length and
                         // LimitDensity report Other.
                         OnPropertyChanged(nameof(MaximumDensity), PropertyModifications.Geometry);
                     },
                     nameof(MaximumDensity));
            }
        }


        /// <summary>
        /// Default constructor.
        /// </summary>
        public E57FileReaderOptions()
        {
            // These defaults (metres, no density limit, 1e-6) are also what the reader constructor
            // and ReadRaw use for old data, and what OnDeserialized puts back for a zero density.
            length = Length.m;
            limitDensity = false;
            maximumDensity = 1e-6;
        }

        /// <summary>
        /// Used by the known-object factory delegate. After base(inReader), it reads the same
        /// fields in the same order as ReadRaw.
        /// </summary>
        E57FileReaderOptions(IReader inReader) 
            : base(inReader)
        {
            length = (Length)inReader.ReadEnumAsByte(nameof(Length));
            // Data written before version 1.0.12 has no density fields, so reading them here would
            // consume bytes that belong to whatever follows.
            if (inReader.FileVersion.IsBefore(1, 0, 12))
            {
                limitDensity = false;
                maximumDensity = 1e-6;
            }
            else
            {
                limitDensity = inReader.ReadBool(nameof(LimitDensity));
                maximumDensity = inReader.ReadDouble(nameof(MaximumDensity));
            }
        }

        /// <summary>
        /// Copy constructor. 
        /// </summary>
        /// <param name="inE57FileReaderOptions"></param>
        public E57FileReaderOptions(E57FileReaderOptions inE57FileReaderOptions)
            : this(inE57FileReaderOptions, null)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inE57FileReaderOptions"></param>
        /// <param name="inInfos"></param>
        public E57FileReaderOptions(E57FileReaderOptions inE57FileReaderOptions, CopyingInfos inInfos)
            : base(inE57FileReaderOptions, inInfos)
        {
            // Copies the fields directly, bypassing the setters, so no change notifications are
            // raised during a copy.
            length = inE57FileReaderOptions.length;
            limitDensity = inE57FileReaderOptions.limitDensity;
            maximumDensity = inE57FileReaderOptions.maximumDensity;
        }

        public override string Title => Resources.E57FileReaderOptions_Title;

        public override string Descr => Resources.E57FileReaderOptions_Descr;

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.e57file.reader.options";
        }

        public override bool Equals(object obj)
        {
            if (!(obj is E57FileReaderOptions other))
                return false;

            return Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        protected override void OnDeserialized(StreamingContext inContext)
        {
            base.OnDeserialized(inContext);

            // A density equal to zero within the default tolerance is replaced by the 1e-6
            // default. This also covers a data contract that lacked the member, since
            // deserialization then leaves the field at 0.
            if (maximumDensity.EqualsWithTol(0))
                maximumDensity = 1e-6;
        }
        public UnitsConfiguration GetUnitsConfiguration()
        {
            // Only the length unit is passed on; E57Mapper turns it into a float scale factor.
            return new UnitsConfiguration { Length = length };
        }

        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<E57FileReaderOptions>(this);
        }

        /// <summary>
        /// Value equality over the three settings, followed by the base options. Density uses a
        /// 1e-9 tolerance, the same one Equalise uses, so the two methods agree on what counts as a
        /// difference.
        /// </summary>
        public bool Equals(E57FileReaderOptions other)
        {
            if (other is null)
                return false;

            if (length != other.length)
                return false;

            if (limitDensity != other.limitDensity)
                return false;

            if (!maximumDensity.EqualsWithTol(other.maximumDensity, 1e-9))
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Copies each differing setting from another instance through the public setters, so each
        /// change raises its notification. Returns whether anything changed, including base data;
        /// an object that is not E57FileReaderOptions changes nothing and returns false.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is E57FileReaderOptions other))
                return false;

            bool hasChanged = false;

            if (length != other.length)
            {
                Length = other.length;
                hasChanged = true;
            }

            if (limitDensity != other.limitDensity)
            {
                LimitDensity = other.limitDensity;
                hasChanged = true;
            }

            if (!maximumDensity.EqualsWithTol(other.maximumDensity, 1e-9))
            {
                MaximumDensity = other.maximumDensity;
                hasChanged = true;
            }

            // Base data is equalised even when the own fields already matched; the |= keeps any
            // true set above.
            hasChanged |= base.Equalise(other);

            return hasChanged;
        }

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // The data-contract known types are the full set registered with the application's
            // known-object factory, looked up when the serializer asks for them.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        static readonly Guid TypeIdentifier = new Guid("D4B272FA-6A42-4646-B0F3-7BF154346AEF");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // One factory delegate builds an instance with defaults; the other restores a stored
            // instance through the private reader constructor.
            return () => new E57FileReaderOptions();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new E57FileReaderOptions(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(E57FileReaderOptions) };
        }

        public override object Clone()
        {
            return new E57FileReaderOptions(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new E57FileReaderOptions(this, inInfos);
        }


        /// <summary>
        /// Writes base data, then the unit, LimitDensity and MaximumDensity, and returns the sum of
        /// what each write reports. ReadRaw and the reader constructor must read in this same
        /// order.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long writtenCount = base.WriteRaw(inWriter);

            // The unit is stored as a single byte, so Length values must fit in a byte.
            writtenCount += inWriter.WriteEnumAsByte<Length>(nameof(Length), (byte)length);
            writtenCount += inWriter.WriteBool(nameof(LimitDensity), limitDensity);
            writtenCount += inWriter.WriteDouble(nameof(MaximumDensity), maximumDensity);
            return writtenCount;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            length = (Length)inReader.ReadEnumAsByte(nameof(Length));
            // Same version split as the reader constructor; the two must change together.
            if (inReader.FileVersion.IsBefore(1, 0, 12))
            {
                limitDensity = false;
                maximumDensity = 1e-6;
            }
            else
            {
                limitDensity = inReader.ReadBool(nameof(LimitDensity));
                maximumDensity = inReader.ReadDouble(nameof(MaximumDensity));
            }
        }
    }
}
