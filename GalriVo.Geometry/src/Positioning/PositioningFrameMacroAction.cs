/*
 * Captures a PositioningFrame as a macro action holding its original frame, its current frame and
 * one constraint macro action per constraint. It can be cloned, copied, compared, serialized and
 * turned back into a PositioningFrame through CreateFrameRef. The known-object methods let a
 * factory find this type by its identifier and build it either empty or from a reader. The reader
 * constructor and ReadRaw read the three members in the same order that WriteRaw writes them.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Actions;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Linq;

using GalriVo.Base.Geometry;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Scenes;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Positioning
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class PositioningFrameMacroAction : FrameRefMacroAction<PositioningFrame>, IPositioningFrameMacroAction, IEquatable<PositioningFrameMacroAction>
    {
        /// <summary>
        /// Fixed value returned by GetTypeIdentifier to identify this type to the known-object
        /// machinery.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("236FAA6C-FE54-4757-A226-9E458F2C3F83");

        #region Public properties

        public Frame OriginalFrame { get => originalFrame; set => originalFrame = value; }
        public Frame Frame { get => frame; set => frame = value; }

        public List<IConstraintMacroAction> ConstraintMacroActions
        {
            // The getter and setter hand over the list reference itself, so callers share it with
            // this action.
            get => constraintMacroActions;
            set => constraintMacroActions = value;
        }
        #endregion

        #region Private members

        private Frame originalFrame;
        private Frame frame;
        private List<IConstraintMacroAction> constraintMacroActions;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Constructor 1
        /// </summary>
        public PositioningFrameMacroAction()
            : base()
        {
            // Without a source frame, both frames start as Frame.OXYZ and there is no constraint
            // list.
            originalFrame = Frame.OXYZ;
            frame = Frame.OXYZ;
            constraintMacroActions = null;
        }

        public PositioningFrameMacroAction(PositioningFrame inPositioningFrame, IPositionableSceneObject inPositionableSceneObject)
            : base(inPositioningFrame)
        {
            originalFrame = inPositioningFrame.OriginalFrame;
            frame = inPositioningFrame.Frame;
            // A null constraint list stays null rather than becoming an empty list.
            var constraintList = inPositioningFrame.ConstraintList;
            if (constraintList == null)
                constraintMacroActions = null;
            else
            {
                constraintMacroActions = new List<IConstraintMacroAction>(constraintList.Count);
                for (int i = 0; i < constraintList.Count; i++)
                {
                    // Each constraint creates its own macro action for the given positionable
                    // object, in list order, so the indices match the source constraints.
                    constraintMacroActions.Add(constraintList[i].CreateMacroAction(inPositionableSceneObject));
                }
            }
        }

        /// <summary>
        /// This constructor is private and is reached only through the reader delegate returned by
        /// GetInstanciateWithReaderKnownObjectDelegate.
        /// </summary>
        private PositioningFrameMacroAction(IReader inReader)
            : base(inReader)
        {
            originalFrame = inReader.ReadReadableStruct<Frame>(nameof(OriginalFrame));
            frame = inReader.ReadReadableStruct<Frame>(nameof(Frame));
            constraintMacroActions = inReader.ReadReadableList<IConstraintMacroAction>(nameof(ConstraintMacroActions));
        }
        /// <summary>
        /// Constructor 2 : Copy Constructor
        /// </summary>
        public PositioningFrameMacroAction(PositioningFrameMacroAction inPositioningFrameMacroAction)
            : this(inPositioningFrameMacroAction, null) { }
        /// <summary>
        /// Constructor 6 : Internal use only.
        /// Constructor for Clone and Copy Methods
        /// </summary>
        public PositioningFrameMacroAction(PositioningFrameMacroAction inPositioningFrameMacroAction, CopyingInfos inInfos)
            : base(inPositioningFrameMacroAction, inInfos)
        {
            originalFrame = inPositioningFrameMacroAction.originalFrame;
            frame = inPositioningFrameMacroAction.frame;

            // Each element is cloned, so the copy shares no constraint action objects with the
            // source. The copying infos go only to the base constructor and are not used for the
            // elements.
            var macroActions = inPositioningFrameMacroAction.constraintMacroActions;
            if (macroActions == null)
                constraintMacroActions = null;
            else
            {
                constraintMacroActions = new List<IConstraintMacroAction>(macroActions.Count);
                for (int i = 0; i < macroActions.Count; i++)
                {
                    constraintMacroActions.Add((IConstraintMacroAction)(macroActions[i].Clone()));
                }
            }
        }
        #endregion

        #region IEquatable<T> members

        public override bool Equals(object obj) => Equals(obj as PositioningFrameMacroAction);

        /// <summary>
        /// Equals compares the frames within a tolerance, so only the constraint count, which
        /// equal actions share, is hashed.
        /// </summary>
        public override int GetHashCode() => constraintMacroActions?.Count ?? 0;

        #endregion

        #region Public methods

        /// <summary>
        /// Reverses the constructor that takes a PositioningFrame by building a new
        /// PositioningFrame in the given document from this action's data.
        /// </summary>
        public override FrameRef CreateFrameRef(Base.Documents.IDocument inDocument)
        {
            return new PositioningFrame(inDocument, this);
        }

        #endregion

        #region IEquatable Members
        public bool Equals(PositioningFrameMacroAction other)
        {
            // Only the two frames and the constraint actions are compared; no base-class member
            // takes part.
            if (other is null)
                return false;

            if (!originalFrame.Equals(other.originalFrame))
                return false;

            if (!frame.Equals(other.frame))
                return false;

            if (!constraintMacroActions.ListEquals(other.constraintMacroActions))
                return false;
            return true;
        }
        #endregion

        #region IKnownObject interface methods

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
        /// The factory uses this for a blank instance, which starts with both frames set to
        /// Frame.OXYZ and a null list.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PositioningFrameMacroAction();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new PositioningFrameMacroAction(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PositioningFrameMacroAction) };
        }

        #endregion

        /// <summary>
        /// Clone goes through the copy constructor with null copying infos, while Copy passes the
        /// given infos on to the base.
        /// </summary>
        public override object Clone()
        {
            return new PositioningFrameMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new PositioningFrameMacroAction(this, inInfos);
        }

        #region Serializer methods
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // The original frame, the frame and the constraint list are written after the base
            // values, in the order ReadRaw expects, and the sizes are summed into the result.
            size += inWriter.WriteWritableStruct(nameof(OriginalFrame), ref originalFrame);
            size += inWriter.WriteWritableStruct(nameof(Frame), ref frame);
            size += inWriter.WriteWritables(nameof(ConstraintMacroActions), constraintMacroActions);
            return size;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // The base values are read first, then the three members in write order, so the list
            // is replaced with whatever the reader returns.
            base.ReadRaw(inReader);
            originalFrame = inReader.ReadReadableStruct<Frame>(nameof(OriginalFrame));
            frame = inReader.ReadReadableStruct<Frame>(nameof(Frame));
            constraintMacroActions = inReader.ReadReadableList<IConstraintMacroAction>(nameof(ConstraintMacroActions));
        }

        #endregion
    }
}
