/*
 * Holds the descriptive tags of one track, such as title, band, album, year, track number and
 * tempo, as an editable object serialized through data contracts. Each public property reads its
 * field directly and writes through the base class's SetValue, handing it a delegate that stores
 * the value and raises the property-changed notification. Equals compares every field and then
 * defers to the base comparison. Equalise copies each differing field from another TrackData
 * through those same setters and reports whether anything changed. The copy constructor backs
 * Clone, and the known-type members let the serializer and the known-object factory create the
 * type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Data
{
    /// <summary>
    ///     Describe a track.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class TrackData : ObjectInEditable, ITrackData, IEquatable<TrackData>
    {
        #region Fields
        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier; because it is static and readonly, all
        /// instances report the same value.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("93131355-71EE-4B10-8285-2D8566B1439E");

        /// <summary>
        /// Twelve string fields and three int fields hold the tags. Equals, Equalise and the copy
        /// constructor each list all fifteen, so a new field must be added to all three to be
        /// compared, copied and cloned.
        /// </summary>
        private string title;

        private string subtitle;

        /// <summary>
        /// Year, track number and tempo are plain ints. 0 is both the value set by the constructors
        /// and the default that EmitDefaultValue = false leaves out of serialized output.
        /// </summary>
        private int year;

        private int trackId;

        private string publisher;

        private string genre;

        private string fileOwner;

        private string encoder;

        private string encodingSettings;

        private string customText;

        private string copyright;

        private string conductor;

        private string band;

        private string album;

        private int beatsPerMinute;
        #endregion

        #region Properties
        #region ITitleProvider Members

        /// <summary>
        ///     Gets the title of the track.
        /// </summary>
        [StringParameterType(Name = "TrackData_Title", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Title
        {
            get { return title; }
            // The setter never writes the field itself. It passes SetValue the current value, the
            // new value, the property name and a delegate, and only that delegate assigns title
            // and raises the Title notification. Writing the field directly, as the constructors
            // do, therefore bypasses both.
            set { SetValue(title, value, v => { title = v; OnPropertyChanged("Title"); }, "Title"); }
        }

        /// <summary>
        ///     Gets the subtitle of the track.
        /// </summary>
        [StringParameterType(Name = "TrackData_Subtitle", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Subtitle
        {
            get { return subtitle; }
            set { SetValue(subtitle, value, v => { subtitle = v; OnPropertyChanged("Subtitle"); }, "Subtitle"); }
        }

        /// <summary>
        ///     Gets the year of recording or production of the track.
        /// </summary>
        [YearParameterType(Name = "TrackData_Year", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public int Year
        {
            get { return year; }
            // Same pattern as Title but with an int. The literal name strings given to SetValue
            // and OnPropertyChanged are not checked by the compiler, so renaming the property
            // leaves them unchanged.
            set { SetValue(year, value, v => { year = v; OnPropertyChanged("Year"); }, "Year"); }
        }

        /// <summary>
        ///     Gets the track identifier (track number).
        /// </summary>
        [IntegerParameterType(Name = "TrackData_TrackId", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public int TrackId
        {
            get { return trackId; }
            // TrackId is written through SetValue like the strings, and the setter applies no
            // lower or upper bound before that call.
            set { SetValue(trackId, value, v => { trackId = v; OnPropertyChanged("TrackId"); }, "TrackId"); }
        }

        /// <summary>
        ///     Gets the publisher of the track.
        /// </summary>
        [StringParameterType(Name = "TrackData_Publisher", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Publisher
        {
            get { return publisher; }
            set { SetValue(publisher, value, v => { publisher = v; OnPropertyChanged("Publisher"); }, "Publisher"); }
        }

        /// <summary>
        ///     Gets the genre of the track.
        /// </summary>
        [StringParameterType(Name = "TrackData_Genre", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Genre
        {
            get { return genre; }
            set { SetValue(genre, value, v => { genre = v; OnPropertyChanged("Genre"); }, "Genre"); }
        }

        /// <summary>
        ///     Gets the name of the file owners or licensee.
        /// </summary>
        [StringParameterType(Name = "TrackData_FileOwner", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string FileOwner
        {
            get { return fileOwner; }
            set { SetValue(fileOwner, value, v => { fileOwner = v; OnPropertyChanged("FileOwner"); }, "FileOwner"); }
        }

        /// <summary>
        ///     Gets the software used for encoding or ripping of the track.
        /// </summary>
        [StringParameterType(Name = "TrackData_Encoder", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Encoder
        {
            get { return encoder; }
            set { SetValue(encoder, value, v => { encoder = v; OnPropertyChanged("Encoder"); }, "Encoder"); }
        }

        /// <summary>
        ///     Gets the parameters used with encoder.
        /// </summary>
        [StringParameterType(Name = "TrackData_EncodingSettings", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string EncodingSettings
        {
            get { return encodingSettings; }
            set
            {
                // The delegate is split across lines here but keeps the order used by every
                // setter: assign the field first, then raise the notification for the matching
                // name.
                SetValue(encodingSettings, value, v => { encodingSettings = v; OnPropertyChanged("EncodingSettings"); },
                         "EncodingSettings");
            }
        }

        /// <summary>
        ///     Gets the custom text.
        /// </summary>
        [StringParameterType(Name = "TrackData_CustomText", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string CustomText
        {
            get { return customText; }
            set { SetValue(customText, value, v => { customText = v; OnPropertyChanged("CustomText"); }, "CustomText"); }
        }

        /// <summary>
        ///     Gets the copyright notice text.
        /// </summary>
        [StringParameterType(Name = "TrackData_Copyright", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Copyright
        {
            get { return copyright; }
            set { SetValue(copyright, value, v => { copyright = v; OnPropertyChanged("Copyright"); }, "Copyright"); }
        }

        /// <summary>
        ///     Gets the conductor.
        /// </summary>
        [StringParameterType(Name = "TrackData_Conductor", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Conductor
        {
            get { return conductor; }
            set { SetValue(conductor, value, v => { conductor = v; OnPropertyChanged("Conductor"); }, "Conductor"); }
        }

        /// <summary>
        ///     Gets the name of the artist or band.
        /// </summary>
        [StringParameterType(Name = "TrackData_Band", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Band
        {
            get { return band; }
            set { SetValue(band, value, v => { band = v; OnPropertyChanged("Band"); }, "Band"); }
        }

        /// <summary>
        ///     Gets the name of the album.
        /// </summary>
        [StringParameterType(Name = "TrackData_Album", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Album
        {
            get { return album; }
            set { SetValue(album, value, v => { album = v; OnPropertyChanged("Album"); }, "Album"); }
        }

        /// <summary>
        ///     Gets the beats per minute.
        /// </summary>
        [IntegerParameterType(Name = "TrackData_BeatsPerMinute", ResourceType = typeof(Properties.Resources), Increment = 1)]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public int BeatsPerMinute
        {
            get { return beatsPerMinute; }
            set
            {
                // Increment = 1 is given to the integer parameter attribute above. The setter
                // itself adds no range check before calling SetValue, so zero or negative tempos
                // reach it as given.
                SetValue(beatsPerMinute, value, v => { beatsPerMinute = v; OnPropertyChanged("BeatsPerMinute"); },
                         "BeatsPerMinute");
            }
        }
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="TrackData" /> class.
        /// </summary>
        public TrackData()
        {
            // Fields are assigned directly rather than through the properties, so construction
            // makes no SetValue call and raises no change notification. The explicit nulls and
            // zeros match the values the runtime would give anyway.
            title = null;
            subtitle = null;
            year = 0;
            trackId = 0;
            publisher = null;
            genre = null;
            fileOwner = null;
            encoder = null;
            encodingSettings = null;
            customText = null;
            copyright = null;
            conductor = null;
            band = null;
            album = null;
            beatsPerMinute = 0;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TrackData" /> class.
        /// </summary>
        public TrackData(IEditable inEditable) : base(inEditable)
        {
            // Hands inEditable to the base and starts every tag empty, exactly as the
            // parameterless constructor does. The two blocks must be kept in step if a field is
            // given a non-default starting value.
            title = null;
            subtitle = null;
            year = 0;
            trackId = 0;
            publisher = null;
            genre = null;
            fileOwner = null;
            encoder = null;
            encodingSettings = null;
            customText = null;
            copyright = null;
            conductor = null;
            band = null;
            album = null;
            beatsPerMinute = 0;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TrackData" /> class.
        /// </summary>
        public TrackData(TrackData inTrackData) : base(inTrackData)
        {
            // Copies every field directly after the base copy, so the new instance raises no
            // notifications. Strings are immutable, so sharing their references with the source is
            // enough. A null inTrackData fails with a NullReferenceException here unless the base
            // constructor has already thrown.
            title = inTrackData.title;
            subtitle = inTrackData.subtitle;
            year = inTrackData.year;
            trackId = inTrackData.trackId;
            publisher = inTrackData.publisher;
            genre = inTrackData.genre;
            fileOwner = inTrackData.fileOwner;
            encoder = inTrackData.encoder;
            encodingSettings = inTrackData.encodingSettings;
            customText = inTrackData.customText;
            copyright = inTrackData.copyright;
            conductor = inTrackData.conductor;
            band = inTrackData.band;
            album = inTrackData.album;
            beatsPerMinute = inTrackData.beatsPerMinute;
        }

        #endregion

        #region IEquatable<TrackData> Members
        public override string ToString()
        {
            // Returns the title as it is, which is null for a new track, so callers that format
            // the result must allow for null.
            return title;
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null both for a null argument and for any other type, and the
            // typed Equals returns false for null, so comparisons across types are simply unequal.
            return Equals(obj as TrackData);
        }

        public override int GetHashCode()
        {
            // The hash comes from the object's runtime identity through RuntimeHelpers, not from
            // any field. It stays the same while properties are edited, and two distinct instances
            // with the same tags usually get different values.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// The KnownType attribute on the class names this method, so the data contract serializer
        /// finds it by this exact name. It must stay static and parameterless and return
        /// IEnumerable&lt;Type&gt;, and renaming it breaks serialization. The types come from the
        /// current application context's known-object factory, so that context must be set before
        /// serialization runs.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IEquatable<TrackData> Members

        public bool Equals(TrackData other)
        {
            // A null other ends the comparison at once and is never equal.
            if (other == null)
            {
                //	Object is not a track.
                return false;
            }

            // Strings use current-culture comparison, so the result can vary with the thread's
            // culture. string.Equals treats two nulls as equal and a null against any string as
            // unequal. Checks stop at the first differing field.
            if (string.Equals(title, other.title, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (string.Equals(subtitle, other.subtitle, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            // Ints compare by value. For example, year 0 against 0 passes, while trackId 3 against
            // 4 returns false at once.
            if (year != other.year)
            {
                return false;
            }
            if (trackId != other.trackId)
            {
                return false;
            }
            if (string.Equals(publisher, other.publisher, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (string.Equals(genre, other.genre, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (string.Equals(fileOwner, other.fileOwner, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (string.Equals(encoder, other.encoder, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (string.Equals(encodingSettings, other.encodingSettings, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (string.Equals(customText, other.customText, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (string.Equals(copyright, other.copyright, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (string.Equals(conductor, other.conductor, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (string.Equals(band, other.band, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (string.Equals(album, other.album, StringComparison.CurrentCulture) == false)
            {
                return false;
            }
            if (beatsPerMinute != other.beatsPerMinute)
            {
                return false;
            }

            // The base comparison is reached only when all fifteen tags match, so both the tags
            // and the base state must agree for the result to be true.
            return base.Equals(other);
        }

        #endregion

        #region IEqualisable Members
        public override bool Equalise(object inOther)
        {
            //	We need to have the isEqualised tag as, even if we have got a success when an element
            //	is set, another failure might happens over the whole equalisation.
            //	However, we need to avoid trigger the equalised event when there is no change.
            //	That's why, when we set an element, we set the isEqualised to true but we don't trigger
            //	the event.
            //	Note that we might also simply trigger the event in the setting methods, but this might
            //	lead to many events instead of one.
            TrackData TrackData = inOther as TrackData;
            // A null or non-TrackData source is not an error: the method returns false without
            // touching any field.
            if (TrackData == null)
            {
                return false;
            }
            // Records whether any field was copied. It is only ever set to true, so a single
            // differing field is enough for a true result.
            bool isEqualised = false;

            // Each field is compared the same way Equals compares it, and only when it differs is
            // it copied through its public property, so the change goes through SetValue and
            // raises its notification. Example: if the source differs only in genre, only the
            // Genre setter runs and the method returns true. Identical tracks run no setter and
            // return false.
            if (string.Equals(title, TrackData.title, StringComparison.CurrentCulture) == false)
            {
                Title = TrackData.title;
                isEqualised = true;
            }
            if (string.Equals(subtitle, TrackData.subtitle, StringComparison.CurrentCulture) == false)
            {
                Subtitle = TrackData.subtitle;
                isEqualised = true;
            }
            if (year != TrackData.year)
            {
                Year = TrackData.year;
                isEqualised = true;
            }
            if (trackId != TrackData.trackId)
            {
                TrackId = TrackData.trackId;
                isEqualised = true;
            }
            if (string.Equals(publisher, TrackData.publisher, StringComparison.CurrentCulture) == false)
            {
                Publisher = TrackData.publisher;
                isEqualised = true;
            }
            if (string.Equals(genre, TrackData.genre, StringComparison.CurrentCulture) == false)
            {
                Genre = TrackData.genre;
                isEqualised = true;
            }
            if (string.Equals(fileOwner, TrackData.fileOwner, StringComparison.CurrentCulture) == false)
            {
                FileOwner = TrackData.fileOwner;
                isEqualised = true;
            }
            if (string.Equals(encoder, TrackData.encoder, StringComparison.CurrentCulture) == false)
            {
                Encoder = TrackData.encoder;
                isEqualised = true;
            }
            if (string.Equals(encodingSettings, TrackData.encodingSettings, StringComparison.CurrentCulture) == false)
            {
                EncodingSettings = TrackData.encodingSettings;
                isEqualised = true;
            }
            if (string.Equals(customText, TrackData.customText, StringComparison.CurrentCulture) == false)
            {
                CustomText = TrackData.customText;
                isEqualised = true;
            }
            if (string.Equals(copyright, TrackData.copyright, StringComparison.CurrentCulture) == false)
            {
                Copyright = TrackData.copyright;
                isEqualised = true;
            }
            if (string.Equals(conductor, TrackData.conductor, StringComparison.CurrentCulture) == false)
            {
                Conductor = TrackData.conductor;
                isEqualised = true;
            }
            if (string.Equals(band, TrackData.band, StringComparison.CurrentCulture) == false)
            {
                Band = TrackData.band;
                isEqualised = true;
            }
            if (string.Equals(album, TrackData.album, StringComparison.CurrentCulture) == false)
            {
                Album = TrackData.album;
                isEqualised = true;
            }
            if (beatsPerMinute != TrackData.beatsPerMinute)
            {
                BeatsPerMinute = TrackData.beatsPerMinute;
                isEqualised = true;
            }

            // Returns true when at least one of the fifteen tags was copied from the source.
            return isEqualised;
        }
        #endregion

        #region IIdentifiable Members
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        #endregion

        #region IKnownObject Members

        /// <summary>
        ///     Gets the instanciate delegate for the object.
        /// </summary>
        /// <returns>The instanciate delegate for the object.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory builds an instance with the parameterless constructor, so it is bound to
            // no editable and every tag is empty.
            return () => new TrackData();
        }

        /// <summary>
        ///     Gets the types that can be serialized by a serializer.
        /// </summary>
        /// <returns>The types that can be serialized.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This method build a array containing all the know types. It is then safe.")]
        public override Type[] GetKnownTypes()
        {
            // Builds a new one-element array on each call, so a caller may modify it without
            // affecting later calls. The array lists only TrackData itself.
            return new[]
                       {
                           typeof (TrackData)
                       };
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            // Cloning goes through the copy constructor, so the clone holds the same tag values
            // plus whatever the base copy constructor carries over.
            return new TrackData(this);
        }

        #endregion
    }
}
