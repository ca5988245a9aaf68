/*
 * Holds a positionable frame made of a current frame, an original frame and an optional list of
 * constraints. Edits to the frame or to the constraints go through undo-aware setters and are
 * grouped into one list action where several steps must undo together. Each edit that changes
 * constraints sets needsSolve and calls SolveConstraints, which builds a MechanismMaker over this
 * object and lets it update positions. The list may be null, and every member checks for that.
 * Serialisation writes Frame, ConstraintList and OriginalFrame in that order. Readers of older
 * files, which have no OriginalFrame, copy Frame into it.
 */
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Positioning.Constraints;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Positioning
{
    [DebuggerDisplay("PositioningFrame NeedsSolve={needsSolve} Po=({frame.Po.X}, {frame.Po.Y}, {frame.Po.Z}) Vz=({frame.Vz.X}, {frame.Vz.Y}, {frame.Vz.Z})")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class PositioningFrame : FrameRef, IEquatable<PositioningFrame>, IConstrainsProvider
    {
        #region Fields
        /// <summary>
        /// Value returned by GetTypeIdentifier, so it must stay stable for stored data to keep
        /// resolving to this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("65f47e5f-9de1-4150-93f8-8d10ddefd799");

        /// <summary>
        /// Modification kind used for constraint-list back references and notifications, and also
        /// for the OriginalFrame change notification.
        /// </summary>
        private const PropertyModifications ConstraintListPM = PropertyModifications.Value;

        /// <summary>
        /// Target that Reset restores; each constructor starts it equal to frame, except the
        /// macro-action and copy paths, which take it from their source.
        /// </summary>
        private Frame originalFrame;
        private Frame frame;
        /// <summary>
        /// May be null, for example after Unreference or when a macro action carries no constraint
        /// actions; CanSetPo and CanSetFr treat null like empty.
        /// </summary>
        private ObservableCollection<IConstraint> constraintList;
        /// <summary>
        /// SolveConstraints returns at once while this is false, so each mutating path sets it to
        /// true before solving.
        /// </summary>
        private Boolean needsSolve;
        #endregion

        #region Properties

        [FrameParameterType(Name = "PositioningFrame_OriginalFrame", ResourceType = typeof(Resources))]
        [DataMember(Name = "OriginalFrame")]
        public Frame OriginalFrame
        {
            get { return this.originalFrame; }
            // The property setter always records undo; call SetOriginalFrame with false to skip
            // recording.
            set { this.SetOriginalFrame(value, true); }
        }

        /// <summary>
        /// The assignment raises OnPropertyChanged directly instead of OnFrameChanged, which the
        /// Frame setter uses.
        /// </summary>
        public void SetOriginalFrame(Frame inValue, Boolean inManageUndoRedo)
        {
            SetFrame(this.originalFrame, inValue, delegate(Frame v)
            {
                this.originalFrame = v;
                OnPropertyChanged("OriginalFrame", ConstraintListPM);
            },
            "OriginalFrame",
            inManageUndoRedo);
        }

        /// <summary>
        /// Bypasses undo and change notification entirely.
        /// </summary>
        public void SetOriginalRaw(Frame inValue)
        {
            this.originalFrame = inValue;
        }

        [FrameParameterType(Name = "PositioningFrame_Frame", ResourceType = typeof(Resources))]
        [DataMember(Name = "Fr")]
        public Frame Frame
        {
            get { return frame; }
            set { SetFrame(value, true); }
        }

        /// <summary>
        /// Changes the frame only; constraints are not solved here, see SetFrameAndSolve.
        /// </summary>
        public void SetFrame(Frame inValue, Boolean inManageUndoRedo)
        {
            SetFrame(this.frame, inValue, delegate(Frame v)
            {
                this.frame = v;
                this.OnFrameChanged("Frame");
            }, "Frame", inManageUndoRedo);
        }

        public void SetFrameRaw(Frame inValue)
        {
            this.frame = inValue;
        }

        /// <summary>
        /// With constraints present, setting the frame and solving share one list action, so a
        /// single undo reverts both. The action is closed only when OpenListAction returned true.
        /// Without constraints it only sets the frame.
        /// </summary>
        public void SetFrameAndSolve(Frame inValue, Boolean inManageUndoRedo)
        {
            // Check if this frame contains constraints.
            if (this.constraintList != null && this.constraintList.Count > 0)
            {
                // Manage undo/redo.
                Boolean writeUndoRedoMacro = false;
                IUndoRedoManager undoRedoManager = UndoRedoManager;
                if (undoRedoManager != null)
                    writeUndoRedoMacro = undoRedoManager.OpenListAction();

                // Set value.
                SetFrame(inValue, inManageUndoRedo);

                // Solve the constraints.
                this.needsSolve = true;
                SolveConstraints();

                // Close manage undo/redo.
                if (writeUndoRedoMacro)
                    undoRedoManager.CloseListAction();
            }
            else
                SetFrame(inValue, inManageUndoRedo);
        }

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public ObservableCollection<IConstraint> ConstraintList
        {
            get { return constraintList; }
            set { SetConstraintList(value, true); }
        }

        /// <summary>
        /// The assignment callback notifies through OnFrameChanged; the undo flag is passed on to
        /// SetByReferences.
        /// </summary>
        public void SetConstraintList(ObservableCollection<IConstraint> inValue, Boolean inManageUndoRedo)
        {
            SetByReferences(this.constraintList, inValue, delegate(ObservableCollection<IConstraint> v)
            {
                this.constraintList = v;
                OnFrameChanged("ConstraintList");
            },
            "ConstraintList", ConstraintListPM, inManageUndoRedo);
        }

        /// <summary>
        /// Back references are adjusted from the old list to the new one before the field is
        /// overwritten, because the call needs both lists.
        /// </summary>
        public void SetConstraintListRaw(ObservableCollection<IConstraint> inValue)
        {
            this.ModifyBackReferencesRaw(this.constraintList, inValue, "ConstraintList", ConstraintListPM);
            this.constraintList = inValue;
        }

        [DataMember]
        public Int32[] ConstraintIds
        {
            get { return constraintList?.ToRefIds(); }
            set
            {
                if (value == null)
                    return;
                // The resolve callback assigns by index, which needs the collection to already
                // hold value.Length entries. Each resolved reference is cast to Constraint.
                this.constraintList = ListExtensions.NewObservableCollection<IConstraint>(value.Length);
                ResolveReferences(value, this.constraintList, (i, r) => this.constraintList[i] = (Constraint) r, "ConstraintList", ConstraintListPM);
            }
        }

        /// <summary>
        /// Setting this to true makes the next SolveConstraints call actually run the solver.
        /// </summary>
        public Boolean NeedsSolve
        {
            get { return this.needsSolve; }
            set { this.needsSolve = value; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Both frames start at OXYZ with an empty constraint list, and a solve is flagged as
        /// pending.
        /// </summary>
        public PositioningFrame()
            : base()
        {
            this.originalFrame = Frame.OXYZ;
            this.frame = Frame.OXYZ;
            this.constraintList = new ObservableCollection<IConstraint>();
            this.needsSolve = true;
        }

        public PositioningFrame(Frame inFrame)
            : base()
        {
            this.originalFrame = inFrame;
            this.frame = inFrame;
            this.constraintList = new ObservableCollection<IConstraint>();
            this.needsSolve = true;
        }

        /// <summary>
        /// A null FrameRef falls back to OXYZ; otherwise both frames take its Fr value.
        /// </summary>
        public PositioningFrame(FrameRef inFrameRef)
            : base()
        {
            this.originalFrame = inFrameRef == null ? Frame.OXYZ : inFrameRef.Fr;
            this.frame = inFrameRef == null ? Frame.OXYZ : inFrameRef.Fr;
            this.constraintList = new ObservableCollection<IConstraint>();
            this.needsSolve = true;
        }

        /// <summary>
        /// Starts with a one-element list holding the given constraint; nothing is solved yet.
        /// </summary>
        public PositioningFrame(IConstraint inConstraint)
            : base()
        {
            this.originalFrame = Frame.OXYZ;
            this.frame = Frame.OXYZ;
            this.constraintList = new ObservableCollection<IConstraint>() { inConstraint };
            this.needsSolve = true;
        }

        /// <summary>
        /// Reads fields in the order WriteRaw writes them. The first callback builds the list and
        /// the second fills slot i with each resolved reference. needsSolve is not set here, so it
        /// stays false until some path sets it.
        /// </summary>
        protected PositioningFrame(IReader inReader)
            : base(inReader)
        {
            this.frame = inReader.ReadReadableStruct<Frame>("Frame");
            inReader.ReadByReferences<IConstraint>("ConstraintList", this, delegate(List<IConstraint> l)
            {
                this.constraintList = (l == null) ? null : new ObservableCollection<IConstraint>(l);
            }, delegate(Int32 i, IConstraint r)
            {
                this.constraintList[i] = r;
            }, ConstraintListPM);

            // Older files stored no original frame, so the current frame becomes the reset target.
            if (inReader.FileVersion.IsBefore(1, 0, 61))
                this.originalFrame = this.frame;
            else
                this.originalFrame = inReader.ReadReadableStruct<Frame>("OriginalFrame");
        }

        public PositioningFrame(PositioningFrame inPositioningFrame)
            : this(inPositioningFrame, null)
        {
        }

        /// <summary>
        /// With CopyingInfos the constraints are copied through it. Without it the new collection
        /// holds the same constraint instances as the source.
        /// </summary>
        public PositioningFrame(PositioningFrame inPositioningFrame, CopyingInfos inInfos)
            : base(inPositioningFrame, inInfos)
        {
            this.originalFrame = inPositioningFrame.originalFrame;
            this.frame = inPositioningFrame.frame;

            if (inInfos != null)
                this.constraintList = (inPositioningFrame.constraintList == null) ? null : inInfos.Copy<IConstraint>(inPositioningFrame.constraintList);
            else
                this.constraintList = (inPositioningFrame.constraintList == null) ? null : new ObservableCollection<IConstraint>(inPositioningFrame.constraintList);

            this.needsSolve = true;
        }

        /// <summary>
        /// Rebuilds each constraint from its macro action within the given document, keeping their
        /// order. A null action list gives a null constraint list.
        /// </summary>
        public PositioningFrame(IDocument inDocument, IPositioningFrameMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            this.originalFrame = inMacroAction.OriginalFrame;
            this.frame = inMacroAction.Frame;

            if (inMacroAction.ConstraintMacroActions == null)
                this.constraintList = null;
            else
            {
                this.constraintList = new ObservableCollection<IConstraint>();
                for (Int32 c = 0; c < inMacroAction.ConstraintMacroActions.Count; c++)
                    this.constraintList.Add(inMacroAction.ConstraintMacroActions[c].CreateConstraint(inDocument));
            }

            this.needsSolve = true;
        }
        #endregion

        #region Functions

        /// <summary>
        /// Does nothing when there are no constraints. Otherwise it swaps in an empty list through
        /// the undo-recording property and re-solves, all inside one list action.
        /// </summary>
        public void ClearConstraints()
        {
            if (this.constraintList == null || this.constraintList.Count == 0)
                return;

            // Manage undo/redo.
            Boolean writeUndoRedoMacro = false;
            IUndoRedoManager undoRedoManager = this.UndoRedoManager;
            if (undoRedoManager != null)
                writeUndoRedoMacro = undoRedoManager.OpenListAction();

            // Clear list.
            this.ConstraintList = new ObservableCollection<IConstraint>();
            this.needsSolve = true;
            SolveConstraints();

            // Close manage undo/redo.
            if (writeUndoRedoMacro)
                undoRedoManager.CloseListAction();
        }

        /// <summary>
        /// Runs without an emptiness check. The ObservableCollection constructor throws
        /// ArgumentNullException for a null sequence, and in that case the list action has already
        /// been opened.
        /// </summary>
        public void ReplaceConstraints(IEnumerable<IConstraint> inConstraints)
        {
            // Manage undo/redo.
            Boolean writeUndoRedoMacro = false;
            IUndoRedoManager undoRedoManager = UndoRedoManager;
            if (undoRedoManager != null)
                writeUndoRedoMacro = undoRedoManager.OpenListAction();

            // Clear list.
            ConstraintList = new ObservableCollection<IConstraint>(inConstraints);
            needsSolve = true;
            SolveConstraints();

            // Close manage undo/redo.
            if (writeUndoRedoMacro)
                undoRedoManager.CloseListAction();
        }

        /// <summary>
        /// A null list is created by direct assignment, so that creation is not recorded for undo.
        /// The constraint is then appended at index Count through InsertByReference.
        /// </summary>
        public void AddConstraint(IConstraint inConstraint)
        {
            // Manage undo/redo.
            Boolean writeUndoRedoMacro = false;
            IUndoRedoManager undoRedoManager = UndoRedoManager;
            if (undoRedoManager != null)
                writeUndoRedoMacro = undoRedoManager.OpenListAction();

            // Add constraint.
            if (this.constraintList == null)
                this.constraintList = new ObservableCollection<IConstraint>();

            this.InsertByReference(constraintList, constraintList.Count, inConstraint, null, "ConstraintList", ConstraintListPM, true);
            this.needsSolve = true;
            SolveConstraints();

            // Close manage undo/redo.
            if (writeUndoRedoMacro)
                undoRedoManager.CloseListAction();
        }

        /// <summary>
        /// Searches from the end by reference, so the last occurrence of that instance is the one
        /// removed. When the constraint is absent it returns false before any undo action is
        /// opened.
        /// </summary>
        public Boolean RemoveConstraint(IConstraint inConstraint)
        {
            if (this.constraintList == null)
                return false;

            Int32 index = -1;
            for (Int32 i = this.constraintList.Count - 1; i >= 0; i--)
            {
                if (this.constraintList[i] == inConstraint)
                {
                    index = i;
                    break;
                }
            }

            if (index == -1)
                return false;

            // Manage undo/redo.
            Boolean writeUndoRedoMacro = false;
            IUndoRedoManager undoRedoManager = this.UndoRedoManager;
            if (undoRedoManager != null)
                writeUndoRedoMacro = undoRedoManager.OpenListAction();

            // Remove constraints.
            IConstraint constraint = this.constraintList[index];
            // The constraint releases its own references before it leaves the list.
            constraint.Unreference(true);

            this.RemoveAtByReference(this.constraintList, index, null, "ConstraintList", ConstraintListPM, true);
            this.needsSolve = true;
            SolveConstraints();

            // Close manage undo/redo.
            if (writeUndoRedoMacro)
                undoRedoManager.CloseListAction();

            return true;
        }

        /// <summary>
        /// Registers each constraint with the scene in list order; a null list is skipped.
        /// </summary>
        public void RegisterConstraints(IScene inScene, HandleContext inContext)
        {
            if (this.constraintList == null)
                return;

            for (Int32 i = 0; i < this.constraintList.Count; i++)
                this.constraintList[i].Register(inScene, inContext);
        }

        /// <summary>
        /// Reverse of RegisterConstraints for the same scene.
        /// </summary>
        public void UnregisterConstraints(IScene inScene)
        {
            if (this.constraintList == null)
                return;

            for (Int32 i = 0; i < this.constraintList.Count; i++)
                this.constraintList[i].Unregister(inScene);
        }

        public void SolveConstraints()
        {
            SolveConstraints(true);
        }

        /// <summary>
        /// The solver runs only when a solve is pending and the list is non-empty. Positions are
        /// updated only when MechanismMaker.Solve returns true. The undo flag is forwarded to
        /// UpdatePositions.
        /// </summary>
        public void SolveConstraints(Boolean inManageUndoRedo)
        {
            if (!this.needsSolve)
                return;

            // No need to solve them if there is no constraints.
            if (this.constraintList == null || this.constraintList.Count == 0)
                return;

            MechanismMaker mechMaker = new MechanismMaker(this);

            if (!mechMaker.Solve())
                return;

            mechMaker.UpdatePositions(false, inManageUndoRedo);
        }

        /// <summary>
        /// Returns this positioning frame to its initial state.
        /// </summary>
        public void Reset()
        {
            // Manage undo/redo.
            Boolean writeUndoRedoMacro = false;
            // The list action is closed in the finally block, so an exception while clearing or
            // setting the frame still closes it.
            IUndoRedoManager undoRedoManager = this.UndoRedoManager;
            if (undoRedoManager != null)
                writeUndoRedoMacro = undoRedoManager.OpenListAction();

            try
            {
                // Clear list.
                if (this.constraintList != null && this.constraintList.Count > 0)
                {
                    ConstraintList = new ObservableCollection<IConstraint>();
                    needsSolve = true;
                    // The list was just emptied, so this call returns at the empty-list check.
                    SolveConstraints();
                }

                // Set frame.
                SetFrame(this.originalFrame, true);
            }
            finally
            {
                if (writeUndoRedoMacro)
                    undoRedoManager.CloseListAction();
            }
        }

        public override Boolean Equals(Object obj)
        {
            // A non-PositioningFrame argument becomes null, which the typed Equals rejects.
            return this.Equals(obj as PositioningFrame);
        }

        public override Int32 GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override Boolean IsBasic
        {
            get { return false; }
        }

        public override IConstrainsProvider IsConstrainsProvider
        {
            get { return this; }
        }

        public override IFrameRefMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject)
        {
            return new PositioningFrameMacroAction(this, inPositionableSceneObject);
        }

        /// <summary>
        /// True only when there are no constraints; the same rule holds for CanSetFr.
        /// </summary>
        public override Boolean CanSetPo
        {
            get { return this.constraintList == null || this.constraintList.Count == 0; }
        }

        public override void SetPo(Point inOrigin)
        {
            // Changes the stored frame's origin in place, without undo or change notification.
            this.frame.Po = inOrigin;
        }

        public override Boolean CanSetFr
        {
            get { return this.constraintList == null || this.constraintList.Count == 0; }
        }

        public override void SetFr(Frame inFrame, Boolean inManageUndoRedo)
        {
            SetFrame(inFrame, inManageUndoRedo);
        }

        /// <summary>
        /// The stored frame is converted in place and change is announced. The non-short-circuit
        /// &amp;= always runs the base conversion too, and the result is true only if both report
        /// true.
        /// </summary>
        public override Boolean ApplyUnits(UnitsConfiguration inConfiguration)
        {
            Boolean res = frame.ApplyUnits(inConfiguration);
            OnFrameChanged("Frame");

            res &= base.ApplyUnits(inConfiguration);
            return res;
        }

        /// <summary>
        /// Same conversion as ApplyUnits, without raising the frame change.
        /// </summary>
        public override Boolean ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            Boolean res = frame.ApplyUnits(inConfiguration);

            res &= base.ApplyUnitsRaw(inConfiguration);
            return res;
        }

        // For referenceable.

        public override void Unreference(Boolean inManageUndoRedo)
        {
            // The constraint list is released through the undoable setter (set to null) before the
            // base releases its own references.
            SetConstraintList(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            // An Options change arriving through the ConstraintList back reference re-solves
            // without recording undo and reports Options upward. Every other change is handled by
            // the base.
            if (inModifications.Contains(PropertyModifications.Options) && inBackReference.IsProperty("ConstraintList"))
            {
                this.needsSolve = true;
                this.SolveConstraints(false);
                return PropertyModifications.Options;
            }
            else
                return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        /// <summary>
        /// Yields the base items first, then each constraint.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Include base class references.
            foreach (IEditable editable in base.GetReferencedItems())
                yield return editable;

            // Include constraints references.
            if (this.constraintList != null)
            {
                foreach (Constraint constraint in this.constraintList)
                    yield return constraint;
            }
        }

        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            // Include base class references.
            foreach (ByReference byRef in base.GetByReferenceItems())
                yield return byRef;

            // Include constraints references.
            if (this.constraintList != null)
            {
                // Each constraint is tagged with the same property name and modification kind that
                // the list setters use.
                foreach (Constraint constraint in this.constraintList)
                    yield return new ByReference(constraint, "ConstraintList", ConstraintListPM);
            }
        }

        /// <summary>
        /// Returns the current frame, not the original.
        /// </summary>
        protected override Frame GetFrame()
        {
            return frame;
        }

        // Similarable.

        public override Boolean IsSimilar(Object inOther)
        {
            // Similarity requires equal original and current frames, similar constraint lists and
            // a similar base.
            PositioningFrame otherFrame = inOther as PositioningFrame;
            if (otherFrame == null)
                return false;

            if (!originalFrame.Equals(otherFrame.originalFrame))
                return false;

            if (!frame.Equals(otherFrame.frame))
                return false;

            if (!Editable.AreSimilar<IConstraint>(constraintList, otherFrame.constraintList))
                return false;

            return base.IsSimilar(otherFrame);
        }

        // Equatable.

        public Boolean Equals(PositioningFrame other)
        {
            if (other == null)
                return false;

            if (!originalFrame.Equals(other.originalFrame))
                return false;

            if (!frame.Equals(other.frame))
                return false;

            if (!constraintList.ListReferenceEquals<IConstraint>(other.constraintList))
                return false;

            return base.Equals(other);
        }

        // Equalisable.

        public override Boolean Equalise(Object inOther)
        {
            // Only the current frame is copied, through the undoable Frame setter; the original
            // frame and constraints stay unchanged. The non-short-circuit | always lets the base
            // equalise too.
            PositioningFrame otherFrame = inOther as PositioningFrame;
            if (otherFrame == null)
                return false;

            Boolean res = false;

            if (!frame.Equals(otherFrame.frame))
            {
                Frame = otherFrame.frame;
                res = true;
            }

            return res | base.Equalise(inOther);
        }

        // IConstrainsProvider.

        public IEnumerable<IConstraint> Constraints
        {
            get { return this.constraintList; }
        }

        public Frame GroundFrame
        {
            // The ground reported to constraint consumers is always the world frame OXYZ.
            get { return Frame.OXYZ; }
        }

        public void Update(Frame inFrame, IEnumerable<IConstraint> inConstraints, Boolean inSolve)
        {
            // Manage undo/redo.
            IUndoRedoManager undoRedoManager = this.UndoRedoManager;
            // Undo is grouped only when recording is on and the manager accepts a new action.
            Boolean writeUndoRedoMacro = this.UndoRedoRecording && undoRedoManager != null && undoRedoManager.CanPushAction();

            Boolean needsClosing = false;
            if (writeUndoRedoMacro)
                needsClosing = undoRedoManager.OpenListAction();

            // Set values.
            this.Frame = inFrame;
            this.ConstraintList = new ObservableCollection<IConstraint>(inConstraints);

            // Manage undo/redo.
            if (needsClosing)
                undoRedoManager.CloseListAction();

            // The solve runs after the group is closed, so its changes are outside that undo
            // action. needsSolve is not set here, so the solve only runs if a solve is already
            // pending.
            if (inSolve)
                this.SolveConstraints();
        }

        public void GetRigidGroups(List<IConstrainable> ioConstrainables)
        {
            // Adds whatever GetConstrainable returns, which may be null.
            ioConstrainables.Add(this.GetConstrainable());
        }

        /// <summary>
        /// Returns the first back-referencing editable that is an IConstrainable, or null when
        /// there is none.
        /// </summary>
        public IConstrainable GetConstrainable()
        {
            for (Int32 i = 0; i < base.BackReferencesCount; i++)
            {
                IConstrainable res = this.GetBackReference(i).Editable as IConstrainable;
                if (res != null)
                    return res;
            }

            return null;
        }

        // Serialisation.

        #region Serialisation
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            // Sums the counts returned by the base and by each field write. The field order must
            // match ReadRaw and the reader constructor.
            Int64 res = base.WriteRaw(inWriter);

            res += inWriter.WriteWritableStruct("Frame", ref frame);
            res += inWriter.WriteByReferences<IConstraint>("ConstraintList", constraintList);

            // 1.0.0.61
            res += inWriter.WriteWritableStruct("OriginalFrame", ref originalFrame);

            return res;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Mirrors the reader constructor: Frame, then the constraint list resolved by index,
            // then OriginalFrame or a copy of Frame for older files.
            base.ReadRaw(inReader);

            this.frame = inReader.ReadReadableStruct<Frame>("Frame");
            inReader.ReadByReferences<IConstraint>("ConstraintList", this, delegate(List<IConstraint> l)
            {
                this.constraintList = (l == null) ? null : new ObservableCollection<IConstraint>(l);
            }, delegate(Int32 i, IConstraint r)
            {
                this.constraintList[i] = r;
            }, ConstraintListPM);

            // 1.0.0.61.
            if (inReader.FileVersion.IsBefore(1, 0, 61))
                this.originalFrame = this.frame;
            else
                this.originalFrame = inReader.ReadReadableStruct<Frame>("OriginalFrame");
        }
        #endregion

        // Class methods.

        #region Class methods
        #region Read versionned

        #region Read known item

        /// <summary>
        /// Returns the type identifier of this class.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Returns a known editable instanciator delegate.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate() { return new PositioningFrame(); };
        }

        /// <summary>
        /// Returns a known editable instanciator width reader delegate.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Uses the protected reader constructor, so the stream must be positioned at this
            // object's data.
            return delegate(IReader reader) { return new PositioningFrame(reader); };
        }
        #endregion

        #endregion

        #region Known types
        /// <summary>
        /// Returns all known types.
        /// </summary>
        /// <returns>All known types.</returns>
        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            // Resolved through the KnownType attribute; it returns every type in the application's
            // known-object factory so the data contract serializer can resolve them.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Type[] GetKnownTypes()
        {
            // Reports only this class itself, unlike the static list used by the data contract.
            return new Type[] { typeof(PositioningFrame) };
        }

        #endregion

        #region Cloning operations

        public override Object Clone()
        {
            // Goes through the copy constructor without CopyingInfos, so the clone shares the
            // constraint instances.
            return new PositioningFrame(this);
        }

        public override Object Copy(CopyingInfos inInfos)
        {
            return new PositioningFrame(this, inInfos);
        }

        #endregion

        #region Replacing operations

        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            // Only checks the type before delegating; no field of this class is replaced here.
            PositioningFrame otherFrame = inOther as PositioningFrame;
            if (otherFrame == null)
                return false;

            return base.Replace(otherFrame, inInfos);
        }

        public override Boolean ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Replaces matching constraints in the list through the undo-aware setter callback.
            Boolean res = inInfos.Replace<IConstraint>(
                this, constraintList, inOld, inNew,
                (v, b) => this.SetConstraintList(v, b));

            // The non-short-circuit | lets the base replacement run whether or not a constraint
            // was replaced.
            return base.ReplaceReference(inOld, inNew, inInfos) | res;
        }
        #endregion

        #region Value changed notification

        protected override void OnPropertyChanged(String inPropertyName, PropertyModifications inModifications)
        {
            // If a constraint property has changed, the constraints need to be solved again.
            if (String.Equals(inPropertyName, "ConstraintList", StringComparison.Ordinal))
                this.SolveConstraints();

            base.OnPropertyChanged(inPropertyName, inModifications);
        }
        #endregion

        #endregion

        #endregion
    }
}
