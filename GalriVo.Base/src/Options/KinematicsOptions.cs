/*
 * Holds a single drive kinematic mode as an options object and moves it through every path the
 * Options base offers: data-contract serialization, the IWriter/IReader byte stream, copying,
 * cloning and equalising. A new instance starts at DriveKinematicMode.All. The reader constructor
 * and ReadRaw read fields in the same order WriteRaw writes them: base state first, then the mode
 * as one byte. The known-object members report a fixed type identifier and factory delegates, so
 * the type can be rebuilt empty or from a reader. Edits made through the property or Equalise go
 * through SetValue, while constructors and ReadRaw assign the field directly.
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
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Options
{
    /// <summary>
    /// Kinematics options.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class KinematicsOptions : Options, IEquatable<KinematicsOptions>
    {
        #region Private Attributes

        /// <summary>
        /// Fixed identity returned by GetTypeIdentifier. It must stay the same for this class to
        /// keep being recognised as the same known object.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("06A9905D-EBF1-4BCF-BD60-16CFE67C924B");

        /// <summary>
        /// Backing field. Constructors and ReadRaw set it directly, bypassing SetValue and the
        /// change notification.
        /// </summary>
        private DriveKinematicMode driveKinematicMode;
        #endregion

        #region Properties

        [DataMember]
        public DriveKinematicMode DriveKinematicMode
        {
            get { return this.driveKinematicMode; }
            set
            {
                // The field is assigned, and the Data change is raised, only inside the callback
                // handed to SetValue together with the old and new values and the property name.
                this.SetValue(this.driveKinematicMode, value,
                    delegate (DriveKinematicMode e)
                   {
                       this.driveKinematicMode = e;
                       this.OnPropertyChanged("DriveKinematicMode", PropertyModifications.Data);
                   },
                   "DriveKinematicMode", true);
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicsOptions"/> class.
        /// </summary>
        public KinematicsOptions()
        {
            // Default for new instances. Data-contract deserialization does not run this
            // constructor.
            this.driveKinematicMode = DriveKinematicMode.All;
        }

        /// <summary>
        /// Used by the reader delegate. The base reads its own fields first, so the read order
        /// matches WriteRaw.
        /// </summary>
        private KinematicsOptions(IReader inReader)
            : base(inReader)
        {
            // The byte is cast straight to the enum, and the cast does not check that it names a
            // defined member.
            this.driveKinematicMode = (DriveKinematicMode)inReader.ReadEnumAsByte("DriveKinematicMode");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicsOptions"/> class.
        /// </summary>
        /// <param name="inKinematicsOptions">The in options.</param>
        public KinematicsOptions(KinematicsOptions inKinematicsOptions)
            : this(inKinematicsOptions, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicsOptions"/> class.
        /// </summary>
        /// <param name="inKinematicsOptions">The in options.</param>
        public KinematicsOptions(KinematicsOptions inKinematicsOptions, CopyingInfos inInfos)
            : base(inKinematicsOptions, inInfos)
        {
            // Copies the mode directly. The one-argument constructor reaches here with null
            // CopyingInfos.
            this.driveKinematicMode = inKinematicsOptions.driveKinematicMode;
        }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.handused.bothhands";
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var other = obj as KinematicsOptions;
            if (other == null) return false;
            // Any non-KinematicsOptions, including null, gives false before the typed comparison
            // runs.
            return this.Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region IEquatable<KinematicsOptions> Members

        public bool Equals(KinematicsOptions other)
        {
            if (other == null) return false;
            // Compares the mode first and only consults base state when the modes match.
            if (this.driveKinematicMode != other.driveKinematicMode) return false;
            return base.Equals(other);
        }

        #endregion

        #region IEqualizable

        /// <summary>
        /// Makes this instance match inOther and reports whether anything changed. Given any other
        /// type, it returns false and changes nothing.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as KinematicsOptions;
            if (other == null) return false;
            bool modified = false;
            if (this.driveKinematicMode != other.driveKinematicMode)
            {
                // Goes through the property, not the field, so the SetValue path and change
                // notification run for this edit.
                this.DriveKinematicMode = other.driveKinematicMode;
                modified = true;
            }
            // Uses |= rather than ||, so base.Equalise always runs even when the mode already
            // changed.
            modified |= base.Equalise(other);
            return modified;
        }
        #endregion

        #region IKnownObjectable Members

        /// <summary>
        /// Named by the KnownType attribute on the class, so the data-contract serializer accepts
        /// every type the application's known-object factory lists.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory for an empty instance, which carries the default mode All.
            return () => new KinematicsOptions();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Factory that rebuilds an instance from a reader through the private reader
            // constructor.
            return reader => new KinematicsOptions(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(KinematicsOptions) };
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            // Same as Copy with null CopyingInfos, through the one-argument copy constructor.
            return new KinematicsOptions(this);
        }

        #endregion

        #region ICopiable members

        public override object Copy(CopyingInfos inInfos)
        {
            return new KinematicsOptions(this, inInfos);
        }
        #endregion

        #region IWritable Members

        /// <summary>
        /// Returns the running total of what the base and the enum byte writes report. The write
        /// order must match the reader constructor and ReadRaw.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            var totalWritten = base.WriteRaw(inWriter);
            totalWritten += inWriter.WriteEnumAsByte<DriveKinematicMode>("DriveKinematicMode", (byte)this.driveKinematicMode);
            return totalWritten;
        }

        #endregion

        #region IReadable Members

        protected override void ReadRaw(IReader inReader)
        {
            // Base fields come first, mirroring WriteRaw, then the mode byte is assigned without
            // notification.
            base.ReadRaw(inReader);
            this.driveKinematicMode = (DriveKinematicMode)inReader.ReadEnumAsByte("DriveKinematicMode");
        }

        #endregion
    }
}
