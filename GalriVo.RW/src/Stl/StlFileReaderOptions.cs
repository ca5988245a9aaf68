/*
 * Holds the user-editable STL import settings: a length unit and three flags. Each property setter
 * hands SetValue a callback that stores the field and raises a change notification. WriteRaw
 * writes the base state and then the four fields in a fixed order, and both the reader constructor
 * and ReadRaw read them back in that order. For data written before 1.0.40, ShapesAsSurfaces is
 * not read and is set to false. Equals, GetHashCode, Equalise and the copy constructor each cover
 * the same four fields, so a new field must be added to all of them and to serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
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

namespace GalriVo.RW.Stl {
    /// <summary>
    /// KnownType names the static GetKnownType method, which the data contract serializer calls to
    /// learn which extra types it may meet while deserializing.
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public sealed class StlFileReaderOptions : Options, IEquatable<StlFileReaderOptions>
    {

        /// <summary>
        /// GetTypeIdentifier returns this fixed value as the identity of this options type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(@"FC2FED5D-06EE-48CF-8260-4F323047A698");

        #region Properties

        private Length length;
        [EnumByteParameterType(EnumType = typeof(Length), ResourceType = typeof(Resources), Name = @"StlFileReaderOptions_Length"), DataMember]
        public Length Length
        {
            get
            {
                return this.length;
            }
            set
            {
                // The lambda is the only code path that assigns the field through the property.
                // SetValue receives it together with the old value, the new value and the property
                // name.
                this.SetValue(this.length, value, (e) => {
                    this.length = e;
                    this.OnPropertyChanged(@"Length", PropertyModifications.LocutorValue);
                }, @"Length");
            }
        }

        private bool recreateFaces;
        [BooleanParameterType(ResourceType = typeof(Resources), Name = @"StlFileReaderOptions_RecreateFaces"), DataMember]
        public bool RecreateFaces
        {
            get
            {
                return this.recreateFaces;
            }
            set
            {
                this.SetValue(this.recreateFaces, value, (b) => {
                    this.recreateFaces = b;
                    this.OnPropertyChanged(@"RecreateFaces", PropertyModifications.LocutorValue);
                }, @"RecreateFaces");
            }
        }

        private bool colorFaces;
        [BooleanParameterType(ResourceType = typeof(Resources), Name = @"StlFileReaderOptions_ColorFaces"), DataMember]
        public bool ColorFaces
        {
            get
            {
                return this.colorFaces;
            }
            set
            {
                this.SetValue(this.colorFaces, value, (b) => {
                    this.colorFaces = b;
                    this.OnPropertyChanged(@"ColorFaces", PropertyModifications.LocutorValue);
                }, @"ColorFaces");
            }
        }

        private bool shapesAsSurfaces;
        [BooleanParameterType(ResourceType = typeof(Resources), Name = @"StlFileReaderOptions_ShapesAsSurfaces"), DataMember]
        public bool ShapesAsSurfaces
        {
            get
            {
                return this.shapesAsSurfaces;
            }
            set
            {
                this.SetValue(this.shapesAsSurfaces, value, (b) => {
                    this.shapesAsSurfaces = b;
                    this.OnPropertyChanged(@"ShapesAsSurfaces", PropertyModifications.LocutorValue);
                }, @"ShapesAsSurfaces");
            }
        }

        #endregion

        /// <summary>
        /// Defaults: millimetres, faces recreated, faces coloured, and shapes not loaded as
        /// surfaces.
        /// </summary>
        public StlFileReaderOptions() : base()
        {
            this.length = Length.Millimeter;
            this.recreateFaces = true;
            this.colorFaces = true;
            this.shapesAsSurfaces = false;
        }

        /// <summary>
        /// Used by the factory from GetInstanciateWithReaderKnownObjectDelegate. The fields must be
        /// read in the same order WriteRaw writes them.
        /// </summary>
        private StlFileReaderOptions(IReader inReader) : base(inReader)
        {
            this.length = (Length) inReader.ReadEnumAsByte(@"Length");
            this.recreateFaces = inReader.ReadBool(@"RecreateFaces");
            this.colorFaces = inReader.ReadBool(@"ColorFaces");
            // Data from before 1.0.40 has no ShapesAsSurfaces value, so reading one here would
            // consume bytes that belong to whatever follows.
            if (inReader.FileVersion.IsBefore(1, 0, 40)) {
                this.shapesAsSurfaces = false;
            }
            else {
                this.shapesAsSurfaces = inReader.ReadBool(@"ShapesAsSurfaces");
            }
        }

        /// <summary>
        /// Copies without copying infos by passing null to the full copy constructor.
        /// </summary>
        public StlFileReaderOptions(StlFileReaderOptions inStlFileReaderOptions) : this(inStlFileReaderOptions, null)
        {
        }

        /// <summary>
        /// The fields are copied directly, bypassing the setters, so no change notification is
        /// raised during construction.
        /// </summary>
        public StlFileReaderOptions(StlFileReaderOptions inStlFileReaderOptions, CopyingInfos inInfos) : base(inStlFileReaderOptions, inInfos)
        {
            this.length = inStlFileReaderOptions.length;
            this.recreateFaces = inStlFileReaderOptions.recreateFaces;
            this.colorFaces = inStlFileReaderOptions.colorFaces;
            this.shapesAsSurfaces = inStlFileReaderOptions.shapesAsSurfaces;
        }

        #region Overridden properties

        public override string Title => Resources.StlFileReaderOptions_Title;

        public override string Descr => Resources.StlFileReaderOptions_Descr;

        protected override string GetImageResourceName() => @"GalriVo.Base.Images.stlfile.reader.options";

        #endregion

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // The pattern fails for null and for any other type, which gives false.
            return obj is StlFileReaderOptions o && this.Equals(o);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash is based on the same fields that Equals compares, so equal instances hash
            // alike.
            unchecked {
                // Base-class state, which Equals also compares, is not hashed; equal objects still
                // hash alike. Unchecked lets the multiplications wrap instead of throwing.
                var hash = (int) this.length;
                hash = (hash * 397) ^ this.recreateFaces.GetHashCode();
                hash = (hash * 397) ^ this.colorFaces.GetHashCode();
                hash = (hash * 397) ^ this.shapesAsSurfaces.GetHashCode();
                return hash;
            }
        }

        #region Overridden methods

        /// <summary>
        /// Only the length unit is carried into the units configuration; the flags play no part in
        /// it.
        /// </summary>
        public UnitsConfiguration GetUnitsConfiguration() => new UnitsConfiguration { Length = this.length };

        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<StlFileReaderOptions>(this);
        }

        #endregion

        #region IEquatable implementation

        public bool Equals(StlFileReaderOptions other)
        {
            // The four local fields are compared first, and base state is compared only when they
            // all match.
            if (other == null) {
                return false;
            }
            if (this.length != other.length) {
                return false;
            }
            if (this.recreateFaces != other.recreateFaces) {
                return false;
            }
            if (this.colorFaces != other.colorFaces) {
                return false;
            }
            if (this.shapesAsSurfaces != other.shapesAsSurfaces) {
                return false;
            }
            return base.Equals(other);
        }

        #endregion

        #region Equalisation

        /// <summary>
        /// Values are copied through the public setters so that each change raises its
        /// notification. The result is true if any field, here or in the base, was changed. An
        /// argument of another type changes nothing and returns false.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is StlFileReaderOptions o)) {
                return false;
            }
            var changesMade = false;
            if (this.length != o.length) {
                this.Length = o.length;
                changesMade = true;
            }
            if (this.recreateFaces != o.recreateFaces) {
                this.RecreateFaces = o.recreateFaces;
                changesMade = true;
            }
            if (this.colorFaces != o.colorFaces) {
                this.ColorFaces = o.colorFaces;
                changesMade = true;
            }
            if (this.shapesAsSurfaces != o.shapesAsSurfaces) {
                this.ShapesAsSurfaces = o.shapesAsSurfaces;
                changesMade = true;
            }
            // The compound assignment always runs base.Equalise, even when a local change has
            // already set the flag.
            changesMade |= base.Equalise(o);
            return changesMade;
        }

        #endregion

        #region Overriden ISerializable

        /// <summary>
        /// Returns every type the application's known-object factory registers, for use as known
        /// types during deserialization.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }


        /// <inheritdoc />
        public override Guid GetTypeIdentifier() => TypeIdentifier;

        /// <summary>
        /// Factory for a default instance.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new StlFileReaderOptions();

        /// <summary>
        /// Factory that builds an instance from serialized data through the private reader
        /// constructor.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => reader => new StlFileReaderOptions(reader);

        public override Type[] GetKnownTypes() => new[] { typeof(StlFileReaderOptions) };

        /// <summary>
        /// Clone passes null copying infos, so it is the same as Copy(null).
        /// </summary>
        public override object Clone() => new StlFileReaderOptions(this);

        public override object Copy(CopyingInfos inInfos) => new StlFileReaderOptions(this, inInfos);

        protected override long WriteRaw(IWriter inWriter)
        {
            // The result is the running total of the values returned by each write, starting with
            // the base class's.
            long length = base.WriteRaw(inWriter);

            // Write order is Length, RecreateFaces, ColorFaces, ShapesAsSurfaces; both readers
            // depend on it.
            length += inWriter.WriteEnumAsByte<Length>(@"Length", (byte)this.length);
            length += inWriter.WriteBool(@"RecreateFaces", this.recreateFaces);
            length += inWriter.WriteBool(@"ColorFaces", this.colorFaces);
            length += inWriter.WriteBool(@"ShapesAsSurfaces", this.shapesAsSurfaces);

            return length;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Reads the base state first, matching WriteRaw, and then repeats the reader
            // constructor's field logic, so the two must be changed together.
            base.ReadRaw(inReader);

            this.length = (Length) inReader.ReadEnumAsByte(@"Length");
            this.recreateFaces = inReader.ReadBool(@"RecreateFaces");
            this.colorFaces = inReader.ReadBool(@"ColorFaces");
            if (inReader.FileVersion.IsBefore(1, 0, 40)) {
                this.shapesAsSurfaces = false;
            }
            else {
                this.shapesAsSurfaces = inReader.ReadBool(@"ShapesAsSurfaces");
            }
        }

        #endregion

    }
}
