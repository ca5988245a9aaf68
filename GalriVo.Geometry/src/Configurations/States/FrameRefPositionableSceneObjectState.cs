/*
 * Records, for one positionable scene object in a configuration, the frame reference macro action
 * that places it, and replays that action when the configuration is applied. SetTo builds a frame
 * reference from the stored macro for the scene document, assigns it to the object, and solves
 * constraints when the reference provides them. The single frameMacro field is threaded through
 * each protocol of the base state: setting, back references, similarity, equality, equalising,
 * reference replacement, copying and by-reference serialization. Reading must mirror writing in
 * order.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Scenes;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Documents;

namespace GalriVo.Geometry.Configurations.States
{
    using GalriVo.Geometry;
    using GalriVo.Geometry.Mechanisms;

    [DebuggerDisplay(("FrameRefPositionableSceneObjectState SceneObject={SceneObject.UserName}"))]
    [DataContract]
    [KnownType("GetKnownType")]
    public class FrameRefPositionableSceneObjectState : SceneObjectState<IPositionableSceneObject>, IEquatable<FrameRefPositionableSceneObjectState>
    {
        #region Private Properties

        private static readonly Guid TypeIdentifier = new Guid("0E3F0CD8-26B5-4E1F-9D87-FDA7EF81811A");
        /// <summary>
        /// Modification kind passed with every FrameMacro change, back-reference update and
        /// by-reference read.
        /// </summary>
        private const PropertyModifications FrameMacroPM = PropertyModifications.FrameMacro;
        
        /// <summary>
        /// Held by reference: copies share it, and it is read and written as a reference. A null
        /// value means the state has nothing to apply.
        /// </summary>
        private IFrameRefMacroAction frameMacro;

        #endregion

        #region Properties

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IFrameRefMacroAction FrameMacro
        {
            get => GetFrameMacro();
            set => SetFrameMacro(value, true);
        }

        #endregion
        
        #region Methods

        protected virtual IFrameRefMacroAction GetFrameMacro()
        {
            return frameMacro;
        }

        /// <summary>
        /// Goes through SetByReference with the old and new macro and passes inManageUndoRedo
        /// along. The field is assigned only inside the callback, which also raises the FrameMacro
        /// change with FrameMacroPM.
        /// </summary>
        public virtual void SetFrameMacro(IFrameRefMacroAction inMaterial, bool inManageUndoRedo)
        {
            this.SetByReference(frameMacro, 
                                inMaterial, 
                                v => { frameMacro = v; OnPropertyChanged(nameof(FrameMacro), FrameMacroPM); }, 
                                nameof(FrameMacro), 
                                FrameMacroPM,
                                inManageUndoRedo);
        }

        /// <summary>
        /// Updates back references from the old macro to inValue, then assigns the field directly
        /// without raising a property change. The constructors use this path.
        /// </summary>
        public virtual void SetFrameMacroRaw(IFrameRefMacroAction inValue)
        {
            this.ModifyBackReferencesRaw(frameMacro, inValue, nameof(FrameMacro), FrameMacroPM);
            frameMacro = inValue;
        }

        #endregion

        #region Ctor

        public FrameRefPositionableSceneObjectState()
        {
            frameMacro = null;
        }

        public FrameRefPositionableSceneObjectState(IPositionableSceneObject inPositionableSceneObject, IFrameRefMacroAction inFrameMacro) : base(inPositionableSceneObject)
        {
            SetFrameMacroRaw(inFrameMacro);
        }

        /// <summary>
        /// Reads the base fields first and then the FrameMacro reference, the same order WriteRaw
        /// writes them. The field is set through the callback.
        /// </summary>
        protected FrameRefPositionableSceneObjectState([NotNull] IReader inReader) : base(inReader)
        {
            inReader.ReadByReference<IFrameRefMacroAction>(nameof(FrameMacro), this, r => { frameMacro = r; }, FrameMacroPM);
        }

        public FrameRefPositionableSceneObjectState(FrameRefPositionableSceneObjectState inFrameRefPositionableSceneObjectState) : 
            this(inFrameRefPositionableSceneObjectState, null) { }

        public FrameRefPositionableSceneObjectState(FrameRefPositionableSceneObjectState inFrameRefPositionableSceneObjectState,
                                                    CopyingInfos inInfos) : 
            base(inFrameRefPositionableSceneObjectState, inInfos)
        {
            // Passes the source's macro object itself, so the copy and the source refer to the
            // same frame macro.
            SetFrameMacroRaw(inFrameRefPositionableSceneObjectState.frameMacro);
        }

        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            return Equals(obj as FrameRefPositionableSceneObjectState);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region ReferencedItemProvider implementation

        /// <summary>
        /// Lists the base items and then the frame macro, skipping a null macro so no null item is
        /// yielded.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // base.
            foreach (var referencedItem in base.GetReferencedItems())
                yield return referencedItem;

            // frame macro.
            if (frameMacro != null)
                yield return frameMacro;
        }

        #endregion
        
        #region ByReferenceProvider implementation

        /// <summary>
        /// Same order as GetReferencedItems. The entry carries the FrameMacro name and
        /// FrameMacroPM, matching what SetFrameMacro and the reader use.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            // base.
            foreach (var byReference in base.GetByReferenceItems())
                yield return byReference;

            // frame macro.
            if (frameMacro != null)
                yield return new ByReference(frameMacro, nameof(FrameMacro), FrameMacroPM);
        }

        #endregion

        #region IKeyFrameable implementation

        public override KeyFrame ToKeyFrame(float inTime)
        {
            return null;
        }
        #endregion

        #region IReference implementation

        public override bool SetTo(
            ISceneDocument inSceneDocument, 
            IScene inScene, 
            Configuration inConfiguration, 
            bool inManageUndoRedo)
        {
            // A state without a macro changes nothing and still reports success.
            if (frameMacro == null)
                return true;

            // The frame reference is rebuilt from the macro for this scene document on each apply.
            // It is then set on the object with the caller's undo flag.
            var frameRef = frameMacro.CreateFrameRef(inSceneDocument);
            SceneObject.SetFrame(frameRef, inManageUndoRedo);
            // Constraints are solved only when the new frame reference exposes
            // IsConstrainsProvider. A null IsConstrainsProvider skips this step.
            frameRef.IsConstrainsProvider?.SolveConstraints(inManageUndoRedo);

            return true;
        }

        #endregion

        #region ISimilar implementation

        public override bool IsSimilar(object inOther)
        {
            if (!(inOther is FrameRefPositionableSceneObjectState otherState))
                return false;

            // Macros are compared with AreSimilar rather than by reference. Two states can
            // therefore be similar even though Equals, which needs the same macro object, says
            // they differ.
            if (!AreSimilar(frameMacro, otherState.frameMacro))
                return false;

            return base.IsSimilar(otherState);
        }

        #endregion

        #region IEquatable implementation

        public bool Equals(FrameRefPositionableSceneObjectState other)
        {
            if (other is null)
                return false;

            // Equality needs the very same macro object. Two distinct macros make the states
            // unequal, however alike they are.
            if (!ReferenceEquals(frameMacro, other.frameMacro))
                return false;

            return base.Equals(other);
        }

        #endregion

        #region IEqualizable implementation

        public override bool Equalise(object inOther)
        {
            if (!(inOther is FrameRefPositionableSceneObjectState otherState))
                return false;

            var result = false;

            // Uses the public setter, so adopting the other state's macro goes through
            // SetFrameMacro with the undo flag set to true.
            if (!ReferenceEquals(frameMacro, otherState.frameMacro))
            {
                FrameMacro = otherState.frameMacro;
                result = true;
            }

            // The non-short-circuit | makes base.Equalise run even after the macro has changed.
            // Example: a different macro and equal base fields give true | false = true.
            return result | base.Equalise(inOther);
        }

        #endregion

        #region IReplaceable implementation

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            if (!(inOther is FrameRefPositionableSceneObjectState otherState))
                return false;

            return base.Replace(otherState, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace receives the current macro, the old and new references, and a setter
            // that calls SetFrameMacro. Its result is combined with the base replacement, which
            // always runs.
            var result = inInfos.Replace(this, frameMacro, inOld, inNew, (v, b) => SetFrameMacro(v, b));

            result |= base.ReplaceReference(inOld, inNew, inInfos);

            return result;
        }

        #endregion

        #region IKnownObject implementation

        /// <summary>
        /// Named by the KnownType attribute on the class, which the data contract serializer calls
        /// to learn the types it may meet. It returns every type from the application's
        /// known-object factory.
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
            return () => new FrameRefPositionableSceneObjectState();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new FrameRefPositionableSceneObjectState(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(FrameRefPositionableSceneObjectState) };
        }
        
        #endregion

        #region IClonable Implementation

        public override object Clone()
        {
            return new FrameRefPositionableSceneObjectState(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new FrameRefPositionableSceneObjectState(this, inInfos);
        }

        #endregion

        #region Serialization

        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first, and their byte count is added to the macro
            // reference's to give the total size written.
            var sizeWritten = base.WriteRaw(inWriter);
            sizeWritten += inWriter.WriteByReference(nameof(FrameMacro), frameMacro);

            return sizeWritten;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Must stay after base.ReadRaw so that it mirrors the write order in WriteRaw.
            inReader.ReadByReference<IFrameRefMacroAction>(nameof(FrameMacro), this, r => { frameMacro = r; }, FrameMacroPM);
        }

        #endregion
    }
}
