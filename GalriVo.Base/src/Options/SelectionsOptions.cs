/*
 * Holds selection settings: which hand selects, five selection colors, vibration, three mouse
 * sensitivity factors and a reverse-rotation flag. The program's binary reader/writer format and
 * data-contract serialization both carry these values. Every public setter sends its change
 * through the inherited SetValue with a callback that stores the field and raises a Data change
 * notification, while the Raw setters write only the field. The reader constructor and ReadRaw
 * consume fields in the order WriteRaw emits them and fill defaults for fields that older file
 * versions lack. Equals and Equalise walk the same field list: Equals compares, and Equalise pulls
 * differing values in through the setters.
 */
namespace GalriVo.Base.Options
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Editables;
    using GalriVo.Base.Geometry;
    using GalriVo.Base.UI;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.UI.ViewModels;
    using GalriVo.Base.Commands;
    using GalriVo.Base.Actions;
    using GalriVo.Base.Extensions;
    using System.Runtime.CompilerServices;
    using GalriVo.Base.Context;
    using GalriVo.Base.Types;

    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SelectionsOptions : Options, IEquatable<SelectionsOptions>
    {
        /// <summary>
        /// Fixed identity of this type, returned by GetTypeIdentifier next to the factory delegates
        /// that build instances with or without a reader.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("0796BC91-0735-4378-B4FE-4A4FE7EE431E");

        #region Private Fields

        /// <summary>
        /// Backing fields. The constructors, ReadRaw and the Raw setters write them directly, while
        /// Equalise reads them but writes through the properties.
        /// </summary>
        private HandUsed selectionHand;
        private Color firstSelectionColor;
        private Color secondSelectionColor;
        private Color thirdSelectionColor;
        private Color fourthSelectionColor;
        private Color fifthSelectionColor;
        private bool vibrationEnable;

        /// <summary>
        /// The three sensitivity factors become 1 wherever no value is supplied: in the default
        /// constructor, for files older than 1.0.56, and in OnDeserializing.
        /// </summary>
        private float mouseZoomSensitivity;
        private float mouseTranslationSensitivity;
        private float mouseRotationSensitivity;
        private bool reverseMouseRotation;

        #endregion

        #region public properties

        /// <summary>
        /// Written as a single byte by WriteRaw and read back with ReadEnumAsByte. The setter hands
        /// the old value, the new value, a callback and the flag true to SetValue. The callback is
        /// what stores the field and raises the Data notification.
        /// </summary>
        [EnumByteParameterType(Name = "SelectionsOptions_SelectionHand", ResourceType = typeof(Properties.Resources), EnumType = typeof(HandUsed))]
        [DataMember]
        public HandUsed SelectionHand
        {
            get { return selectionHand; }
            set
            {
                SetValue(selectionHand, value, (e) =>
                {
                    this.selectionHand = e;
                    this.OnPropertyChanged("SelectionHand", PropertyModifications.Data);
                }, "SelectionHand", true);
            }
        }

        /// <summary>
        /// EmitDefaultValue = false leaves a null color out of data-contract output.
        /// OnDeserializing does not reset the colors, so a null color reads back as null. All five
        /// color properties use the same SetValue pattern as SelectionHand.
        /// </summary>
        [ColorParameterType(Name = "SelectionsOptions_FirstSelectionColor", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        public Color FirstSelectionColor
        {
            get { return this.firstSelectionColor; }
            set
            {
                SetValue(this.firstSelectionColor, value, (e) =>
                {
                    this.firstSelectionColor = e;
                    this.OnPropertyChanged("FirstSelectionColor", PropertyModifications.Data);
                }, "FirstSelectionColor", true);
            }
        }

        [ColorParameterType(Name = "SelectionsOptions_SecondSelectionColor", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        public Color SecondSelectionColor
        {
            get { return this.secondSelectionColor; }
            set
            {
                SetValue(this.secondSelectionColor, value, (e) =>
                {
                    this.secondSelectionColor = e;
                    this.OnPropertyChanged("SecondSelectionColor", PropertyModifications.Data);
                }, "SecondSelectionColor", true);
            }
        }

        [ColorParameterType(Name = "SelectionsOptions_ThirdSelectionColor", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        public Color ThirdSelectionColor
        {
            get { return this.thirdSelectionColor; }
            set
            {
                SetValue(this.thirdSelectionColor, value, (e) =>
                {
                    this.thirdSelectionColor = e;
                    this.OnPropertyChanged("ThirdSelectionColor", PropertyModifications.Data);
                }, "ThirdSelectionColor", true);
            }
        }

        [ColorParameterType(Name = "SelectionsOptions_FourthSelectionColor", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        public Color FourthSelectionColor
        {
            get { return this.fourthSelectionColor; }
            set
            {
                SetValue(this.fourthSelectionColor, value, (e) =>
                {
                    this.fourthSelectionColor = e;
                    this.OnPropertyChanged("FourthSelectionColor", PropertyModifications.Data);
                }, "FourthSelectionColor", true);
            }
        }

        [ColorParameterType(Name = "SelectionsOptions_FifthSelectionColor", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        public Color FifthSelectionColor
        {
            get { return this.fifthSelectionColor; }
            set
            {
                SetValue(this.fifthSelectionColor, value, (e) =>
                {
                    this.fifthSelectionColor = e;
                    this.OnPropertyChanged("FifthSelectionColor", PropertyModifications.Data);
                }, "FifthSelectionColor", true);
            }
        }

        /// <summary>
        /// New instances start with vibration off. Files older than 1.0.42, and data-contract reads
        /// that lack this member, come back with it on: see the reader constructor, ReadRaw and
        /// OnDeserializing.
        /// </summary>
        [BooleanParameterType(Name = "SelectionsOptions_VibrationEnable", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool VibrationEnable
        {
            get { return this.vibrationEnable; }
            set
            {
                SetValue(this.vibrationEnable, value, b =>
                {
                    this.vibrationEnable = b;
                    this.OnPropertyChanged("VibrationEnable", PropertyModifications.Data);
                }, "VibrationEnable", true);
            }
        }

        /// <summary>
        /// The 0.1 to 10 range is declared only on this attribute; SetMouseZoomSensitivity passes
        /// the value to SetValue unchanged. The setter always passes true for the flag that the Set
        /// method exposes as inManageUndoRedo.
        /// </summary>
        [FloatFactorParameterType(Name = "SelectionsOptions_MouseZoomSensitivity", MinValue = 0.1f, MaxValue = 10f, ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public float MouseZoomSensitivity
        {
            get { return this.mouseZoomSensitivity; }
            set
            {
                this.SetMouseZoomSensitivity(value, true);
            }
        }

        /// <summary>
        /// Lets the caller choose the flag that SetValue receives; the property setter is this call
        /// with true. Either way the same callback stores the field and raises the Data
        /// notification.
        /// </summary>
        public void SetMouseZoomSensitivity(float inValue, bool inManageUndoRedo)
        {
            SetValue(this.mouseZoomSensitivity, inValue, b =>
            {
                this.mouseZoomSensitivity = b;
                this.OnPropertyChanged("MouseZoomSensitivity", PropertyModifications.Data);
            }, "MouseZoomSensitivity", inManageUndoRedo);
        }

        /// <summary>
        /// Writes only the field and skips SetValue and OnPropertyChanged, so no change
        /// notification is raised.
        /// </summary>
        public void SetMouseZoomSensitivityRaw(float inValue)
        {
            this.mouseZoomSensitivity = inValue;
        }

        /// <summary>
        /// Same pattern as MouseZoomSensitivity: the range sits on the attribute, and the setter
        /// forwards with true.
        /// </summary>
        [FloatFactorParameterType(Name = "SelectionsOptions_MouseTranslationSensitivity", MinValue = 0.1f, MaxValue = 10f, ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public float MouseTranslationSensitivity
        {
            get { return this.mouseTranslationSensitivity; }
            set
            {
                this.SetMouseTranslationSensitivity(value, true);
            }
        }

        /// <summary>
        /// The caller-chosen flag goes to SetValue; the callback stores the field and notifies.
        /// </summary>
        public void SetMouseTranslationSensitivity(float inValue, bool inManageUndoRedo)
        {
            SetValue(this.mouseTranslationSensitivity, inValue, b =>
            {
                this.mouseTranslationSensitivity = b;
                this.OnPropertyChanged("MouseTranslationSensitivity", PropertyModifications.Data);
            }, "MouseTranslationSensitivity", inManageUndoRedo);
        }

        /// <summary>
        /// Writes only the field, with no SetValue call and no change notification.
        /// </summary>
        public void SetMouseTranslationSensitivityRaw(float inValue)
        {
            this.mouseTranslationSensitivity = inValue;
        }

        /// <summary>
        /// Same pattern as the other two sensitivities: the 0.1 to 10 range sits on the attribute,
        /// and the setter forwards with true.
        /// </summary>
        [FloatFactorParameterType(Name = "SelectionsOptions_MouseRotationSensitivity", MinValue = 0.1f, MaxValue = 10f, ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public float MouseRotationSensitivity
        {
            get { return this.mouseRotationSensitivity; }
            set
            {
                SetMouseRotationSensitivity(value, true);
            }
        }

        /// <summary>
        /// The caller-chosen flag goes to SetValue; the callback stores the field and notifies.
        /// </summary>
        public void SetMouseRotationSensitivity(float inValue, bool inManageUndoRedo)
        {
            SetValue(this.mouseRotationSensitivity, inValue, b =>
            {
                this.mouseRotationSensitivity = b;
                this.OnPropertyChanged("MouseRotationSensitivity", PropertyModifications.Data);
            }, "MouseRotationSensitivity", inManageUndoRedo);
        }

        /// <summary>
        /// Writes only the field, with no SetValue call and no change notification.
        /// </summary>
        public void SetMouseRotationSensitivityRaw(float inValue)
        {
            this.mouseRotationSensitivity = inValue;
        }

        /// <summary>
        /// The setter forwards to SetReverseMouseRotation with true, like the sensitivity setters.
        /// </summary>
        [BooleanParameterType(Name = "SelectionsOptions_ReverseMouseRotation", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool ReverseMouseRotation
        {
            get { return this.reverseMouseRotation; }
            set
            {
                this.SetReverseMouseRotation(value, true);
            }
        }

        /// <summary>
        /// The caller-chosen flag goes to SetValue; the callback stores the field and raises the
        /// Data notification.
        /// </summary>
        public void SetReverseMouseRotation(bool inValue, bool inManageUndoRedo)
        {
            SetValue(this.reverseMouseRotation, inValue, b =>
            {
                this.reverseMouseRotation = b;
                this.OnPropertyChanged("ReverseMouseRotation", PropertyModifications.Data);
            }, "ReverseMouseRotation", inManageUndoRedo);
        }

        /// <summary>
        /// Writes only the field, with no SetValue call and no change notification.
        /// </summary>
        public void SetReverseMouseRotationRaw(bool inValue)
        {
            this.reverseMouseRotation = inValue;
        }

        #endregion

        #region ctor

        /// <summary>
        /// Values for a fresh instance: both hands; green, blue, purple, orange and yellow for the
        /// five colors; vibration off; every sensitivity 1; rotation not reversed.
        /// </summary>
        public SelectionsOptions()
        {
            this.selectionHand = HandUsed.BothHands;
            this.firstSelectionColor = Color.Green;
            this.secondSelectionColor = Color.Blue;
            this.thirdSelectionColor = Color.Purple;
            this.fourthSelectionColor = Color.Orange;
            this.fifthSelectionColor = Color.Yellow;
            this.vibrationEnable = false;
            this.mouseZoomSensitivity = 1;
            this.mouseTranslationSensitivity = 1;
            this.mouseRotationSensitivity = 1;
            this.reverseMouseRotation = false;
        }

        /// <summary>
        /// Private; outside code reaches it only through the delegate from
        /// GetInstanciateWithReaderKnownObjectDelegate. After the base reads its part, fields are
        /// read in WriteRaw's order, and each version check decides whether a field is in the
        /// stream at all. Example: a file at 1.0.50 is not before 1.0.42, so VibrationEnable is
        /// read. It is before 1.0.56 and 1.0.62, so the three sensitivities become 1 and reverse
        /// rotation becomes false, and nothing is read for them.
        /// </summary>
        private SelectionsOptions(IReader inReader)
            : base(inReader)
        {
            this.selectionHand = (HandUsed)inReader.ReadEnumAsByte("SelectionHand");
            this.firstSelectionColor = inReader.ReadReadable<Color>("FirstSelectionColor");
            this.secondSelectionColor = inReader.ReadReadable<Color>("SecondSelectionColor");
            this.thirdSelectionColor = inReader.ReadReadable<Color>("ThirdSelectionColor");
            this.fourthSelectionColor = inReader.ReadReadable<Color>("FourthSelectionColor");
            this.fifthSelectionColor = inReader.ReadReadable<Color>("FifthSelectionColor");
            // Files older than 1.0.42 have no VibrationEnable entry. The default chosen here is
            // true, unlike the default constructor's false.
            if (inReader.FileVersion.IsBefore(1, 0, 42))
            {
                this.vibrationEnable = true;
            }
            else
            {
                this.vibrationEnable = inReader.ReadBool("VibrationEnable");
            }
            // The three sensitivities appear together from 1.0.56 on and are read as one group:
            // zoom, translation, rotation.
            if (inReader.FileVersion.IsBefore(1, 0, 56))
            {
                this.mouseZoomSensitivity = 1;
                this.mouseTranslationSensitivity = 1;
                this.mouseRotationSensitivity = 1;
            }
            else
            {
                this.mouseZoomSensitivity = inReader.ReadFloat("MouseZoomSensitivity");
                this.mouseTranslationSensitivity = inReader.ReadFloat("MouseTranslationSensitivity");
                this.mouseRotationSensitivity = inReader.ReadFloat("MouseRotationSensitivity");
            }
            // ReverseMouseRotation is the last field in the format, present from 1.0.62 on.
            if (inReader.FileVersion.IsBefore(1, 0, 62))
            {
                this.reverseMouseRotation = false;
            }
            else
            {
                this.reverseMouseRotation = inReader.ReadBool("ReverseMouseRotation");
            }
        }

        /// <summary>
        /// Used by Clone: copies with no CopyingInfos, which reaches the base as null.
        /// </summary>
        public SelectionsOptions(SelectionsOptions inSelectionsOptions)
            : this(inSelectionsOptions, null)
        { }

        /// <summary>
        /// Copies every field. Each non-null color is passed to new Color(...) instead of having
        /// its reference assigned, and a null color stays null.
        /// </summary>
        public SelectionsOptions(SelectionsOptions inSelectionsOptions, CopyingInfos inInfos)
            : base(inSelectionsOptions, inInfos)
        {
            this.selectionHand = inSelectionsOptions.selectionHand;
            this.firstSelectionColor = inSelectionsOptions.firstSelectionColor != null ? new Color(inSelectionsOptions.firstSelectionColor) : null;
            this.secondSelectionColor = inSelectionsOptions.secondSelectionColor != null ? new Color(inSelectionsOptions.secondSelectionColor) : null;
            this.thirdSelectionColor = inSelectionsOptions.thirdSelectionColor != null ? new Color(inSelectionsOptions.thirdSelectionColor) : null;
            this.fourthSelectionColor = inSelectionsOptions.fourthSelectionColor != null ? new Color(inSelectionsOptions.fourthSelectionColor) : null;
            this.fifthSelectionColor = inSelectionsOptions.fifthSelectionColor != null ? new Color(inSelectionsOptions.fifthSelectionColor) : null;
            this.vibrationEnable = inSelectionsOptions.vibrationEnable;
            this.mouseZoomSensitivity = inSelectionsOptions.mouseZoomSensitivity;
            this.mouseTranslationSensitivity = inSelectionsOptions.mouseTranslationSensitivity;
            this.mouseRotationSensitivity = inSelectionsOptions.mouseRotationSensitivity;
            this.reverseMouseRotation = inSelectionsOptions.reverseMouseRotation;
        }

        #endregion

        #region properties

        /// <summary>
        /// Read from Properties.Resources on each access instead of being stored in the instance.
        /// </summary>
        public override string Title
        {
            get { return Properties.Resources.SelectionsOptions_Title; }
        }

        public override string Descr
        {
            get { return Properties.Resources.SelectionsOptions_Descr; }
        }

        /// <summary>
        /// Fixed icon resource name, independent of the current SelectionHand value.
        /// </summary>
        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.handused.bothhands";
        }

        #endregion

        #region public methods

        /// <summary>
        /// Null and any object that is not a SelectionsOptions count as unequal; otherwise the
        /// typed Equals does the field-by-field work.
        /// </summary>
        public override bool Equals(object obj)
        {
            SelectionsOptions other = obj as SelectionsOptions;
            if (other == null)
            {
                return false;
            }

            return this.Equals(other);
        }

        /// <summary>
        /// Computed from object identity, not from the fields, so it stays the same while
        /// properties change, and two separate instances usually get different values.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Runs the base step, then sets defaults for members the incoming data may lack, because a
        /// data-contract read does not run a constructor. Vibration becomes true here, as for files
        /// older than 1.0.42, not false as in the default constructor. Selection hand and colors
        /// are not set here.
        /// </summary>
        protected override void OnDeserializing(StreamingContext inContext)
        {
            base.OnDeserializing(inContext);

            this.vibrationEnable = true;
            this.mouseZoomSensitivity = 1;
            this.mouseTranslationSensitivity = 1;
            this.mouseRotationSensitivity = 1;
            this.reverseMouseRotation = false;
        }

        /// <summary>
        /// Wraps this instance in a generic editable view model; the context and creation options
        /// are not consulted.
        /// </summary>
        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<SelectionsOptions>(this);
        }

        /// <summary>
        /// Compares field by field and returns at the first difference. Colors use the static
        /// object.Equals, so two nulls match and a null against a color does not. Floats use
        /// EqualsWithTol, so values within its tolerance count as equal. The base comparison runs
        /// only when every local field matches.
        /// </summary>
        public bool Equals(SelectionsOptions other)
        {
            if (other == null)
                return false;

            if (this.selectionHand != other.selectionHand)
                return false;
            if (!object.Equals(this.firstSelectionColor, other.firstSelectionColor))
                return false;
            if (!object.Equals(this.secondSelectionColor, other.secondSelectionColor))
                return false;
            if (!object.Equals(this.thirdSelectionColor, other.thirdSelectionColor))
                return false;
            if (!object.Equals(this.fourthSelectionColor, other.fourthSelectionColor))
                return false;
            if (!object.Equals(this.fifthSelectionColor, other.fifthSelectionColor))
                return false;
            if (this.vibrationEnable != other.vibrationEnable)
                return false;
            if (!this.mouseZoomSensitivity.EqualsWithTol(other.mouseZoomSensitivity))
                return false;
            if (!this.mouseTranslationSensitivity.EqualsWithTol(other.mouseTranslationSensitivity))
                return false;
            if (!this.mouseRotationSensitivity.EqualsWithTol(other.mouseRotationSensitivity))
                return false;
            if (this.reverseMouseRotation != other.reverseMouseRotation)
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Brings this instance in line with inOther by assigning each differing field through its
        /// public property, so every change passes through SetValue and raises its notification;
        /// matching fields are left alone. Returns true if any field here or in the base changed.
        /// Example: if only the zoom factor differs beyond tolerance and the base reports nothing,
        /// one setter runs and the result is true. A null or foreign-type argument changes nothing
        /// and returns false.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            SelectionsOptions selectionsOptions = inOther as SelectionsOptions;
            if (selectionsOptions == null)
                return false;

            bool hasChanged = false;
            if (this.selectionHand != selectionsOptions.selectionHand)
            {
                this.SelectionHand = selectionsOptions.selectionHand;
                hasChanged = true;
            }
            if (!object.Equals(this.firstSelectionColor, selectionsOptions.firstSelectionColor))
            {
                this.FirstSelectionColor = selectionsOptions.firstSelectionColor;
                hasChanged = true;
            }
            if (!object.Equals(this.secondSelectionColor, selectionsOptions.secondSelectionColor))
            {
                this.SecondSelectionColor = selectionsOptions.secondSelectionColor;
                hasChanged = true;
            }
            if (!object.Equals(this.thirdSelectionColor, selectionsOptions.thirdSelectionColor))
            {
                this.ThirdSelectionColor = selectionsOptions.thirdSelectionColor;
                hasChanged = true;
            }
            if (!object.Equals(this.fourthSelectionColor, selectionsOptions.fourthSelectionColor))
            {
                this.FourthSelectionColor = selectionsOptions.fourthSelectionColor;
                hasChanged = true;
            }
            if (!object.Equals(this.fifthSelectionColor, selectionsOptions.fifthSelectionColor))
            {
                this.FifthSelectionColor = selectionsOptions.fifthSelectionColor;
                hasChanged = true;
            }
            if (this.vibrationEnable != selectionsOptions.vibrationEnable)
            {
                this.VibrationEnable = selectionsOptions.vibrationEnable;
                hasChanged = true;
            }
            // A zoom factor that differs from the source by less than the EqualsWithTol tolerance
            // is not assigned, so the two values can stay slightly apart and still compare equal.
            if (!this.mouseZoomSensitivity.EqualsWithTol(selectionsOptions.mouseZoomSensitivity))
            {
                this.MouseZoomSensitivity = selectionsOptions.mouseZoomSensitivity;
                hasChanged = true;
            }
            if (!this.mouseTranslationSensitivity.EqualsWithTol(selectionsOptions.mouseTranslationSensitivity))
            {
                this.MouseTranslationSensitivity = selectionsOptions.mouseTranslationSensitivity;
                hasChanged = true;
            }
            if (!this.mouseRotationSensitivity.EqualsWithTol(selectionsOptions.mouseRotationSensitivity))
            {
                this.MouseRotationSensitivity = selectionsOptions.mouseRotationSensitivity;
                hasChanged = true;
            }
            if (this.reverseMouseRotation != selectionsOptions.reverseMouseRotation)
            {
                this.ReverseMouseRotation = selectionsOptions.reverseMouseRotation;
                hasChanged = true;
            }
            // The base step runs after every local field, and its result is ORed in. Unlike ||,
            // the |= operator always calls base.Equalise, so inherited state is updated even when
            // a local field already changed.
            hasChanged |= base.Equalise(selectionsOptions);

            return hasChanged;
        }

        /// <summary>
        /// The class's KnownType attribute names this method. The data-contract serializer calls it
        /// to learn which extra types may appear, and it returns every type the application's
        /// known-object factory lists.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion


        #region IKnownSerializableObject

        /// <summary>
        /// Returns the static identifier, which is the same for every instance.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Builds an instance when no stream is available; it carries the default constructor's
        /// values.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new SelectionsOptions(); };
        }

        /// <summary>
        /// The only route by which outside code reaches the private reader constructor.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => { return new SelectionsOptions(reader); };
        }

        /// <summary>
        /// Lists only this class itself.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(SelectionsOptions) };
        }
        #endregion

        #region Clonable

        /// <summary>
        /// Same result as Copy with null CopyingInfos.
        /// </summary>
        public override object Clone()
        {
            return new SelectionsOptions(this);
        }

        #endregion

        #region Editable

        /// <summary>
        /// Passes inInfos to the base copy constructor; the fields of this class are copied exactly
        /// as in Clone.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new SelectionsOptions(this, inInfos);
        }
        #endregion

        #region IWritable

        /// <summary>
        /// Base fields are written first, then this class's fields, in the exact order the reader
        /// constructor and ReadRaw expect. Reordering either side would misalign every later read.
        /// The counts returned by the write calls are summed into the result.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long writed = base.WriteRaw(inWriter);
            // The hand goes out as a byte through an explicit cast, which matches ReadEnumAsByte
            // on the read side.
            writed += inWriter.WriteEnumAsByte<HandUsed>("SelectionHand", (byte)this.selectionHand);
            writed += inWriter.WriteWritable("FirstSelectionColor", this.firstSelectionColor);
            writed += inWriter.WriteWritable("SecondSelectionColor", this.secondSelectionColor);
            writed += inWriter.WriteWritable("ThirdSelectionColor", this.thirdSelectionColor);
            writed += inWriter.WriteWritable("FourthSelectionColor", this.fourthSelectionColor);
            writed += inWriter.WriteWritable("FifthSelectionColor", this.fifthSelectionColor);
            // Vibration, the sensitivities and reverse rotation are always written; only the read
            // side checks FileVersion.
            writed += inWriter.WriteBool("VibrationEnable", this.vibrationEnable);
            writed += inWriter.WriteFloat("MouseZoomSensitivity", this.mouseZoomSensitivity);
            writed += inWriter.WriteFloat("MouseTranslationSensitivity", this.mouseTranslationSensitivity);
            writed += inWriter.WriteFloat("MouseRotationSensitivity", this.mouseRotationSensitivity);
            writed += inWriter.WriteBool("ReverseMouseRotation", this.reverseMouseRotation);
            return writed;
        }

        #endregion

        #region IReadable

        /// <summary>
        /// Reads into an existing instance with the same steps as the reader constructor, except
        /// that base.ReadRaw fills the base part. When adding a field, keep this method, the reader
        /// constructor and WriteRaw in step.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.selectionHand = (HandUsed)inReader.ReadEnumAsByte("SelectionHand");
            this.firstSelectionColor = inReader.ReadReadable<Color>("FirstSelectionColor");
            this.secondSelectionColor = inReader.ReadReadable<Color>("SecondSelectionColor");
            this.thirdSelectionColor = inReader.ReadReadable<Color>("ThirdSelectionColor");
            this.fourthSelectionColor = inReader.ReadReadable<Color>("FourthSelectionColor");
            this.fifthSelectionColor = inReader.ReadReadable<Color>("FifthSelectionColor");
            // Same 1.0.42 check as in the reader constructor: older files give vibration on
            // without reading anything.
            if (inReader.FileVersion.IsBefore(1, 0, 42))
            {
                this.vibrationEnable = true;
            }
            else
            {
                this.vibrationEnable = inReader.ReadBool("VibrationEnable");
            }
            // Before 1.0.56 the three sensitivities are absent from the stream and fall back to 1.
            if (inReader.FileVersion.IsBefore(1, 0, 56))
            {
                this.mouseZoomSensitivity = 1;
                this.mouseTranslationSensitivity = 1;
                this.mouseRotationSensitivity = 1;
            }
            else
            {
                this.mouseZoomSensitivity = inReader.ReadFloat("MouseZoomSensitivity");
                this.mouseTranslationSensitivity = inReader.ReadFloat("MouseTranslationSensitivity");
                this.mouseRotationSensitivity = inReader.ReadFloat("MouseRotationSensitivity");
            }
            // Before 1.0.62 no entry exists, so reverse rotation stays off.
            if (inReader.FileVersion.IsBefore(1, 0, 62))
            {
                this.reverseMouseRotation = false;
            }
            else
            {
                this.reverseMouseRotation = inReader.ReadBool("ReverseMouseRotation");
            }
        }

        #endregion
    }
}
