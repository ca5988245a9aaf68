using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Collections.Generic;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.RW.Properties;

namespace GalriVo.RW.Las
{
    /// <summary>
    /// This class defines the write options of a Las file for serialization.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class LasFileWriterOptions : Options, IEquatable<LasFileWriterOptions>
    { 
        #region Properties

        /// <summary>
        /// Persisted objects are matched to this class by this identifier, so it must stay fixed.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("5E02C07E-97E9-4F83-B33C-2666929444DB");

        private Length length;
        /// <summary>
        /// Defines length unit.
        /// </summary>
        [EnumByteParameterType(Name = "LasFileWriterOptions_Length", ResourceType = typeof(Resources), EnumType = typeof(Length))]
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

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public LasFileWriterOptions() : base()
        {
            // Metre is the default, the same as for the read options.
            length = Length.Meter;
        }

        private LasFileWriterOptions(IReader inReader) : base(inReader)
        {
            // Only the length byte follows the base part. Field order must match WriteRaw.
            length = (Length)inReader.ReadEnumAsByte(nameof(Length));
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inLasFileWriterOptions">Options to copy.</param>
        public LasFileWriterOptions(LasFileWriterOptions inLasFileWriterOptions) : this(inLasFileWriterOptions, null)
        { }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inLasFileWriterOptions">Options to copy.</param>
        /// <param name="inInfos">Copying informations.</param>
        public LasFileWriterOptions(LasFileWriterOptions inLasFileWriterOptions, CopyingInfos inInfos) : base(inLasFileWriterOptions, inInfos)
        {
            length = inLasFileWriterOptions.length;
        }

        #endregion

        #region Options Members

        /// <summary>
        /// Return the title.
        /// </summary>
        public override string Title => Resources.LasFileWriterOptions_Title;

        /// <summary>
        /// Return the description.
        /// </summary>
        public override string Descr => Resources.LasFileWriterOptions_Descr;
        
        /// <summary>
        /// Gets the image ressource name.
        /// </summary>
        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.lasfile.writer.options";
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        public override bool Equals(object obj)
        {
            if (obj is LasFileWriterOptions other)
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
            return new EditableViewModel<LasFileWriterOptions>(this);
        }
        #endregion

        #region IEquatable Members

        /// <summary>
        /// Determines whether the specified object is equal to the current object (without tolerance).
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        public bool Equals(LasFileWriterOptions other)
        {
            // No tolerance is involved, because the only local field is an enum.
            if (other is null)
                return false;

            if (length != other.length)
                return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Equalize the specified object with the current object.
        /// </summary>
        /// <param name="inOther">The object to be equalized.</param>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is LasFileWriterOptions other))
                return false;

            bool isModified = false;

            // The assignment goes through the property setter so that the CHANGED_ZONE
            // notification is raised.
            if (length != other.length)
            {
                Length = other.length;
                isModified = true;
            }

            // The result is true if either the length or the base part changed.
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
                return new LasFileWriterOptions();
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
                return new LasFileWriterOptions(reader);
            };
        }

        /// <summary>
        /// Returns all known types for this object.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(LasFileWriterOptions) };
        }

        /// <summary>
        /// Clones the current IPersistent.
        /// </summary>
        public override object Clone()
        {
            return new LasFileWriterOptions(this);
        }

        /// <summary>
        /// Copies the current object.
        /// </summary>
        /// <param name="inInfos">Copying information.</param>
        public override object Copy(CopyingInfos inInfos)
        {
            return new LasFileWriterOptions(this, inInfos);
        }

        /// <summary>
        /// Writes the raw part of the current object.
        /// </summary>
        /// <param name="inWriter">Writer to use.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base part is written first, then the length as one byte. ReadRaw and the reader
            // constructor must read in the same order.
            long size = base.WriteRaw(inWriter);

            size += inWriter.WriteEnumAsByte<Length>(nameof(Length), (byte)length);
            return size;
        }

        /// <summary>
        /// Reads the raw part of the current object.
        /// </summary>
        /// <param name="inReader">Reader to use.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // This must mirror WriteRaw. Adding a field needs a matching write and read in both
            // places.
            length = (Length)inReader.ReadEnumAsByte(nameof(Length));
        }
        #endregion
    }
}
