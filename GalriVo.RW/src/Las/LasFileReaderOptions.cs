using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Collections.Generic;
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

namespace GalriVo.RW.Las
{
    /// <summary>
    /// This class defines the read options of a Las file for serialization.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class LasFileReaderOptions : Options, IEquatable<LasFileReaderOptions>
    { 
        #region Properties

        /// <summary>
        /// Persisted objects are matched to this class by this identifier, so it must stay fixed.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("AD041D05-F8DA-40AB-8044-77A14202DD51");

        private Length length;
        /// <summary>
        /// Defines length unit.
        /// </summary>
        [EnumByteParameterType(Name = "LasFileReaderOptions_Length", ResourceType = typeof(Resources), EnumType = typeof(Length))]
        [DataMember]
        public Length Length
        {
            get => length;
            set => SetValue(length, value,
                e =>
                {
                    length = e;
                    OnPropertyChanged(nameof(Length), PropertyModifications.CHANGED_ZONE);
                }, nameof(Length));
        }

        private bool limitDensity;
        /// <summary>
        /// Defines whether the density is limited.
        /// </summary>
        [BooleanParameterType(Name = "LasFileReaderOptions_LimitDensity", ResourceType = typeof(Resources))]
        [DataMember]
        public bool LimitDensity
        {
            get => limitDensity;
            set => SetValue(limitDensity, value,
                b =>
                {
                    limitDensity = b;
                    OnPropertyChanged(nameof(LimitDensity), PropertyModifications.CHANGED_ZONE);
                }, nameof(LimitDensity));
        }

        private double maximumDensity;
        /// <summary>
        /// Defines maximum density.
        /// </summary>
        [VolumeParameterType(Name = "LasFileReaderOptions_MaximumDensity", ResourceType = typeof(Resources), Prompt = "LasFileReaderOptions_MaximumDensity_Prompt")]
        [DataMember]
        public double MaximumDensity
        {
            get => maximumDensity;
            // Goes through SetVolume to match the VolumeParameterType attribute. It raises
            // CHANGED_SIM, not the CHANGED_ZONE raised by the other two properties.
            set => SetVolume(maximumDensity, value,
                e =>
                {
                    maximumDensity = e;
                    OnPropertyChanged(nameof(MaximumDensity), PropertyModifications.CHANGED_SIM);
                }, nameof(MaximumDensity));
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public LasFileReaderOptions() : base()
        {
            // These defaults must match the values used for old data in the reader constructor,
            // ReadRaw and OnDeserialized. A new object and an upgraded one then compare equal.
            length = Length.Meter;
            limitDensity = false;
            maximumDensity = 1E-6;
        }

        private LasFileReaderOptions(IReader inReader) : base(inReader)
        {
            // The read order must follow WriteRaw: Length as a byte, then LimitDensity, then
            // MaximumDensity.
            length = (Length)inReader.ReadEnumAsByte(nameof(Length));
            // Data from before file version 1.0.12 holds only the length, so the density fields
            // take the constructor defaults.
            if (inReader.FileVersion.IsBefore(1, 0, 12))
            {
                limitDensity = false;
                maximumDensity = 1E-6;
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
        /// <param name="inLasFileReaderOptions">Options to copy.</param>
        public LasFileReaderOptions(LasFileReaderOptions inLasFileReaderOptions) : this(inLasFileReaderOptions, null)
        { }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inLasFileReaderOptions">Options to copy.</param>
        /// <param name="inInfos">Copying informations.</param>
        public LasFileReaderOptions(LasFileReaderOptions inLasFileReaderOptions, CopyingInfos inInfos) : base(inLasFileReaderOptions, inInfos)
        {
            length = inLasFileReaderOptions.length;
            limitDensity = inLasFileReaderOptions.limitDensity;
            maximumDensity = inLasFileReaderOptions.maximumDensity;
        }

        #endregion

        #region Options Members

        /// <summary>
        /// Return the title.
        /// </summary>
        public override string Title => Resources.LasFileReaderOptions_Title;

        /// <summary>
        /// Return the description.
        /// </summary>
        public override string Descr => Resources.LasFileReaderOptions_Descr;
        
        /// <summary>
        /// Gets the image ressource name.
        /// </summary>
        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.lasfile.reader.options";
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        public override bool Equals(object obj)
        {
            if (obj is LasFileReaderOptions other)
                return Equals(other);
            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Called just after the deserialization of the object.
        /// </summary>
        /// <param name="inContext">Context of the serialization.</param>
        protected override void OnDeserialized(StreamingContext inContext)
        {
            base.OnDeserialized(inContext);
            // DataContract deserialization does not run constructors, so a payload without
            // MaximumDensity leaves it at 0. Zero, or anything within the default EqualsWithTol
            // tolerance of it, is reset to 1E-6.
            if (maximumDensity.EqualsWithTol(0))
            {
                maximumDensity = 1E-6;
            }
        }

        /// <summary>
        /// Gets the units configuration.
        /// </summary>
        public UnitsConfiguration GetUnitsConfiguration()
        {
            // Only the length unit is set here. Other members keep their UnitsConfiguration
            // defaults.
            return new UnitsConfiguration { Length = length };
        }

        /// <summary>
        /// Create the viewmodel with options specified
        /// </summary>
        /// <param name="inContext">The application context.</param>
        /// <param name="inOptions">Options creating.</param>
        /// <returns>Vue model</returns>
        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<LasFileReaderOptions>(this);
        }
        #endregion

        #region IEquatable Members

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        public bool Equals(LasFileReaderOptions other)
        {
            // Densities that differ by up to 1e-9 count as equal. Equalise uses the same
            // tolerance, so the two stay consistent.
            const double tol = 1e-9;

            if (other is null)
                return false;

            if (length != other.length)
                return false;
            if (limitDensity != other.limitDensity)
                return false;
            if (!maximumDensity.EqualsWithTol(other.maximumDensity, tol))
                return false;
            // The base part is compared only after every local field has matched.
            return base.Equals(other);
        }

        /// <summary>
        /// Equalize the specified object with the current object.
        /// </summary>
        /// <param name="inOther">The object to be equalized.</param>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is LasFileReaderOptions other))
                return false;

            // Values are assigned through the public setters, so each change raises its
            // notification. The result is true if this part or the base part changed.
            bool isModified = false;

            if (length != other.length)
            {
                Length = other.length;
                isModified = true;
            }
            if (limitDensity != other.limitDensity)
            {
                LimitDensity = other.limitDensity;
                isModified = true;
            }

            if (!maximumDensity.EqualsWithTol(other.maximumDensity, 1e-9))
            {
                MaximumDensity = other.maximumDensity;
                isModified = true;
            }

            isModified |= base.Equalise(other);
            return isModified;
        }

        #endregion

        #region IPersistent Members

        /// <summary>
        /// Gets an IEnuerable of Types representing all known types for this object.
        /// </summary>
        /// <returns></returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // This method is named by the string in the KnownType attribute, so renaming it breaks
            // DataContract serialization. [Preserve] keeps it from being stripped.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the identifier to return for TypeIdentifier in IPersistent implementations.
        /// </summary>
        /// <returns>The Guid to return for TypeIdentifier in IPersistent implementations.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the delegate to instanciate a IPersistent without reader.
        /// </summary>
        /// <returns>The delegate to instanciate a IPersistent without reader.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () =>
            {
                return new LasFileReaderOptions();
            };
        }

        /// <summary>
        /// Gets the delegate to instanciate a IPersistent with reader.
        /// </summary>
        /// <returns>The delegate to instanciate a IPersistent with reader.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader =>
            {
                return new LasFileReaderOptions(reader);
            };
        }

        /// <summary>
        /// Returns all known types for this object.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(LasFileReaderOptions) };
        }

