/*
 * Generic base for macro actions on positionable scene objects. It adds one nested frame macro
 * action to SceneObjectMacroAction<TSceneObject>. Building the action from an object asks the
 * object's current frame to create that nested action, and copies clone it. WriteRaw and ReadRaw
 * place it after the base data under "FrameMacroAction", and equality looks only at this nested
 * action.
 */
using GalriVo.Geometry.Positioning;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Geometry.Macros
{
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class PositionableSceneObjectMacroAction<TSceneObject> : SceneObjectMacroAction<TSceneObject>, IPositionableSceneObjectMacroAction where TSceneObject : class, GalriVo.Geometry.Scenes.IPositionableSceneObject
    {
        #region Fields
        /// <summary>
        /// Null after the parameterless constructor; otherwise it is created from the scene
        /// object's frame or read from a reader.
        /// </summary>
        private IFrameRefMacroAction frameMacroAction;
        #endregion
        #region Properties
        [DataMember]
        public IFrameRefMacroAction FrameMacroAction { get => frameMacroAction; set => frameMacroAction = value; }
        #endregion
        #region Constructors
        protected PositionableSceneObjectMacroAction() : base()
        {
            frameMacroAction = null;
        }
        /// <summary>
        /// inSceneObject and its Frame must be non-null, because CreateMacroAction is called on
        /// them directly.
        /// </summary>
        protected PositionableSceneObjectMacroAction(TSceneObject inSceneObject) : base(inSceneObject)
        {
            frameMacroAction = inSceneObject.Frame.CreateMacroAction(inSceneObject);
        }
        protected PositionableSceneObjectMacroAction(PositionableSceneObjectMacroAction<TSceneObject> inPositionableSceneObjectMacroAction) : this(inPositionableSceneObjectMacroAction, null)
        {
        }
        protected PositionableSceneObjectMacroAction(PositionableSceneObjectMacroAction<TSceneObject> inPositionableSceneObjectMacroAction, CopyingInfos inInfos) : base(inPositionableSceneObjectMacroAction, inInfos)
        {
            // The copy gets its own clone of the nested action, cast to
            // PositioningFrameMacroAction; a null source stays null.
            frameMacroAction = inPositionableSceneObjectMacroAction.frameMacroAction != null ? (PositioningFrameMacroAction)inPositionableSceneObjectMacroAction.frameMacroAction.Clone() : null;
        }
        /// <summary>
        /// Derived reader constructors chain here, so the nested action is read directly after the
        /// base data.
        /// </summary>
        protected PositionableSceneObjectMacroAction(IReader inReader) : base(inReader)
        {
            frameMacroAction = inReader.ReadReadable<IFrameRefMacroAction>("FrameMacroAction");
        }
        #endregion

        #region Public methods
        public override bool Equals(object obj)
        {
            return Equals(obj as PositionableSceneObjectMacroAction<TSceneObject>);
        }
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        /// <summary>
        /// Only the nested actions are compared, with the static object.Equals, so two nulls are
        /// equal; no base-class state is compared.
        /// </summary>
        public bool Equals(PositionableSceneObjectMacroAction<TSceneObject> other)
        {
            if (other is null) return false;

            if (!Equals(frameMacroAction, other.frameMacroAction)) return false;

            return true;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Found by name through the KnownType attribute on this generic class; it returns every
        /// type in the application's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion
        #region Overriden methods
        /// <summary>
        /// Derived classes that override this method call it first, so the frame action comes after
        /// the base data and before their own fields.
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
