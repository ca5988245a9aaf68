/*
 * Stores a set of positioning settings, four boolean flags and two lengths, as an undoable options
 * object. Each public setter passes the old value, the new value and an apply callback to the base
 * SetValue or SetLength with undo/redo management requested; the callback writes the field and
 * raises a property-changed notification. Instances persist either through DataContract
 * serialization of the attributed properties or through the named-key IWriter/IReader path in
 * WriteRaw, ReadRaw and the private reader constructor. Equals compares the fields, using a
 * tolerance for the doubles, and Equalise pulls differing values from another instance in through
 * the setters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Options;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Options
{
    /// <summary>
    /// The KnownType attribute names the static GetKnownType method, so the DataContract serializer
    /// asks the application's known-object factory for the registered types instead of relying on a
    /// fixed list.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class PositioningOptions : Base.Options.Options, IEquatable<PositioningOptions>
    {
        /// <summary>
        /// Constant GUID returned by GetTypeIdentifier; every instance reports the same value
        /// regardless of its settings.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("53C7B876-7EF8-4FA6-AB9F-320AE822D7ED");

        /// <summary>
        /// Backing fields are assigned directly by the constructors and ReadRaw, which produce no
        /// undo entry or notification; Equalise and outside callers change them through the
        /// property setters.
        /// </summary>
        private bool fixPositionDuringImport;

        private bool neverInTheGround;

        private bool inFrontOfYou;

        private double inFrontOfYouDistance;

        private double inFrontOfYouPartMaxDimension;

        private bool positioningAfterImport;

        [BooleanParameterType(Name = "PositioningOptions_FixPositionDuringImport", ResourceType = typeof(Resources))]
        [DataMember]
        public bool FixPositionDuringImport
        {
            get
            {
                return fixPositionDuringImport;
            }
            set
            {
                // The lambda is the apply step handed to SetValue: it assigns the field and raises
                // the change notification, while inManageUndoRedo: true asks the base class to
                // record the edit for undo/redo. The same pattern repeats in each setter below.
                SetValue(fixPositionDuringImport, value, e => { fixPositionDuringImport = e; OnPropertyChanged("FixPositionDuringImport", PropertyModifications.Value); }, "FixPositionDuringImport", inManageUndoRedo: true);
            }
        }

        [BooleanParameterType(Name = "PositioningOptions_NeverInTheGround", ResourceType = typeof(Resources))]
        [DataMember]
        public bool NeverInTheGround
        {
            get
            {
                return neverInTheGround;
            }
            set
            {
                SetValue(neverInTheGround, value, e => { neverInTheGround = e; OnPropertyChanged("NeverInTheGround", PropertyModifications.Value); }, "NeverInTheGround", inManageUndoRedo: true);
            }
        }

        [BooleanParameterType(Name = "PositioningOptions_InFrontOfYou", ResourceType = typeof(Resources))]
        [DataMember]
        public bool InFrontOfYou
        {
            get
            {
                return inFrontOfYou;
            }
            set
            {
                SetValue(inFrontOfYou, value, e => { inFrontOfYou = e; OnPropertyChanged("InFrontOfYou", PropertyModifications.Value); }, "InFrontOfYou", inManageUndoRedo: true);
            }
        }

        /// <summary>
        /// Length-typed parameter: the attribute adds a prompt resource key, and the setter goes
        /// through SetLength instead of the SetValue used by the boolean properties.
        /// </summary>
        [LengthParameterType(Name = "PositioningOptions_InFrontOfYouDistance", ResourceType = typeof(Resources), Prompt = "PositioningOptions_InFrontOfYouDistance_Prompt")]
        [DataMember]
        public double InFrontOfYouDistance
        {
            get
            {
                return inFrontOfYouDistance;
            }
            set
            {
                SetLength(inFrontOfYouDistance, value, e => { inFrontOfYouDistance = e; OnPropertyChanged("InFrontOfYouDistance", PropertyModifications.Value); }, "InFrontOfYouDistance", inManageUndoRedo: true);
            }
        }

        [LengthParameterType(Name = "PositioningOptions_InFrontOfYouPartMaxDimension", ResourceType = typeof(Resources), Prompt = "PositioningOptions_InFrontOfYouPartMaxDimension_Prompt")]
        [DataMember]
        public double InFrontOfYouPartMaxDimension
        {
            get
            {
                return inFrontOfYouPartMaxDimension;
            }
            set
            {
                SetLength(inFrontOfYouPartMaxDimension, value, e => { inFrontOfYouPartMaxDimension = e; OnPropertyChanged("InFrontOfYouPartMaxDimension", PropertyModifications.Value); }, "InFrontOfYouPartMaxDimension", inManageUndoRedo: true);
            }
        }

        [BooleanParameterType(Name = "PositioningOptions_PositioningAfterImport", ResourceType = typeof(Resources))]
        [DataMember]
        public bool PositioningAfterImport
        {
            get
            {
                return positioningAfterImport;
            }
            set
            {
                SetValue(positioningAfterImport, value, e => { positioningAfterImport = e; OnPropertyChanged("PositioningAfterImport", PropertyModifications.Value); }, "PositioningAfterImport", inManageUndoRedo: true);
            }
        }

        /// <summary>
        /// Defaults for a fresh instance: all four flags on, a distance of 0.7 and a maximum part
        /// dimension of 3.0. Fields are assigned directly, so no undo entry or change notification
        /// is produced.
        /// </summary>
        public PositioningOptions()
        {
            fixPositionDuringImport = true;
            neverInTheGround = true;
            inFrontOfYou = true;
            inFrontOfYouDistance = 0.7;
            inFrontOfYouPartMaxDimension = 3.0;
            positioningAfterImport = true;
        }

        /// <summary>
        /// Private, so it is reached only through the delegate from
        /// GetInstanciateWithReaderKnownObjectDelegate. The base constructor consumes its own data
        /// first, then the six values are read with the same keys and in the same order WriteRaw
        /// writes them; a key added to WriteRaw has to be added here and in ReadRaw as well.
        /// </summary>
        private PositioningOptions(IReader inReader)
            : base(inReader)
        {
            fixPositionDuringImport = inReader.ReadBool("FixPositionDuringImport");
            neverInTheGround = inReader.ReadBool("NeverInTheGround");
            inFrontOfYou = inReader.ReadBool("InFrontOfYou");
            inFrontOfYouDistance = inReader.ReadDouble("InFrontOfYouDistance");
            inFrontOfYouPartMaxDimension = inReader.ReadDouble("InFrontOfYouPartMaxDimension");
            positioningAfterImport = inReader.ReadBool("PositioningAfterImport");
        }

        public PositioningOptions(PositioningOptions inPositioningOptions)
            : this(inPositioningOptions, null)
        { }

        /// <summary>
        /// Copies the base state with the given CopyingInfos, which is null when reached through
        /// the one-argument constructor or Clone, then copies all six fields directly without
        /// notifications.
        /// </summary>
        public PositioningOptions(PositioningOptions inPositioningOptions, CopyingInfos inInfos)
            : base(inPositioningOptions, inInfos)
        {
            fixPositionDuringImport = inPositioningOptions.fixPositionDuringImport;
            neverInTheGround = inPositioningOptions.neverInTheGround;
            inFrontOfYou = inPositioningOptions.inFrontOfYou;
            inFrontOfYouDistance = inPositioningOptions.inFrontOfYouDistance;
            inFrontOfYouPartMaxDimension = inPositioningOptions.inFrontOfYouPartMaxDimension;
            positioningAfterImport = inPositioningOptions.positioningAfterImport;
        }

        public override string Title
        {
            get { return Resources.PositioningOptions_Title; }
        }

        public override string Descr
        {
            get { return Resources.PositioningOptions_Descr; }
        }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.positioning.options";
        }

        /// <summary>
        /// Any object that is not a PositioningOptions, null included, is unequal; otherwise the
        /// typed Equals does the field comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as PositioningOptions;

            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // The hash comes from object identity via RuntimeHelpers.GetHashCode rather than from
            // the fields, so it stays fixed while the settings are edited.
            return RuntimeHelpers.GetHashCode(this);
        }

        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            // Neither the command context nor the creation options are used; the generic editable
            // view model is built directly around this instance.
            return new EditableViewModel<PositioningOptions>(this);
        }

        /// <summary>
        /// Checks each field of this class in turn and returns false at the first difference, then
        /// defers to the base class for inherited state. The two lengths are compared with
        /// EqualsWithTol, so values differing by less than that tolerance count as equal.
        /// </summary>
        public bool Equals(PositioningOptions other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.fixPositionDuringImport != other.fixPositionDuringImport)
            {
                return false;
            }

            if (this.neverInTheGround != other.neverInTheGround)
            {
                return false;
            }

            if (this.inFrontOfYou != other.inFrontOfYou)
            {
                return false;
            }

            if (!this.inFrontOfYouDistance.EqualsWithTol(other.inFrontOfYouDistance))
            {
                return false;
            }

            if (!this.inFrontOfYouPartMaxDimension.EqualsWithTol(other.inFrontOfYouPartMaxDimension))
            {
                return false;
            }

            if (this.positioningAfterImport != other.positioningAfterImport)
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Makes this instance match inOther and reports whether anything changed. Each differing
        /// field is assigned through its public setter, so every change goes through undo/redo
        /// management and raises its notification; equal fields are left untouched. Returns false
        /// without changes when inOther is not a PositioningOptions.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var options = inOther as PositioningOptions;
            if (options == null)
            {
                return false;
            }

            var result = false;

            if (this.fixPositionDuringImport != options.fixPositionDuringImport)
            {
                this.FixPositionDuringImport = options.fixPositionDuringImport;
                result = true;
            }

            if (this.neverInTheGround != options.neverInTheGround)
            {
                this.NeverInTheGround = options.neverInTheGround;
                result = true;
            }

            if (this.inFrontOfYou != options.inFrontOfYou)
            {
                this.InFrontOfYou = options.inFrontOfYou;
                result = true;
            }

            if (!this.inFrontOfYouDistance.EqualsWithTol(options.inFrontOfYouDistance))
            {
                this.InFrontOfYouDistance = options.inFrontOfYouDistance;
                result = true;
            }

            if (!this.inFrontOfYouPartMaxDimension.EqualsWithTol(options.inFrontOfYouPartMaxDimension))
            {
                this.InFrontOfYouPartMaxDimension = options.inFrontOfYouPartMaxDimension;
                result = true;
            }

            if (this.positioningAfterImport != options.positioningAfterImport)
            {
                this.PositioningAfterImport = options.positioningAfterImport;
                result = true;
            }

            // Uses |= rather than a short-circuit test, so base.Equalise always runs even when a
            // field here already changed; the result is true if either level changed anything.
            result |= base.Equalise(options);

            return result;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Returns every type registered with the current application's known-object factory,
            // which the DataContract serializer then accepts as known types.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory delegate producing an instance with the constructor defaults.
            return () => new PositioningOptions();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Factory delegate that builds an instance straight from a reader through the private
            // reader constructor.
            return (reader) => new PositioningOptions(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { GetType() };
        }

        public override object Clone()
        {
            // Clone is the CopyingInfos copy with null infos.
            return new PositioningOptions(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new PositioningOptions(this, inInfos);
        }

        /// <summary>
        /// Calls the base writer first, then appends the six fields under fixed keys; the returned
        /// total is the base count plus each write's count. ReadRaw and the reader constructor read
        /// the same keys in this order.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            var result = base.WriteRaw(inWriter);

            result += inWriter.WriteBool("FixPositionDuringImport", fixPositionDuringImport);
            result += inWriter.WriteBool("NeverInTheGround", neverInTheGround);
            result += inWriter.WriteBool("InFrontOfYou", inFrontOfYou);
            result += inWriter.WriteDouble("InFrontOfYouDistance", inFrontOfYouDistance);
            result += inWriter.WriteDouble("InFrontOfYouPartMaxDimension", inFrontOfYouPartMaxDimension);
            result += inWriter.WriteBool("PositioningAfterImport", positioningAfterImport);

            return result;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Re-reads into an existing instance: the base part first, then the six fields in
            // WriteRaw's order, assigned directly without undo entries or notifications.
            base.ReadRaw(inReader);

            fixPositionDuringImport = inReader.ReadBool("FixPositionDuringImport");
            neverInTheGround = inReader.ReadBool("NeverInTheGround");
            inFrontOfYou = inReader.ReadBool("InFrontOfYou");
            inFrontOfYouDistance = inReader.ReadDouble("InFrontOfYouDistance");
            inFrontOfYouPartMaxDimension = inReader.ReadDouble("InFrontOfYouPartMaxDimension");
            positioningAfterImport = inReader.ReadBool("PositioningAfterImport");
        }
    }
}
