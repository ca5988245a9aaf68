/*
 * Records one Frame as a macro action and rebuilds a BasicFrameRef from it in a given document.
 * The frame comes from the source BasicFrameRef, or defaults to Frame.OXYZ, and is passed on by
 * the copy constructors. It is serialized under the key "Frame" after the base class data, and
 * read back in the same order. The known-object factory delegates create instances either empty or
 * from a reader.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class BasicFrameRefMacroAction:FrameRefMacroAction<BasicFrameRef>, IBasicFrameRefMacroAction, IEquatable<BasicFrameRefMacroAction>
    {

        #region Properties

        private Frame frame;
        public Frame Frame { get { return frame; } set { frame = value; } }

        #endregion

        #region Constructors / Destructor

        public BasicFrameRefMacroAction()
            : base()
        {
            // The parameterless constructor is the one the factory delegate uses, so an instance
            // created that way starts from Frame.OXYZ.
            frame = Frame.OXYZ;
        }

        public BasicFrameRefMacroAction(BasicFrameRef inBasicFrameRef)
            :base(inBasicFrameRef)
        {
            frame = inBasicFrameRef.Frame;
        }

        /// <summary>
        /// Used only through the reader delegate. The base constructor consumes its own fields
        /// first, then Frame is read, matching the order WriteRaw writes them.
        /// </summary>
        private BasicFrameRefMacroAction(IReader inReader):base(inReader)
        {
            frame = inReader.ReadReadableStruct<Frame>("Frame");
        }

        /// <summary>
        /// Delegates with null CopyingInfos, so Clone and this constructor share the copying path
        /// that Copy uses.
        /// </summary>
        public BasicFrameRefMacroAction(BasicFrameRefMacroAction inBasicFrameRefMacroAction)
            :this(inBasicFrameRefMacroAction, null)
        {
            
        }
        public BasicFrameRefMacroAction(BasicFrameRefMacroAction inBasicFrameRefMacroAction, CopyingInfos inInfos):base(inBasicFrameRefMacroAction, inInfos)
        {
            frame = inBasicFrameRefMacroAction.frame;
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            // The cast yields null for any other type, so the typed Equals returns false for it.
            return Equals(obj as BasicFrameRefMacroAction);
        }

        public override int GetHashCode()
        {
            // The hash comes from object identity, not from the frame.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override FrameRef CreateFrameRef(GalriVo.Base.Documents.IDocument inDocument)
        {
            return new BasicFrameRef(inDocument, this);
        }

        /// <summary>
        /// Only the frame is compared; state held by the base class does not affect equality.
        /// </summary>
        public bool Equals(BasicFrameRefMacroAction other)
        {
            if (other is null)
                return false;
            if (!frame.Equals(other.frame))
                return false;
            return true;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The DataContract serializer gets its known types from the application's known-object
            // factory, so ApplicationContext.Current must be set when serializing.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region ITypeIdentifier

        private static readonly Guid TypeIdentifier = new Guid("E9FE6BB3-A866-430A-8D18-79C44D065399");
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        #endregion

        #region IKnownTypeProvider

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate { return new BasicFrameRefMacroAction(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader) { return new BasicFrameRefMacroAction(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(BasicFrameRefMacroAction) };
        }


        #endregion

        #region ICloneable
        public override object Clone()
        {
            return new BasicFrameRefMacroAction(this);
        }
        #endregion
        #region ICopyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new BasicFrameRefMacroAction(this, inInfos);
        }


        #endregion

        #region IWritable

        protected override long WriteRaw(IWriter inWriter)
        {
            // The returned length is the sum of the base write and the frame write, e.g. 40 + 24
            // gives 64.
            var l = base.WriteRaw(inWriter);
            l += inWriter.WriteWritableStruct<Frame>("Frame", ref frame);
            return l;
        }


        #endregion

        #region IReadable

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must stay after base.ReadRaw to mirror the write order in WriteRaw.
            frame = inReader.ReadReadableStruct<Frame>("Frame");
        }

        #endregion

        #endregion

    }
}
