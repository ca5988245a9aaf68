/*
 * Represents a construction frame whose geometry is a stored Frame value rather than one computed
 * from other objects. The value starts as Frame.OXYZ, or comes from a constructor argument, a
 * copied BasicFrame, a reader or a BasicFrameMacroAction, and MakeGeometry hands it back
 * unchanged. Edits through the Frame property go through SetValue with undo handling requested,
 * while SetFrameRaw and ReadRaw assign the field directly. WriteRaw and ReadRaw persist the frame
 * after the base data under the key "Frame", and GetMacroAction captures the current value so the
 * object can be rebuilt later.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Frames
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class BasicFrame
        :
        ConstructionFrame,
        IEquatable<BasicFrame>
    {
        #region Fields
        private static readonly Guid TypeIdentifier = new Guid("FDB8A6C7-12D9-45FF-BE58-1DCF851D6295");
        private Frame frame;
        #endregion

        #region Public Properties
        [FrameParameterType(ResourceType = typeof (Resources), Name = nameof (Resources.BasicFrameRef_Frame))]
        [DataMember]
        public Frame Frame
        {
            get { return this.frame; }
            // Assigning the property always passes true for undo/redo management; call SetFrame
            // with false to change the value without it.
            set { this.SetFrame(value, true); }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Hands the current frame, the new frame, an assignment delegate and the property name to
        /// SetValue. Only the delegate stores the value and raises a Content change for Frame, so
        /// the field changes only if SetValue invokes it.
        /// </summary>
        public void SetFrame(Frame inValue, bool inManageUndoRedo)
        {
            this.SetValue(this.frame, inValue, delegate(Frame v)
            {
                this.frame = v;
                this.OnPropertyChanged(nameof(this.Frame), PropertyModifications.Content);
            }, nameof(this.Frame), inManageUndoRedo);
        }
        /// <summary>
        /// Assigns the field directly, with no SetValue call, no change notification and no undo
        /// record.
        /// </summary>
        public void SetFrameRaw(Frame inValue)
        {
            this.frame = inValue;
        }
        #endregion

        #region Constructors
        public BasicFrame()
        {
            // Frame.OXYZ is also what the parameterless factory delegate produces.
            this.frame = Frame.OXYZ;
        }
        public BasicFrame(Frame inFrame)
        {
            this.frame = inFrame;
        }
        /// <summary>
        /// Although protected, this constructor is reachable through the delegate returned by
        /// GetInstanciateWithReaderKnownObjectDelegate. It reads the frame under the same "Frame"
        /// key that WriteRaw writes.
        /// </summary>
        protected BasicFrame(IReader inReader) : base(inReader)
        {
            this.frame = inReader.ReadReadableStruct<Frame>(nameof(this.Frame));
        }
        public BasicFrame(BasicFrame inBasicFrame) : this(inBasicFrame, null)
        {
        }
        public BasicFrame(BasicFrame inBasicFrame, CopyingInfos inInfos) : base(inBasicFrame, inInfos)
        {
            this.frame = inBasicFrame.Frame;
        }
        public BasicFrame(IDocument inDocument, BasicFrameMacroAction inMacroAction) : base(inDocument, inMacroAction)
        {
            // Copies the frame recorded by the macro action, completing the round trip started by
            // GetMacroAction.
            this.frame = inMacroAction.Frame;
        }
        #endregion

        #region Overriden Methods

        protected override Frame? MakeGeometry()
        {
            // The geometry is the stored frame itself, so this override never returns null.
            return this.frame;
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as BasicFrame);
        }
        public override IMacroAction GetMacroAction()
        {
            return new BasicFrameMacroAction(this);
        }

        #endregion

        #region ISimilar Members
        /// <summary>
        /// Applies the same test as Equals(BasicFrame): the frames must be equal and the base check
        /// must pass. Any object that is not a BasicFrame, including null, gives false.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            BasicFrame frame = inOther as BasicFrame;
            if (ReferenceEquals(frame, null))
                return false;
            if (!this.frame.Equals(frame.frame))
                return false;
            return base.IsSimilar(frame);
        }
        #endregion

        #region IEquatable Members
        public bool Equals(BasicFrame other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (!this.frame.Equals(other.frame))
                return false;
            return base.Equals(other);
        }
        #endregion

        #region IEqualisable Members
        /// <summary>
        /// The other frame is copied through the Frame setter, so the change goes through SetValue
        /// with undo management. The non-short-circuit | makes base.Equalise run even when the
        /// frame already changed, and the result is true if either part changed anything.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            BasicFrame frame = inOther as BasicFrame;
            if (ReferenceEquals(frame, null))
                return false;
            bool hasChanged = false;
            if (!this.frame.Equals(frame.frame))
            {
                this.Frame = frame.frame;
                hasChanged = true;
            }
            return hasChanged | base.Equalise(inOther);
        }
        #endregion

        #region ILocalizable Members
        public static string LocalizedClassName
        {
            get { return Resources.BasicFrame_BasicFrame; }
        }
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }
        #endregion

        #region IKnownObject Members

        /// <summary>
        /// Named by the KnownType attribute, so the data contract serializer calls it to obtain
        /// every type registered in the current application's known object factory.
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
            return delegate()
            {
                return new BasicFrame();
            };
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader)
            {
                return new BasicFrame(reader);
            };
        }
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(BasicFrame) };
        }

        #endregion

        #region ICopyable Members
        public override object Clone()
        {
            return new BasicFrame(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new BasicFrame(this, inInfos);
        }
        #endregion

        #region IReplaceable Members
        /// <summary>
        /// This override only checks that inOther is a BasicFrame; the frame value itself is left
        /// to whatever the base Replace handles.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            BasicFrame frame = inOther as BasicFrame;
            if (ReferenceEquals(frame, null))
                return false;
            return base.Replace(frame, inInfos);
        }
        #endregion

        #region IWritable Members
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base data is written first and the frame after it. ReadRaw must read them back
            // in the same order and under the same key.
            long writtenBytes = base.WriteRaw(inWriter);
            writtenBytes += inWriter.WriteWritableStruct(nameof(this.Frame), ref frame);
            return writtenBytes;
        }
        #endregion

        #region IReadable Members
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.frame = inReader.ReadReadableStruct<Frame>(nameof(this.Frame));
        }
        #endregion
    }
}
