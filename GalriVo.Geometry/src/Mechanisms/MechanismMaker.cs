/*
 * Builds a solvable Mechanism from a constraints provider, then runs solves and drags on it. Set
 * and Initialize record the provider's constrainable as the only rigid group. MakeMechanism then
 * creates one Body per group, with group i as body i+1. It adds joints for the provider's
 * constraints, fixed ones first, and then any additional constraints. Solve, or StartDrag followed
 * by Drag, runs the solver. UpdatePositions writes the solved body frames back to the
 * constrainables, relative to the cached parent frame. Operations that check for a provider return
 * false or do nothing without one, and SetDragElement must run before StartDrag so the picked
 * group and point are known.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Mechanisms.Joints;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Positioning.Constraints;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;

namespace GalriVo.Geometry.Mechanisms
{
    public sealed class MechanismMaker
    {
        /// <summary>
        /// Reads false before any mechanism has been built, so callers can test it at any time.
        /// </summary>
        public bool DragIsPending
        {
            get
            {
                if (mechanism == null)
                    return false;
                return mechanism.IsDragPending;
            }
        }

        /// <summary>
        /// Records which rigid group is dragged and where it was picked. The absolute point is
        /// converted into the group's constraint frame, so StartDrag can give the solver a point
        /// attached to that body. Without a provider it returns before touching any field. If the
        /// constrainable is not in rigidGroups, rigidGroupIx becomes -1 and pickedPoint keeps its
        /// previous value.
        /// </summary>
        public void SetDragElement(Point inPoint, bool inIsMoveLocal)
        {
            if (!CheckOperationIsSet())
                return;

            rigidGroupIx = rigidGroups.IndexOf(constrainable);
            if (rigidGroupIx != -1)
            {
                var vConstrainable = rigidGroups[rigidGroupIx];
                pickedPoint = vConstrainable.ConstraintFrame.ToRelative(inPoint);
            }
            // UpdatePositions reads this flag to choose between moving only the dragged group and
            // rewriting every group's frame.
            isMoveLocal = inIsMoveLocal;
        }

        /// <summary>
        /// Starts a drag.
        /// </summary>
        /// <param name="inConstraints">An additionnal set of constraints.
        /// This set of constraints will be applied independantly of the constrainscontainer.
        /// This will allow to generate a transformation that displays the tested constraint.
        /// </param>
        /// <param name="inUseConstrainsProviderJoint">Indicates it the constrainscontainer must be
        /// taken in account when building the mechanism.
        /// </param>
        /// <param name="inCursorDrag">indicates the solver that the drag is a cursor drag.</param>
        /// <returns>returns false if the drag cannot be started.</returns>
        public bool StartDrag(IList<IConstraint> inConstraints, bool inUseConstrainsProviderJoint, bool inConstraintsAreEvanescent, DragMode inDragMode, bool inCursorDrag)
        {
            // Ends a drag still open on the old mechanism before MakeMechanism replaces that
            // mechanism with a new one.
            if (DragIsPending)
                mechanism.EndDrag();

            // The mechanism is rebuilt on every start, so joints from an earlier drag's additional
            // constraints do not reach this one.
            if (!MakeMechanism(inConstraints, inUseConstrainsProviderJoint, inConstraintsAreEvanescent))
                return false;

            mechanism.IsCursorDrag = inCursorDrag;
            mechanism.DragMode = inDragMode;

            // Group i is body i+1, so the dragged group at index 0 is passed to the solver as body
            // 1 together with its body-relative picked point.
            var vBody = mechanism.GetBody(rigidGroupIx + 1);
            mechanism.StartDrag(vBody, pickedPoint);

            return true;
        }

        /// <summary>
        /// Does nothing unless a mechanism exists and its drag is pending; solved positions reach
        /// the constrainables only through UpdatePositions.
        /// </summary>
        public void Drag(bool inUsesDragAxis, Axis inAxis)
        {
            if (mechanism == null)
                return;

            if (!mechanism.IsDragPending)
                return;

            mechanism.Drag(inUsesDragAxis, inAxis);
        }

        /// <summary>
        /// Ends any drag and commits the solved frames through the non-local branch of
        /// UpdatePositions, with undo handling. It then forgets the additional constraints. A
        /// mechanism must already have been built, because mechanism is dereferenced directly.
        /// </summary>
        public void ValidateAutomaticConstraints()
        {
            if (mechanism.IsDragPending)
                mechanism.EndDrag();

            UpdatePositions(false);
            if (automaticConstraints != null && !constraintsAreEvanescent && rigidGroupIx != -1)
            {
                var vConstrainable = rigidGroups[rigidGroupIx];
                var vPoint = vConstrainable.ConstraintFrame.ToAbsolute(pickedPoint);
            }
            automaticConstraints = null;
        }

        /// <summary>
        /// Replaced by every MakeMechanism call and set to null by Reset; null until the first
        /// build.
        /// </summary>
        private Mechanism mechanism;
        /// <summary>
        /// Inside this class only Initialize adds to this list, and it adds only the provider's
        /// constrainable, so the list holds zero or one element.
        /// </summary>
        private ConstrainableList rigidGroups;
        /// <summary>
        /// Additional constraints of the last build, kept so ValidateAutomaticConstraints can clear
        /// them.
        /// </summary>
        private IList<IConstraint> automaticConstraints;
        private bool constraintsAreEvanescent;
        private IConstrainsProvider constrainsProvider;
        private IConstrainable constrainable;
        /// <summary>
        /// Absolute display frame of the constrainable's parent, captured in Initialize;
        /// UpdatePositions expresses body frames relative to it.
        /// </summary>
        private Frame constrainableAbsoluteFrame;
        private Frame rootFrame;
        /// <summary>
        /// Index in rigidGroups of the dragged group, or -1 when none is picked. With -1,
        /// MakeMechanism fixes no body.
        /// </summary>
        private int rigidGroupIx;
        /// <summary>
        /// Picked point expressed in the dragged group's constraint frame, not in absolute
        /// coordinates.
        /// </summary>
        private Point pickedPoint;
        private bool isMoveLocal;

        public MechanismMaker()
        {
            mechanism = null;
            constrainsProvider = null;
            rootFrame = Frame.OXYZ;
            // -1 marks that no group is picked yet.
            rigidGroupIx = -1;
            rigidGroups = new ConstrainableList(10);
        }

        public MechanismMaker(IConstrainsProvider inConstrainsProvider) : this()
        {
            Set(inConstrainsProvider, false);
        }

        public Frame RootFrame
        {
            set { rootFrame = value; }
        }

        public Mechanism Mechanism
        {
            get { return mechanism; }
        }

        /// <summary>
        /// Reads the mechanism without a guard, so it needs a built mechanism.
        /// </summary>
        public bool HasSolverFailed
        {
            get { return mechanism.HasSolverFailed; }
        }
        
        /// <summary>
        /// Returns early only for the same non-null provider with no reset requested, keeping the
        /// current mechanism and groups. Any other call, including one with null, runs Initialize
        /// and discards the mechanism.
        /// </summary>
        public void Set(IConstrainsProvider inConstrainsProvider, bool inResetsMechanism)
        {
            if(inConstrainsProvider != null && inConstrainsProvider == constrainsProvider & !inResetsMechanism)
                return;
            constrainsProvider = inConstrainsProvider;
            Initialize();
        }

        /// <summary>
        /// Builds a mechanism from a lists of constrainables and solves the mechanism.
        /// </summary>
        /// <returns>TRUE if the solve has been done.</returns>
        public bool Solve()
        {
            if (!CheckOperationIsSet())
                return false;

            // Uses the provider's joints and no additional constraints; a solver failure makes the
            // result false.
            if (!MakeMechanism(null, true, false))
                return false;

            mechanism.Solve();
            return !mechanism.HasSolverFailed;
        }

        /// <summary>
        /// Builds a mechanism from a lists of constrainables and solves the mechanism.
        /// </summary>
        /// <param name="inConstraint">This constraint is used to build the mechanism to solve
        /// the providers constraints.
        /// If NULL no additionnal constraints are used.
        /// </param>
        /// <param name="inUseConstrainsProviderJoint">Indicates if the constrainscontainer is used.</param>
        /// <returns>TRUE if the solve has been done.</returns>
        public bool Solve(IConstraint inConstraint, bool inUseConstrainsProviderJoint)
        {
            // A null constraint yields a null list, so the overload below adds no additional
            // joints.
            List<IConstraint> vConstraints = null;
            if (inConstraint != null)
            {
                vConstraints = new List<IConstraint>(1);
                vConstraints.Add(inConstraint);
            }
            return Solve(vConstraints, inUseConstrainsProviderJoint);
        }

        /// <summary>
        /// Builds a mechanism from a lists of constrainables and solves the mechanism.
        /// </summary>
        /// <param name="inConstraints">
        /// This set of constraints is used to build the mechanism to solve
        /// the providers constraints. A typical use would be to add a distance or angle constraint.
        /// If NULL no additionnal constraints are used.
        /// </param>
        /// <param name="inUseConstrainsProviderJoint">Indicates if the constrainscontainer is used.</param>
        /// <returns>TRUE if the solve has been done.</returns>
        public bool Solve(IList<IConstraint> inConstraints, bool inUseConstrainsProviderJoint)
        {
            if (!CheckOperationIsSet())
                return false;

            if (!MakeMechanism(inConstraints, inUseConstrainsProviderJoint, false))
                return false;

            mechanism.Solve();
            return !mechanism.HasSolverFailed;
        }

        /// <summary>
        /// Replaces the mechanism, adds one body per rigid group, then adds joints: provider joints
        /// first, then the additional ones. It returns false on a missing provider, on the first
        /// joint that cannot be added, or on any exception. On failure the field keeps the partly
        /// built mechanism.
        /// </summary>
        internal bool MakeMechanism(IList<IConstraint> inAdditionnalConstraints, bool inUseConstrainsProviderJoint, bool inConstraintsAreEvanescent)
        {
            try
            {
                if (!CheckOperationIsSet())
                    return false;

                // The provider's ground frame becomes the mechanism's reference; the OXYZ branch
                // is reached only if the provider is null.
                if (constrainsProvider == null)
                    mechanism = new Mechanism(Frame.OXYZ);
                else
                    mechanism = new Mechanism(constrainsProvider.GroundFrame);

                mechanism.FindsConstraintStates = true;
                for (int i = 0; i < rigidGroups.Count; ++i)
                {
                    IConstrainable vConstrainable = rigidGroups[i];
                    Body vBody;
                    if (i == rigidGroupIx)
                    {
                        // To avoid incremental rounding errors, we work with the absolute frame,
                        // we do not build it.
                        vBody = new Body(mechanism, vConstrainable.AbsoluteDisplayPositioningFrame);
                    }
                    else
                    {
                        vBody = new Body(mechanism, vConstrainable.AbsoluteDisplayPositioningFrame);
                        // When a group is being dragged, every other group's body is fixed, so
                        // only the dragged body can move in the solve.
                        if (rigidGroupIx != -1)
                            vBody.IsFixed = true;
                    }
                    vBody.Tag = vConstrainable.BodyTag;

                    mechanism.AddBody(vBody);
                }

                if (inUseConstrainsProviderJoint)
                {
                    if (!AddConstraintsJoints())
                        return false;
                }

                // Stored before the joints are added, so the fields reflect this call even if a
                // joint later fails.
                automaticConstraints = inAdditionnalConstraints;
                constraintsAreEvanescent = inConstraintsAreEvanescent;
                // Null entries are skipped; the first entry whose joint cannot be added aborts the
                // build.
                if (automaticConstraints != null)
                {
                    for (int i = 0; i < automaticConstraints.Count; ++i)
                    {
                        IConstraint vConstraint = automaticConstraints[i];
                        if (vConstraint != null)
                        {
                            if (!AddJoint(vConstraint))
                                return false;
                        }
                    }
                }
            }
            catch
            {
                // Any exception during the build is reported as false instead of propagating.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the joint of a constraint to the mechanism.
        /// </summary>
        /// <param name="inConstraint">The constraint to be added.</param>
        /// <returns>TRUE if the joint has been added.</returns>
        public bool AddJoint(IConstraint inConstraint)
        {
            // A FixedConstraint anchors a single body. Its SourceConstraint must be an
            // IConstrainable, whose group index selects the body, and the second body is passed as
            // null. An element outside rigidGroups maps to index 0.
            FixedConstraint vFixed = inConstraint as FixedConstraint;
            if (vFixed != null)
            {
                IConstrainable vConstrainable = vFixed.SourceConstraint as IConstrainable;
                if (vConstrainable == null)
                    return false;

                int vIx = GetRigidGroupIndex(vConstrainable);
                Body vBody = mechanism.GetBody(vIx);
                return vFixed.AddToMechanism(vBody, null, mechanism);
            }

            // Other constraints need at least one source element; an empty destination list
            // resolves to index 0.
            List<IConstrainable> vSourceElements = new List<IConstrainable>(10);
            inConstraint.GetSourceElements(vSourceElements);
            if (vSourceElements.Count == 0)
                return false;

            List<IConstrainable> vDestinationElements = new List<IConstrainable>(10);
            inConstraint.GetDestinationElements(vDestinationElements);

            int vSourceRigidGroupIx, vDestinationRigidGroupIx;
            bool vAreBothFixed;
            // Fails when either side spans several groups or both sides share one group. When both
            // bodies are fixed, it succeeds without adding a joint.
            if (GetSourceAndDestination(vSourceElements, vDestinationElements, out vSourceRigidGroupIx, out vDestinationRigidGroupIx, out vAreBothFixed))
            {
                if (vAreBothFixed)
                    return true;

                return inConstraint.AddToMechanism(
                    mechanism.GetBody(vSourceRigidGroupIx),
                    mechanism.GetBody(vDestinationRigidGroupIx),
                    mechanism);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds one so that group i maps to body i+1; an element not found gives -1 + 1 = 0.
        /// </summary>
        internal int GetRigidGroupIndex(IConstrainable inElement)
        {
            return rigidGroups.IndexOf(inElement) + 1;
        }

        /// <summary>
        /// Empty gives 0, and elements that all map to the same index give that index. For example,
        /// two elements of group 0 give 1, while one element of group 0 plus one element outside
        /// the list give 1 and 0, so the result is -1.
        /// </summary>
        internal int GetRigidGroupIndex(List<IConstrainable> inConstrainables)
        {
            if (inConstrainables.Count == 0)
                return 0;

            // -1 works as the "not set" marker because the single-element overload never returns
            // less than 0.
            int vRigidGroupIx = -1;
            for (int i = 0; i < inConstrainables.Count; ++i)
            {
                int vRigidGroupIxi = GetRigidGroupIndex(inConstrainables[i]);
                if (vRigidGroupIx == -1)
                    vRigidGroupIx = vRigidGroupIxi;
                else if (vRigidGroupIx != vRigidGroupIxi)
                    return -1;
            }
            return vRigidGroupIx;
        }

        internal bool GetSourceAndDestination(
            List<IConstrainable> inSourceElements, List<IConstrainable> inDestinationElements,
            out int outSourceRigidGroupIx, out int outDestinationRigidGroupIx, out bool outAreBothFixed)
        {
            outSourceRigidGroupIx = GetRigidGroupIndex(inSourceElements);
            outDestinationRigidGroupIx = GetRigidGroupIndex(inDestinationElements);
            outAreBothFixed = false;
            if (outSourceRigidGroupIx == -1 || outDestinationRigidGroupIx == -1)
                return false;

            // A joint needs two distinct bodies, so a constraint whose two sides resolve to the
            // same body is refused.
            if (outSourceRigidGroupIx == outDestinationRigidGroupIx)
            {
                return false;
            }

            Body vSource = mechanism.GetBody(outSourceRigidGroupIx);
            Body vDestination = mechanism.GetBody(outDestinationRigidGroupIx);
            // A joint between two fixed bodies could not change anything, so the caller is told to
            // skip it while still reporting success.
            if (vSource.IsFixed && vDestination.IsFixed)
            {
                outAreBothFixed = true;
                return true;
            }

            return true;
        }

        /// <summary>
        /// Clears the mechanism and groups before reading the provider. With a null provider, or a
        /// provider whose constrainable is null, rigidGroups stays empty. The constrainable and
        /// rigidGroupIx keep their old values.
        /// </summary>
        private void Initialize()
        {
            Reset();
            
            if (constrainsProvider == null)
                return;

            constrainable = constrainsProvider.GetConstrainable();
            if (constrainable != null)
            {
                rigidGroups.Add(constrainable);
                // Cached once here; later moves of the parent are not seen until Set
                // reinitializes.
                constrainableAbsoluteFrame = constrainable.Parent.AbsoluteDisplayPositioningFrame;
            }
        }

        /// <summary>
        /// Adds joints for every FixedConstraint before joints for any other constraint, in two
        /// passes over the same collection. The first AddJoint failure returns false, and joints
        /// already added stay in the mechanism.
        /// </summary>
        private bool AddConstraintsJoints()
        {
            if (constrainsProvider == null)
                return true;

            foreach (Constraint vConstraint in constrainsProvider.Constraints)
            {
                if (vConstraint != null)
                {
                    if (vConstraint is FixedConstraint)
                    {
                        if (!AddJoint(vConstraint))
                            return false;
                    }
                }
            }

            foreach (Constraint vConstraint in constrainsProvider.Constraints)
            {
                if (vConstraint != null)
                {
                    if (!(vConstraint is FixedConstraint))
                    {
                        if (!AddJoint(vConstraint))
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Leaves constrainable, rigidGroupIx, pickedPoint and isMoveLocal unchanged.
        /// </summary>
        private void Reset()
        {
            mechanism = null;
            rigidGroups.Clear();
        }

        private bool CheckOperationIsSet()
        {
            return constrainsProvider != null;
        }

        /// <summary>
        /// Defaults to recording undo and redo.
        /// </summary>
        public void UpdatePositions(bool inSimulates)
        {
            UpdatePositions(inSimulates, true);
        }

        /// <summary>
        /// Skipped when no mechanism exists or the last solve failed, so a failed solve never
        /// writes frames back.
        /// </summary>
        public void UpdatePositions(bool inSimulates, bool inManageUndoRedo)
        {
            if (mechanism == null)
                return;

            if (HasSolverFailed)
                return;

            // First body is the rootframe.
            var vCount = rigidGroups.Count;

            // The local path runs only while simulating (Drag passes true); a commit through
            // ValidateAutomaticConstraints always takes the loop below.
            if (isMoveLocal & inSimulates)
            {
                var vGroupIx = rigidGroupIx;

                var vBodyFrame = mechanism.GetBody(vGroupIx + 1).Frame; // element fram (its component frame).
                var vBodyManagerFrame = constrainableAbsoluteFrame;     // element parent frame (the frame of the assembly in wich the element is).
                // Expresses the solved body frame in the parent's frame, giving the frame the
                // constrainable should have relative to its parent.
                var vDeltaFrame = vBodyManagerFrame.ToRelative(vBodyFrame);

                // Only the dragged group is moved, through Move instead of SetConstraintFrame.
                rigidGroups[vGroupIx].Move(vDeltaFrame);
            }

            else
            {
                for (int i = 0; i < vCount; ++i)
                {
                    // Group i is read from body i + 1, matching the order in which MakeMechanism
                    // added the bodies.
                    Body vBody = mechanism.GetBody(i + 1);

                    var vBodyFrame = vBody.Frame;                           // element fram (its component frame).
                    var vBodyManagerFrame = constrainableAbsoluteFrame;     // element parent frame (the frame of the assembly in wich the element is).
                    var vDeltaFrame = vBodyManagerFrame.ToRelative(vBodyFrame);

                    // Every group gets its frame relative to the same cached parent frame, with
                    // undo handled as requested.
                    rigidGroups[i].SetConstraintFrame(vDeltaFrame, inManageUndoRedo);
                }
            }

        }

    }
}
