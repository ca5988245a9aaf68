/*
 * Records the frame of a BasicFrame so it can be written, read, compared and later turned back
 * into a BasicFrame. The constructor taking a BasicFrame copies its Frame. GetSceneObject passes
 * this action to the BasicFrame(IDocument, BasicFrameMacroAction) constructor, which copies the
 * frame back. WriteRaw and ReadRaw persist the frame after the base data under the key "Frame".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Frames
{
    /// <summary>
    ///  Records a BasicFrame.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class BasicFrameMacroAction : SceneObjectMacroAction<IFrameReferenceable>, IFrameMacroAction
    {
        #region Fields
        private static readonly Guid TypeIdentifier = new Guid("F0BCF4B2-F207-46DB-BAB2-0ABE2C006F79");
        /// <summary>
        /// The parameterless constructor leaves this at the default Frame value until the Frame
        /// setter or ReadRaw assigns it.
        /// </summary>
        private Frame frame;
        #endregion

        #region Public Properties
        public Frame Frame
        {
            get { return this.frame; }
            // Plain assignment with no notification and no undo record, unlike BasicFrame.Frame.
            set { this.frame = value; }
        }
        #endregion

        #region Constructors
        public BasicFrameMacroAction()
        {
        }
        public BasicFrameMacroAction(BasicFrame inSceneObject) : base(inSceneObject)
        {
            this.frame = inSceneObject.Frame;
        }
        /// <summary>
        /// Public here, unlike the matching BasicFrame constructor. It reads the frame under the
        /// key that WriteRaw uses.
        /// </summary>
        public BasicFrameMacroAction(IReader inReader) : base(inReader)
        {
            this.frame = inReader.ReadReadableStruct<Frame>(nameof(this.Frame));
        }
        public BasicFrameMacroAction(BasicFrameMacroAction inBasicFrameMacroAction) : this(inBasicFrameMacroAction, null)
        {
        }
        public BasicFrameMacroAction(BasicFrameMacroAction inBasicFrameMacroAction, CopyingInfos inInfos) : base(inBasicFrameMacroAction, inInfos)
        {
            this.frame = inBasicFrameMacroAction.frame;
        }
        #endregion

        #region Overriden Methods
        public ConstructionFrame GetSceneObject(IDocument inDocument)
        {
            // Each call builds a new BasicFrame in the given document from the recorded frame.
            return new BasicFrame(inDocument, this);
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as BasicFrameMacroAction);
        }
        public override int GetHashCode()
        {
            // The hash is based on object identity, so it stays the same when Frame is set.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region IEquatable Members
        public bool Equals(BasicFrameMacroAction other)
        {
            if (ReferenceEquals(other, null))
                return false;
            // Frames are compared with CoincidesWith here, whereas BasicFrame.Equals compares them
            // with Equals.
            if (!this.frame.CoincidesWith(other.frame))
                return false;
            return base.Equals(other);
        }
        #endregion

        #region IKnownObject Members

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Named by the KnownType attribute, so the data contract serializer calls it to get
            // the factory's registered types.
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
                // Gives an action whose frame stays at the default value until it is set or read.
                return new BasicFrameMacroAction();
            };
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader)
            {
                return new BasicFrameMacroAction(reader);
            };
        }
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(BasicFrameMacroAction) };
        }

        #endregion

        #region ICopyable Members
        public override object Clone()
        {
            return new BasicFrameMacroAction(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new BasicFrameMacroAction(this, inInfos);
        }
        #endregion

        #region IWritable Members
        protected override long WriteRaw(IWriter inWriter)
        {
            long writtenBytes = base.WriteRaw(inWriter);
            // The base data is written first, then the frame. ReadRaw reads them back in the same
            // order and with the same key.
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
