/*
 * Records a change to a positionable scene object's frame as a serializable macro action. When it
 * is built from a scene object, it asks that object's current frame to create a frame macro action
 * for the object and keeps the result as its only own state. Copies clone this nested action, and
 * Equals compares it with object.Equals before the base comparison. WriteRaw and ReadRaw store it
 * as a nested writable under "FrameMacroAction", after the base data.
 */
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Positioning;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Macros
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ChangePositionableSceneObjectFrameMacroAction : SceneObjectIdentifierMacroAction<IPositionableSceneObject>, IEquatable<ChangePositionableSceneObjectFrameMacroAction>
    {
        #region Fields
        /// <summary>
        /// Fixed identifier that GetTypeIdentifier reports for this action type, so it must stay
        /// stable.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("8835A362-0AD8-47EE-836F-FFFE84870509");

        /// <summary>
        /// Nested action that describes the frame; it is null after the parameterless constructor.
        /// </summary>
        private IFrameRefMacroAction frameMacroAction;
        #endregion

        #region Properties
        [DataMember]
        public IFrameRefMacroAction FrameMacroAction { get => frameMacroAction; set => frameMacroAction = value; }
        #endregion

        #region Constructors
        public ChangePositionableSceneObjectFrameMacroAction() : base()
        {
            frameMacroAction = null;
        }
        /// <summary>
        /// inSceneObject and its Frame must be non-null, because CreateMacroAction is called on
        /// them directly; the nested action comes from the frame the object has at this moment.
        /// </summary>
        public ChangePositionableSceneObjectFrameMacroAction(IPositionableSceneObject inSceneObject) : base(inSceneObject)
        {
            frameMacroAction = inSceneObject.Frame.CreateMacroAction(inSceneObject);
        }
        public ChangePositionableSceneObjectFrameMacroAction(ChangePositionableSceneObjectFrameMacroAction inChangePositioningFrameMacroAction) : this(inChangePositioningFrameMacroAction, null)
        {
        }
        public ChangePositionableSceneObjectFrameMacroAction(ChangePositionableSceneObjectFrameMacroAction inChangePositioningFrameMacroAction, CopyingInfos inInfos) : base(inChangePositioningFrameMacroAction, inInfos)
        {
            // The copy gets its own clone of the nested action rather than sharing the source's
            // instance, and a null source stays null. The clone result is cast to
            // PositioningFrameMacroAction.
            frameMacroAction = inChangePositioningFrameMacroAction.frameMacroAction != null ? (PositioningFrameMacroAction)inChangePositioningFrameMacroAction.frameMacroAction.Clone() : null;
        }
        private ChangePositionableSceneObjectFrameMacroAction(IReader inReader) : base(inReader)
        {
            // Read right after the base reader constructor, under the same key that WriteRaw uses.
            frameMacroAction = inReader.ReadReadable<IFrameRefMacroAction>("FrameMacroAction");
        }
        #endregion

        #region Public methods
        public override string ToString()
        {
            return GetType().Name;
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as ChangePositionableSceneObjectFrameMacroAction);
        }
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Found by name through the KnownType attribute; it returns every type in the
        /// application's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region Implementation of IEquatable    <ChangePositionableSceneObjectFrameMacroAction>
        public bool Equals(ChangePositionableSceneObjectFrameMacroAction other)
        {
            if (other is null) return false;

            // The static object.Equals treats two null nested actions as equal and a single null
            // as unequal; otherwise it defers to the nested action's own Equals.
            if (!Equals(frameMacroAction, other.frameMacroAction)) return false;

            return base.Equals(other);
        }
        #endregion

        #region Implementation of IKnownObject
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Produces an empty action with no nested frame action.
            return () => { return new ChangePositionableSceneObjectFrameMacroAction(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Builds an action from a reader through the private reader constructor.
            return (IReader reader) => { return new ChangePositionableSceneObjectFrameMacroAction(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ChangePositionableSceneObjectFrameMacroAction) };
        }
        #endregion

        #region Implementation of ICloneable
        public override object Clone()
        {
            return new ChangePositionableSceneObjectFrameMacroAction(this);
        }
        #endregion

        #region Implementation of ICopyable
        public override object Copy(CopyingInfos inInfos)
        {
            return new ChangePositionableSceneObjectFrameMacroAction(this, inInfos);
        }
        #endregion
        #region Overriden methods
        /// <summary>
        /// Writes the base data first, then the nested action under "FrameMacroAction"; ReadRaw
        /// reads in the same order with ReadReadable.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long position = base.WriteRaw(inWriter);

            position += inWriter.WriteWritable("FrameMacroAction", frameMacroAction);

            return position;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            frameMacroAction = inReader.ReadReadable<IFrameRefMacroAction>("FrameMacroAction");
        }
        #endregion
    }
}
