/*
 * Holds the application's general settings: start minimized, start with Windows, confirm on close,
 * stay on top, language, user name and display scale. Each setter goes through the inherited
 * SetValue with a delegate that writes the field and raises a Data property change, so edits take
 * part in the base class's undo/redo and modification tracking. WriteRaw writes this field set,
 * and both the reader constructor and ReadRaw read it back in the same order, giving older file
 * versions defaults for User and CurrentScale. Equals, Equalise, the copy constructor and Clone
 * all visit the same field set, so a new setting has to be added to each of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Options
{
    [DataContract, KnownType("GetKnownType")]
    public sealed class ApplicationGeneralOptions : Options, IEquatable<ApplicationGeneralOptions>
    {
        #region Fields
        private bool startsMinimized;
        private bool startsWithWindows;
        private bool confirmationWithClosing;
        private bool topMost;
        private Language currentLanguage;
        private string user;
        private Scale currentScale;
        /// <summary>
        /// Fixed identifier that GetTypeIdentifier returns for every instance of this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("89468F68-4145-4AD0-863E-FB0EBDF515DA");
        #endregion

        #region Properties

        [DataMember]
        [BooleanParameterType(Name = "ApplicationGeneralOptions_StartsMinimized", ResourceType = typeof(Resources))]
        public bool StartsMinimized
        {
            get { return startsMinimized; }
            set
            {
                // SetValue gets the current value, the new value and a delegate that stores the
                // field and raises a Data change. Equalise assigns through this property rather
                // than the field, so its updates also go through SetValue.
                SetValue(startsMinimized, value, b => { startsMinimized = b; OnPropertyChanged("StartsMinimized", PropertyModifications.Data); }, "StartsMinimized", true);
            }
        }

        [DataMember]
        [BooleanParameterType(Name = "ApplicationGeneralOptions_StartsWithWindows", ResourceType = typeof(Resources))]
        public bool StartsWithWindows
        {
            get { return startsWithWindows; }
            set
            {
                SetValue(startsWithWindows, value, b => { startsWithWindows = b; OnPropertyChanged("StartsWithWindows", PropertyModifications.Data); }, "StartsWithWindows", true);
            }
        }

        [DataMember]
        [BooleanParameterType(Name = "ApplicationGeneralOptions_ConfirmationWithClosing", ResourceType = typeof(Resources))]
        public bool ConfirmationWithClosing
        {
            get { return confirmationWithClosing; }
            set
            {
                SetValue(confirmationWithClosing, value, b => { confirmationWithClosing = b; OnPropertyChanged("ConfirmationWithClosing", PropertyModifications.Data); }, "ConfirmationWithClosing", true);
            }
        }

        [DataMember]
        [BooleanParameterType(Name = "ApplicationGeneralOptions_AlwaysVisible", ResourceType = typeof(Resources))]
        public bool TopMost
        {
            get { return topMost; }
            set
            {
                SetValue(topMost, value, b => { topMost = b; OnPropertyChanged("TopMost", PropertyModifications.Data); }, "TopMost", true);
            }
        }

        [DataMember]
        [LanguageParameterType(Name = "ApplicationGeneralOptions_Language", ResourceType = typeof(Resources))]
        public Language CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                SetValue(currentLanguage, value, e => { currentLanguage = e; OnPropertyChanged("CurrentLanguage", PropertyModifications.Data); }, "CurrentLanguage", true);
            }
        }

        /// <summary>
        /// Computed on each read from currentLanguage through LanguageHelper. It has no backing
        /// field, is not a DataMember and is not written by WriteRaw.
        /// </summary>
        public string CurrentLanguageDescr
        {
            get { return LanguageHelper.GetDescription(currentLanguage); }
        }

        [DataMember]
        [StringParameterType(Name = "ApplicationGeneralOptions_User", ResourceType = typeof(Resources), Prompt = "ApplicationGeneralOptions_User_Prompt")]
        public string User
        {
            get { return user; }
            set
            {
                SetValue(user, value, b => { user = b; OnPropertyChanged("User", PropertyModifications.Data); }, "User", true);
            }
        }

        /// <summary>
        /// EmitDefaultValue = true makes the data-contract serializer write this member even when
        /// it holds its default. DefaultValue names HundredPercent, the same value that the
        /// constructors and old-file reads fall back to.
        /// </summary>
        [DataMember(EmitDefaultValue = true), System.ComponentModel.DefaultValue(Scale.HundredPercent)]
        [EnumByteParameterType(Name = "ApplicationGeneralOptions_Scale", ResourceType = typeof(Resources), EnumType = typeof(Scale))]
        public Scale CurrentScale
        {
            get { return currentScale; }
            set
            {
                SetValue(currentScale, value, b => { currentScale = b; OnPropertyChanged("CurrentScale", PropertyModifications.Data); }, "CurrentScale", true);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Defaults for a fresh instance: only ConfirmationWithClosing starts true, the language is
        /// Fr, the scale is HundredPercent and no user is set. The base constructor has already set
        /// Modification to None and stamped LastModificationDate with the current UTC time.
        /// </summary>
        public ApplicationGeneralOptions()
        {
            startsMinimized = false;
            startsWithWindows = false;
            confirmationWithClosing = true;
            topMost = false;
            currentLanguage = Language.Fr;
            currentScale = Scale.HundredPercent;
            user = null;
        }

        /// <summary>
        /// Reached through the delegate from GetInstanciateWithReaderKnownObjectDelegate. The base
        /// reads its own part first, then the fields are read in exactly the order WriteRaw writes
        /// them. This body duplicates ReadRaw, so the two must change together.
        /// </summary>
        private ApplicationGeneralOptions(IReader inReader)
            : base(inReader)
        {
            startsMinimized = inReader.ReadBool("StartsMinimized");
            startsWithWindows = inReader.ReadBool("StartsWithWindows");
            confirmationWithClosing = inReader.ReadBool("ConfirmationWithClosing");
            topMost = inReader.ReadBool("TopMost");
            currentLanguage = (Language)inReader.ReadEnumAsByte("CurrentLanguage");
            // For files before 1.0.17, no User value is read and the user stays null.
            if(inReader.FileVersion.IsBefore(1,0,17))
                user = null;
            else
                user = inReader.ReadString("User");

            // In the same way, files before 1.0.18 get HundredPercent instead of a read scale. A
            // 1.0.17 file therefore yields a user but the default scale.
            if (inReader.FileVersion.IsBefore(1, 0, 18))
                currentScale = Scale.HundredPercent;
            else
                currentScale = (Scale)inReader.ReadEnumAsByte("CurrentScale");
        }

        public ApplicationGeneralOptions(ApplicationGeneralOptions inApplicationGeneralOptions)
            : this(inApplicationGeneralOptions, null)
        {
        }

        /// <summary>
        /// Copies every field straight into the backing fields and bypasses the setters, so
        /// building a copy records no undo step and raises no property change. The one-argument
        /// overload passes null copying infos.
        /// </summary>
        public ApplicationGeneralOptions(ApplicationGeneralOptions inApplicationGeneralOptions, CopyingInfos inInfos)
            : base(inApplicationGeneralOptions, inInfos)
        {
            startsMinimized = inApplicationGeneralOptions.startsMinimized;
            startsWithWindows = inApplicationGeneralOptions.startsWithWindows;
            confirmationWithClosing = inApplicationGeneralOptions.confirmationWithClosing;
            topMost = inApplicationGeneralOptions.topMost;
            currentLanguage = inApplicationGeneralOptions.currentLanguage;
            currentScale = inApplicationGeneralOptions.currentScale;
            user = inApplicationGeneralOptions.user;
        }
        #endregion

        #region IRevision

        public override string Title
        {
            get { return Resources.ApplicationGeneralOptions_Title; }
        }

        public override string Descr
        {
            get { return Resources.ApplicationGeneralOptions_Descr; }
        }
        #endregion

        #region Options Members

        #region GetImageResourceName
        protected override string GetImageResourceName()
        {
            return @"GalriVo.Base.Images.application.general.options";
        }
        #endregion
        #endregion

        #region IEquatable Members

        /// <summary>
        /// Any object that is not an ApplicationGeneralOptions becomes null here, and the typed
        /// Equals then returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ApplicationGeneralOptions);
        }

        public override int GetHashCode()
        {
            // The hash comes from object identity, not from the fields that Equals compares.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion


        #region IViewModelProvider Members
        /// <summary>
        /// Both arguments are ignored, and the view model wraps this instance itself rather than a
        /// copy.
        /// </summary>
        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<ApplicationGeneralOptions>(this);
        }
        #endregion

        #region Equatable<ApplicationGeneralOptions>

        /// <summary>
        /// Compares every setting field, with the user compared by ordinal string equality where
        /// two nulls match. It then hands over to Options.Equals(Options), the overload chosen for
        /// this argument, which compares LastModificationDate within a tolerance.
        /// </summary>
        public bool Equals(ApplicationGeneralOptions other)
        {
            if (other == null) return false;
            if (startsMinimized != other.startsMinimized) return false;
            if (startsWithWindows != other.startsWithWindows) return false;
            if (confirmationWithClosing != other.confirmationWithClosing) return false;
            if (topMost != other.topMost) return false;
            if (currentLanguage != other.currentLanguage) return false;
            if (currentScale != other.currentScale) return false;
            if (!string.Equals(user, other.user)) return false;
            return base.Equals(other);
        }
        #endregion

        #region Equalizable


        /// <summary>
        /// Brings this instance in line with another one, field by field. Changed values are
        /// assigned through the public properties, so each goes through SetValue like a user edit,
        /// and unchanged ones are left alone. Returns true if any field here differed or the base
        /// Equalise reports a change; returns false at once for null or a different type.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            ApplicationGeneralOptions other = inOther as ApplicationGeneralOptions;
            if (other == null) return false;
            bool aChanged = false;

            if (startsMinimized != other.startsMinimized)
            {
                StartsMinimized = other.startsMinimized; aChanged = true;
            }
            if (startsWithWindows != other.startsWithWindows)
            {
                StartsWithWindows = other.startsWithWindows; aChanged = true;
            }
            if (confirmationWithClosing != other.confirmationWithClosing)
            {
                ConfirmationWithClosing = other.confirmationWithClosing; aChanged = true;
            }
            if (topMost != other.topMost)
            {
                TopMost = other.topMost; aChanged = true;
            }
            if (currentLanguage != other.currentLanguage)
            {
                CurrentLanguage = other.currentLanguage; aChanged = true;
            }

            if (currentScale != other.currentScale)
            {
                CurrentScale = other.currentScale; aChanged = true;
            }

            if (!string.Equals(user, other.user))
            {
                User = other.user; aChanged = true;
            }
            
            // The base runs even when nothing above changed, and |= keeps a true from either side.
            aChanged |= base.Equalise(other);
            return aChanged;
        }
        #endregion

        #region IKnownObject Members

        /// <summary>
        /// Named by the KnownType attribute on the class. The data-contract serializer calls this
        /// static method to learn the extra types it may meet, here every type that the current
        /// KnownObjectFactory lists.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Factories used by the known-object machinery: this one yields a default instance, and
        /// the next one builds from a reader through the private constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ApplicationGeneralOptions();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new ApplicationGeneralOptions(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(ApplicationGeneralOptions) , typeof(Language)};
        }
        #endregion

        #region Clonable

        /// <summary>
        /// Clone copies through the one-argument constructor and so passes null copying infos,
        /// while Copy forwards the caller's infos.
        /// </summary>
        public override object Clone()
        {
            return new ApplicationGeneralOptions(this);
        }
        #endregion

        #region Copyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new ApplicationGeneralOptions(this, inInfos);
        }
        #endregion

        #region Writable & Readable
        /// <summary>
        /// The layout is the base data first, then the fields in this order, and the reader
        /// constructor and ReadRaw read it back in the same order. The returned length is the sum
        /// of what the base and each write report.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long aLen = base.WriteRaw(inWriter);
            aLen += inWriter.WriteBool("StartsMinimized", startsMinimized);
            aLen += inWriter.WriteBool("StartsWithWindows", startsWithWindows);
            aLen += inWriter.WriteBool("ConfirmationWithClosing", confirmationWithClosing);
            aLen += inWriter.WriteBool("TopMost", topMost);
            aLen += inWriter.WriteEnumAsByte<Language>("CurrentLanguage", (byte) currentLanguage);
            aLen += inWriter.WriteString("User", ref user);
            aLen += inWriter.WriteEnumAsByte<Scale>("CurrentScale", (byte)currentScale);
            return aLen;
        }

        /// <summary>
        /// Fills an existing instance from a reader by assigning fields directly, so no setter,
        /// undo step or change notification is involved. Keep it matching the reader constructor
        /// and WriteRaw.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            startsMinimized = inReader.ReadBool("StartsMinimized");
            startsWithWindows = inReader.ReadBool("StartsWithWindows");
            confirmationWithClosing = inReader.ReadBool("ConfirmationWithClosing");
            topMost = inReader.ReadBool("TopMost");
             currentLanguage = (Language)inReader.ReadEnumAsByte("CurrentLanguage");
            if (inReader.FileVersion.IsBefore(1, 0, 17))
                user = null;
            else
                user = inReader.ReadString("User");

            if (inReader.FileVersion.IsBefore(1, 0, 18))
                currentScale = Scale.HundredPercent;
            else
                currentScale = (Scale)inReader.ReadEnumAsByte("CurrentScale");
        }
        #endregion
    }
}
