/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Core.Geometry;

using SystemRuntimeSerialization = System.Runtime.Serialization;
using SystemCollectionsGeneric = System.Collections.Generic;
using SystemGuid = System.Guid;
using System;

namespace GalriVo.RW.Ifc
{
    /// <summary>
    /// Building-model import options for up axis, front axis and handedness. They are editable,
    /// compared by value and serialized both as a data contract and through IWriter/IReader.
    /// </summary>
    [SystemRuntimeSerialization.DataContract]
    [SystemRuntimeSerialization.KnownType("GetKnownType")]
    public sealed class IfcFileReaderOptions : Options, IEquatable<IfcFileReaderOptions>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier. Changing it changes the identity this type reports.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("396A39DF-C863-431F-82A6-265D139BBFB0");
                
        private CoordinateSystemUpVector coordinateSystemUpVector;
        [EnumByteParameterType(Name = "IfcFileReaderOptions_CoordinateSystemUpVector", ResourceType = typeof(GalriVo.RW.Properties.Resources), Prompt = "IfcFileReaderOptions_CoordinateSystemUpVector_Prompt", EnumType = typeof(CoordinateSystemUpVector))]
        [SystemRuntimeSerialization.DataMember]
        public CoordinateSystemUpVector CoordinateSystemUpVector
        {
            get
            {
                return this.coordinateSystemUpVector;
            }
            set
            {
                // SetValue receives the old value, the new value and an apply callback. The field
                // is assigned and a Minor change is raised only inside that callback.
                this.SetValue(this.coordinateSystemUpVector, value, e =>
                {
                    this.coordinateSystemUpVector = e;
                    this.OnPropertyChanged("CoordinateSystemUpVector", PropertyModifications.Minor);
                }, "CoordinateSystemUpVector");
            }
        }

        private CoordinateSystemFrontVector coordinateSystemFrontVector;
        [EnumByteParameterType(Name = "IfcFileReaderOptions_CoordinateSystemFrontVector", ResourceType = typeof(GalriVo.RW.Properties.Resources), Prompt = "IfcFileReaderOptions_CoordinateSystemFrontVector_Prompt", EnumType = typeof(CoordinateSystemFrontVector))]
        [SystemRuntimeSerialization.DataMember]
        public CoordinateSystemFrontVector CoordinateSystemFrontVector
        {
            get
            {
                return this.coordinateSystemFrontVector;
            }
            set
            {
                // Same pattern as the up axis: assign the field, then raise a Minor change.
                this.SetValue(this.coordinateSystemFrontVector, value, e =>
                {
                    this.coordinateSystemFrontVector = e;
                    this.OnPropertyChanged("CoordinateSystemFrontVector", PropertyModifications.Minor);
                }, "CoordinateSystemFrontVector");
            }
        }

        private CoordinateSystemType coordinateSystemType;
        [EnumByteParameterType(Name = "IfcFileReaderOptions_CoordinateSystemType", ResourceType = typeof(GalriVo.RW.Properties.Resources), Prompt = "IfcFileReaderOptions_CoordinateSystemType_Prompt", EnumType = typeof(CoordinateSystemType))]
        [SystemRuntimeSerialization.DataMember]
        public CoordinateSystemType CoordinateSystemType
        {
            get
            {
                return this.coordinateSystemType;
            }
            set
            {
                // Same pattern for handedness.
                this.SetValue(this.coordinateSystemType, value, e =>
                {
                    this.coordinateSystemType = e;
                    this.OnPropertyChanged("CoordinateSystemType", PropertyModifications.Minor);
                }, "CoordinateSystemType");
            }
        }

        /// <overloads>Initializes a new instance of the <see cref="IfcFileReaderOptions"/> class.</overloads>
        /// <summary>Initializes a new instance of the <see cref="IfcFileReaderOptions"/> class.</summary>
        public IfcFileReaderOptions()
            : base()
        {
            // Defaults: Y up, X front, right-handed. Files loaded with freshly created options use
            // these values.
            this.coordinateSystemUpVector = CoordinateSystemUpVector.Y;
            this.coordinateSystemFrontVector = CoordinateSystemFrontVector.ParityEven;
            this.coordinateSystemType = CoordinateSystemType.RightHanded;

        }

