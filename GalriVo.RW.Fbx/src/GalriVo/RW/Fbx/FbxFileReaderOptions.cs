/*
 * Holds the reader options for FBX import; its one setting is the LimitDensity flag. That value
 * flows through several paths that must stay in step. The reader constructor and ReadRaw read the
 * "LimitDensity" key that WriteRaw writes, in each case after the base class data. The copy
 * constructors take the flag from the source. Equals and Equalise compare it before deferring to
 * the base class. The factory delegates, known-type list and type identifier let the serialization
 * framework create instances.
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
using GalriVo.Base.Options;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.RW.Fbx
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class FbxFileReaderOptions : Options, IEquatable<FbxFileReaderOptions>
    {
        #region Properties

        /// <summary>
        /// Starts false in the parameterless constructor.
        /// </summary>
        private bool limitDensity;

        [DataMember]
        public bool LimitDensity
        {
            get
            {
                return limitDensity;
            }
            set
            {
                // The field write and the change notification happen only inside the delegate
                // passed to SetValue, so the base class decides when the change is applied. The
                // property name string must match the one passed to OnPropertyChanged.
                SetValue(limitDensity, value, delegate (bool b)
                {
                    limitDensity = b;
                    OnPropertyChanged("LimitDensity", PropertyModifications.Value);
                }, "LimitDensity", true);
            }
        }

        #endregion Properties

        #region Constructors

        public FbxFileReaderOptions()
        {
            limitDensity = false;
        }

        /// <summary>
        /// Reached through the reader factory delegate. The base class reads its own data first,
        /// then the "LimitDensity" key, which must match the key used in WriteRaw.
        /// </summary>
        private FbxFileReaderOptions(IReader inReader)
            :
                base(inReader)
        {
            limitDensity = inReader.ReadBool("LimitDensity");
        }

        public FbxFileReaderOptions(FbxFileReaderOptions inFbxFileReaderOptions)
            :
                this(inFbxFileReaderOptions, null)
        {
        }

        /// <summary>
        /// inInfos is null when called through the single-argument copy constructor. The base class
        /// gets it unchanged.
        /// </summary>
        public FbxFileReaderOptions(FbxFileReaderOptions inFbxFileReaderOptions, CopyingInfos inInfos)
            :
                base(inFbxFileReaderOptions, inInfos)
        {
            limitDensity = inFbxFileReaderOptions.limitDensity;
        }

        #endregion Constructors

        #region Methods

        public override string Title
        {
            get
            {
                return Strings.Fbx;
            }
        }

        public override string Descr
        {
            get
            {
                return Strings.FbxFileReaderOptions_Descr;
            }
        }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.fbxfile.reader.options";
        }

        /// <summary>
        /// Returns false for null and for any other type; otherwise it defers to the typed Equals,
        /// which also compares the base state.
        /// </summary>
        public override bool Equals(object obj)
        {
            FbxFileReaderOptions other = obj as FbxFileReaderOptions;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }

        /// <summary>
        /// The hash comes from object identity, not LimitDensity, so it does not change when the
        /// flag is edited.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<FbxFileReaderOptions>(this);
        }

        public bool Equals(FbxFileReaderOptions other)
        {
            if (other == null)
            {
                return false;
            }

            if (limitDensity != other.limitDensity) { return false; }

            return base.Equals(other);
        }

        /// <summary>
        /// Copies the other instance's flag through the property setter rather than the field, so
        /// the setter's change notification applies. It returns true if this class or the base
        /// changed anything. Because "|=" is used, base.Equalise always runs.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            FbxFileReaderOptions other = inOther as FbxFileReaderOptions;
            if (other == null)
            {
                return false;
            }
            bool equalised = false;

            if (limitDensity != other.limitDensity)
            {
                LimitDensity = other.limitDensity;
                equalised = true;
            }

            equalised |= base.Equalise(other);
            return equalised;
        }

        /// <summary>
        /// The KnownType attribute on the class names this method by string, so renaming it breaks
        /// that lookup.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Returns the fixed GUID declared at the end of the class, the same value for every
        /// instance.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Used to create an instance with default values, with LimitDensity false.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate
            {
                return new FbxFileReaderOptions();
            };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new FbxFileReaderOptions(reader);
            };
        }

        /// <summary>
        /// Lists only this class, so the base class's known types are not added here.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[]
                    {
                        typeof(FbxFileReaderOptions)
                    };
        }

        /// <summary>
        /// Goes through the copy constructor with null copying info.
        /// </summary>
        public override object Clone()
        {
            return new FbxFileReaderOptions(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new FbxFileReaderOptions(this, inInfos);
        }

        #endregion Methods

        #region Serializable Members
        /// <summary>
        /// Writes the base data first, then the flag. The returned size adds the amount reported by
        /// the base write to that of the bool write.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteBool("LimitDensity", limitDensity);
            return size;
        }

        /// <summary>
        /// Reads in the same order WriteRaw writes: base data first, then the flag.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            limitDensity = inReader.ReadBool("LimitDensity");
        }
        #endregion Serializable Members

        #region TypeIdentifier

        private static readonly Guid TypeIdentifier = new Guid("096C36FC-EE8F-4549-B9A0-8B412A1B0916");

        #endregion TypeIdentifier
    }
}
