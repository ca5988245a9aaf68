/*
 * Represents the fixed world-origin construction frame, whose geometry is always Frame.OXYZ. It is
 * hidden on creation, cannot be edited or deleted, and has no macro action to recreate it. Clone
 * and Copy produce an ordinary BasicFrame at OXYZ rather than another absolute origin. Equals,
 * IsSimilar, Equalise and Replace first require the other object to be this type, then defer to
 * the base class.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Unity.IL2CPP.CompilerServices;
using GalriVo.Base.Attributes;

namespace GalriVo.Geometry.Frames
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class AbsoluteOriginFrame : ConstructionFrame, IEquatable<AbsoluteOriginFrame>
    {
        /// <summary>
        /// Passed to the base constructor, so every instance carries this same identifier.
        /// </summary>
        public static readonly Guid AbsoluteOriginFrameIdentifier = new Guid("DF70F8E7-42EA-4CE0-9018-4B1E9DF44481");
        
        /// <summary>
        /// Internal, so instances are created only within this assembly or through the factory
        /// delegate at 893.
        /// </summary>
        internal AbsoluteOriginFrame()
            : base(AbsoluteOriginFrameIdentifier)
        {
            this.SetIsVisibleRaw(false);
        }

        private AbsoluteOriginFrame(IReader inReader)
            : base(inReader)
        {
        }

        protected override Frame? MakeGeometry()
        {
            return Frame.OXYZ;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as AbsoluteOriginFrame);
        }

        public override bool CanEdit()
        {
            return false;
        }

        public override bool CanDelete()
        {
            return false;
        }

        /// <summary>
        /// Throws on every call, so no macro step can rebuild this frame.
        /// </summary>
        public override IMacroAction GetMacroAction()
        {
            throw new InvalidOperationException();
        }

        public override bool IsSimilar(object inOther)
        {
            AbsoluteOriginFrame frame = inOther as AbsoluteOriginFrame;
            if (frame == null)
                return false;

            return base.IsSimilar(frame);
        }

        public bool Equals(AbsoluteOriginFrame other)
        {
            if (other == null)
                return false;

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            AbsoluteOriginFrame frame = inOther as AbsoluteOriginFrame;
            if (frame == null)
                return false;

            return base.Equalise(inOther);
        }

        /// <summary>
        /// A single localized string serves as the name, description, title and tree text.
        /// </summary>
        public static string LocalizedClassName
        {
            get
            {
                return Geometry.Properties.Resources.AbsoluteOriginFrame;
            }
        }

        protected override string GetLocalizedName()
        {
            return AbsoluteOriginFrame.LocalizedClassName;
        }

        public override string GetDescription()
        {
            return AbsoluteOriginFrame.LocalizedClassName;
        }

        public override string GetTitle()
        {
            return AbsoluteOriginFrame.LocalizedClassName;
        }

        public override string GetTreeText()
        {
            return AbsoluteOriginFrame.LocalizedClassName;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Type identity for the known-object factory, separate from the instance identifier at
        /// 787.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("4BB752EC-B9BD-428B-A5A8-672C5CBC9B5A");
        public override Guid GetTypeIdentifier()
        {
            return AbsoluteOriginFrame.TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return new InstanciateKnownObjectDelegate(() => new AbsoluteOriginFrame());
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return new InstanciateWithReaderKnownObjectDelegate((IReader reader) => new AbsoluteOriginFrame(reader));
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[]
            {
                typeof(AbsoluteOriginFrame)
            };
        }

        /// <summary>
        /// A copy is a plain BasicFrame with the same axes, not a second absolute origin.
        /// </summary>
        public override object Clone()
        {
            return new BasicFrame(Frame.OXYZ);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new BasicFrame(Frame.OXYZ);
        }

        /// <summary>
        /// Replacement is refused with false unless the other object is also an absolute origin
        /// frame.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            AbsoluteOriginFrame frame = inOther as AbsoluteOriginFrame;
            if (frame == null)
                return false;

            return base.Replace(frame, inInfos);
        }
    }
}