        /// <summary>
        /// Used only through GetInstanciateWithReaderKnownObjectDelegate. The reads follow the same
        /// order as WriteRaw: up, front, handedness.
        /// </summary>
        private IfcFileReaderOptions(IReader inReader)
            : base(inReader)
        {
            // The cast accepts any byte, including values that no enum member defines.
            this.coordinateSystemUpVector = (CoordinateSystemUpVector)inReader.ReadEnumAsByte("CoordinateSystemUpVector");
            this.coordinateSystemFrontVector = (CoordinateSystemFrontVector)inReader.ReadEnumAsByte("CoordinateSystemFrontVector");
            this.coordinateSystemType = (CoordinateSystemType)inReader.ReadEnumAsByte("CoordinateSystemType");
        }

        /// <summary>Initializes a new instance of the <see cref="IfcFileReaderOptions"/> class.</summary>
        /// <param name="inIfcFileReaderOptions">The in ifc file reader options.</param>
        public IfcFileReaderOptions(IfcFileReaderOptions inIfcFileReaderOptions)
            : this(inIfcFileReaderOptions, null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="IfcFileReaderOptions"/> class.</summary>
        /// <param name="inIfcFileReaderOptions">The in ifc file reader options.</param>
        /// <param name="inInfos">The in infos.</param>
        public IfcFileReaderOptions(IfcFileReaderOptions inIfcFileReaderOptions, CopyingInfos inInfos)
            : base(inIfcFileReaderOptions, inInfos)
        {
            // Fields are copied directly and the setters are skipped, so a copy raises no change
            // notifications.
            this.coordinateSystemUpVector = inIfcFileReaderOptions.coordinateSystemUpVector;
            this.coordinateSystemFrontVector = inIfcFileReaderOptions.coordinateSystemFrontVector;
            this.coordinateSystemType = inIfcFileReaderOptions.coordinateSystemType;
        }

        /// <summary>Gets the name of the options.</summary>
        public override string Title
        {
            get { return global::GalriVo.RW.Properties.Resources.IfcFileReaderOptions_Title; }
        }

        /// <summary>Gets the description of the options.</summary>
        public override string Descr
        {
            get { return global::GalriVo.RW.Properties.Resources.IfcFileReaderOptions_Descr; }
        }

        /// <summary>Gets the name of the resource containing the embedded image.</summary>
        /// <returns>The name of the resource containing the embedded image.</returns>
        protected override string GetImageResourceName()
        {
            return @"GalriVo.Base.Images.ifcfile.reader.options";
        }

        /// <summary>Determines whether the specified object is equal to the current options.</summary>
        /// <param name="obj">The object to compare with the current options.</param>
        /// <returns>true if the specified object is equal to the current; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Returns false for null or any other type, and otherwise compares by value.
            var other = obj as IfcFileReaderOptions;
            if (other == null)
            {
                return false;
            }

            return this.Equals(other);
        }

        /// <summary>Returns a hash code as an int32.</summary>
        /// <returns>An int32 hash code value.</returns>
        public override int GetHashCode()
        {
            // Hash is based on the three compared values, so equal options hash alike.
            unchecked
            {
                return ((this.coordinateSystemUpVector.GetHashCode() * 397) ^ this.coordinateSystemFrontVector.GetHashCode()) * 397 ^ this.coordinateSystemType.GetHashCode();
            }
        }