        /// <summary>
        /// Clones the current IPersistent.
        /// </summary>
        public override object Clone()
        {
            return new LasFileReaderOptions(this);
        }

        /// <summary>
        /// Copies the current object.
        /// </summary>
        /// <param name="inInfos">Copying information.</param>
        public override object Copy(CopyingInfos inInfos)
        {
            return new LasFileReaderOptions(this, inInfos);
        }

        /// <summary>
        /// Writes the raw part of the current object.
        /// </summary>
        /// <param name="inWriter">Writer to use.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base part is written first, and ReadRaw and the reader constructor read in this
            // same order. The returned size is the sum of the sizes reported by each write.
            long size = base.WriteRaw(inWriter);

            size += inWriter.WriteEnumAsByte<Length>(nameof(Length), (byte)length);
            size += inWriter.WriteBool(nameof(LimitDensity), limitDensity);
            size += inWriter.WriteDouble(nameof(MaximumDensity), maximumDensity);
            return size;
        }

        /// <summary>
        /// Reads the raw part of the current object.
        /// </summary>
        /// <param name="inReader">Reader to use.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            length = (Length)inReader.ReadEnumAsByte(nameof(Length));
            // This is the same version rule as the reader constructor. Change both together.
            if (inReader.FileVersion.IsBefore(1, 0, 12))
            {
                limitDensity = false;
                maximumDensity = 1E-6;
            }
            else
            {
                limitDensity = inReader.ReadBool(nameof(LimitDensity));
                maximumDensity = inReader.ReadDouble(nameof(MaximumDensity));
            }
        }
        #endregion
    }
}