        /// <summary>Creates the <see cref="IfcFileReaderOptions"/> view model.</summary>
        /// <param name="inContext">The in context.</param>
        /// <param name="inOptions">The in options.</param>
        /// <returns>IViewModel.</returns>
        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            // Context and creation options are ignored, and the view model edits this instance
            // directly.
            return new EditableViewModel<IfcFileReaderOptions>(this);
        }

        /// <summary>Checks whether the options are equal.</summary>
        /// <param name="other">The other IfcFileReaderOptions to compare to this one.</param>
        /// <returns>Whether the options are equal or not.</returns>
        public bool Equals(IfcFileReaderOptions other)
        {
            if (other == null)
            {
                return false;
            }

            // Each value is compared in turn. The first mismatch returns false before the base
            // comparison runs.
            if (this.coordinateSystemUpVector != other.coordinateSystemUpVector)
            {
                return false;
            }


            if (this.coordinateSystemFrontVector != other.coordinateSystemFrontVector)
            {
                return false;
            }


            if (this.coordinateSystemType != other.coordinateSystemType)
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>Equalises the specified IfcFileReaderOptions.</summary>
        /// <param name="inOther">The in other.</param>
        /// <returns><c>true</c> if succeed, <c>false</c> otherwise.</returns>
        public override bool Equalise(object inOther)
        {
            // Returns false without changing anything when inOther is null or not this type.
            var other = inOther as IfcFileReaderOptions;
            if (other == null)
            {
                return false;
            }

            var modified = false;

            // Goes through the property setter so that a change notification fires for each value
            // that differs.
            if (this.coordinateSystemUpVector != other.coordinateSystemUpVector)
            {
                this.CoordinateSystemUpVector = other.coordinateSystemUpVector;
                modified = true;
            }

            if (this.coordinateSystemFrontVector != other.coordinateSystemFrontVector)
            {
                this.CoordinateSystemFrontVector = other.coordinateSystemFrontVector;
                modified = true;
            }

            if (this.coordinateSystemType != other.coordinateSystemType)
            {
                this.CoordinateSystemType = other.coordinateSystemType;
                modified = true;
            }

            // |= always runs base.Equalise, even when a value above has already changed. The
            // result is true if any value changed, here or in the base.
            modified |= base.Equalise(other);
            return (modified);
        }

        /// <summary>Gets the known types.</summary>
        /// <returns>IEnumerable&lt;Type&gt;.</returns>
        [Preserve]
        private static SystemCollectionsGeneric.IEnumerable<Type> GetKnownType()
        {
            // Returns every type registered with the application's known-object factory, not only
            // this one.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>Gets the type identifier.</summary>
        /// <returns>The identifier that uniquely identifies this type.</returns>
        public override SystemGuid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>Gets the instanciate known object delegate.</summary>
        /// <returns>The delegate that will be used to instanciate this element</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates an instance with the defaults: Y up, X front, right-handed.
            return () => new IfcFileReaderOptions();
        }

        /// <summary>Gets the instanciate with reader known object delegate.</summary>
        /// <returns>The delegate that will be used to instanciate this element from a reader.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new IfcFileReaderOptions(reader);
        }

        /// <summary>Gets the known types to serialize for this element.</summary>
        /// <returns>The type of objects to serialize for this element.</returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(IfcFileReaderOptions) };
        }

        /// <summary>Creates a new object that is a copy of the current instance.</summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            // Same as Copy with null copying infos.
            return new IfcFileReaderOptions(this);
        }

        /// <summary>Copy this instance to the new one.</summary>
        /// <param name="inInfos">Informations concerning the copy that could help you to make it work.</param>
        /// <returns>The copy of this instance.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new IfcFileReaderOptions(this, inInfos);
        }

        /// <summary>Write down the current object to a specified writer.</summary>
        /// <param name="inWriter">The writer to use to serialize this object.</param>
        /// <returns>The serialization size.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base data is written first, so ReadRaw must read base data first as well.
            var totalSize = base.WriteRaw(inWriter);
            {
                // Each value is stored as one byte. The total size adds the byte count reported by
                // each write to the base size.
                totalSize += inWriter.WriteEnumAsByte<CoordinateSystemUpVector>("CoordinateSystemUpVector", (byte)this.coordinateSystemUpVector);
                totalSize += inWriter.WriteEnumAsByte<CoordinateSystemFrontVector>("CoordinateSystemFrontVector", (byte)this.coordinateSystemFrontVector);
                totalSize += inWriter.WriteEnumAsByte<CoordinateSystemType>("CoordinateSystemType", (byte)this.coordinateSystemType);
            }
            return (totalSize);
        }

        /// <summary>Read all data from a specified reader.</summary>
        /// <param name="inReader">The reader to use to de-serialize this object.</param>
        protected override void ReadRaw(IReader inReader)
        {
            // Reads in the same order WriteRaw writes. Reordering either method mismatches saved
            // data.
            base.ReadRaw(inReader);
            {
                this.coordinateSystemUpVector = (CoordinateSystemUpVector)inReader.ReadEnumAsByte("CoordinateSystemUpVector");
                this.coordinateSystemFrontVector = (CoordinateSystemFrontVector)inReader.ReadEnumAsByte("CoordinateSystemFrontVector");
                this.coordinateSystemType = (CoordinateSystemType)inReader.ReadEnumAsByte("CoordinateSystemType");
            }
        }
    }
}
