using System;
using System.Collections.Generic;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Mechanisms
{
    /// <summary>
    /// This class encapsulates a MechanismMaker.
    /// It is dedicated to the move of elements or subsets (assemblies or parts).
    /// Three responsabilities are added to the MechanismMaker:
    /// - the move of the view: there are two moves: move of the view and move of a picked point
    /// in the view.
    /// - use of the constraints of the element to be moved and / or of the constraints of the scene.
    /// - mananging the local move case.
    /// </summary>
    public sealed class MechanismManager
    {
        /// <summary>
        /// The mechanism maker that will be used.
        /// </summary>
        private MechanismMaker mechanismMaker;

        /// <summary>
        /// Indicates if a session is opened.
        /// </summary>
        private bool isSessionOpen;

        /// <summary>
        /// Indicates if the drag is being used.
        /// </summary>
        private bool usesDrag;

        /// <summary>
        /// Indicates if the current picked axis is used.
        /// </summary>
        private bool usesPointerAxis;

        /// <summary>
        /// Indicates if the inital drag has succeeded. Subsequent drag can then occur.
        /// </summary>
        private bool isDragStarted;

        /// <summary>
        /// The manager owns its maker; it has no provider until OpenSession sets one.
        /// </summary>
        public MechanismManager()
        {
            mechanismMaker = new MechanismMaker();
        }

        public bool IsSessionOpen
        {
            get { return isSessionOpen; }
        }

        public MechanismMaker MechanismMaker
        {
            get { return mechanismMaker; }
        }

        public bool UsesDrag
        {
            get { return usesDrag; }
            set { usesDrag = value; }
        }

        public bool UsesPointerPosition
        {
            get { return usesPointerAxis; }
            set { usesPointerAxis = value; }
        }

        /// <summary>
        /// Opens a move session.
        /// </summary>
        /// <param name="inPositioning">
        /// The provider of constraints, typically an instance of positioning.
        /// </param>
        /// <param name="inPickingEventArgs">The current picked point (the point on which the drag is started).</param>
        /// <param name="inUsesDrag">Indicates if the manager is using the drag mode. If false, the new constraint state
        /// is computed and only valid configuration is considered.
        /// </param>
        /// <param name="inUsesPointerPosition">
        /// Indicates if the current picked axis is used.
        /// </param>
        /// <param name="inLocalMove">Indicates if the move is a local move.</param>
        /// <param name="inResetsMechanism">Indicates if the mecanism that may already exists (or not)
        /// must be reset.</param>
        public void OpenSession(IConstrainsProvider inPositioning,
            Axis inPickingEventArgs, bool inUsesDrag, bool inUsesPointerPosition, bool inLocalMove, bool inResetsMechanism)
        {
            // The formatted text is built but never used by the method.
            var vDbg = String.Format("MechanismManager.OpenSession: UsesDrag={0}, LocalMove={1}, ResetMechanism={2}",
                            inUsesDrag.ToString(), inLocalMove.ToString(), inResetsMechanism.ToString());

            usesDrag = inUsesDrag;
            usesPointerAxis = inUsesPointerPosition;
            // Sets the provider before the drag element, because SetDragElement searches the
            // groups that Set rebuilds.
            mechanismMaker.Set(inPositioning, inResetsMechanism);
            // Only the origin of the picking axis is used as the picked point.
            mechanismMaker.SetDragElement(inPickingEventArgs.Po, inLocalMove);
            isSessionOpen = true;
        }

        /// <summary>
        /// Closes the current move session.
        /// </summary>
        private void CloseSession()
        {
            // Closing twice or closing during a drag is treated as a usage error and throws.
            if (!isSessionOpen)
                throw new System.Exception("Mechanism manager: invalid attempt to close unopen session.");

            if (mechanismMaker.DragIsPending)
                throw new System.Exception("Mechanism manager: invalid attempt to close session with pending drag.");

            isSessionOpen = false;
        }

        /// <summary>
        /// Solves the mechanism.
        /// </summary>
        /// <returns>TRUE if the solve succeeds.</returns>
        public bool Solve()
        {
            return mechanismMaker.Solve();
        }

        /// <summary>
        /// Starts or restart a drag.
        /// </summary>
        /// <param name="inConstraints">An additionnal set of constraints.
        /// This set of constraints will be applied independantly of the constraintscontainer.
        /// This will allow to generate a transformation that displays the tested constraint.
        /// </param>
        /// <param name="inUseConstrainsProviderJoint">Indicates it the constraintscontainer must be
        /// taken in account when building the mechanism.
        /// </param>
        /// <returns>returns false if the drag cannot be started.</returns>
        public bool StartOrRestartDrag(IList<IConstraint> inConstraints, bool inUseConstrainsProviderJoint)
        {
            // Plain drags use free mode and non-evanescent constraints.
            return StartOrRestartDrag(inConstraints, inUseConstrainsProviderJoint, false, DragMode.Free);
        }

        /// <summary>
        /// Starts or restart a drag, when no constraint is left at the end of the drag (typical use case
        /// is a delayed constraint).
        /// </summary>
        /// <param name="inDragMode">The drag mode.</param>
        /// <param name="inUseConstrainsProviderJoint">Indicates it the constrainscontainer must be
        /// taken in account when building the mechanism.
        /// </param>
        /// <returns>returns false if the drag cannot be started.</returns>
        public bool StartOrRestartDrag(DragMode inDragMode, bool inUseConstrainsProviderJoint)
        {
            return StartOrRestartDrag(null , inUseConstrainsProviderJoint, false, inDragMode);
        }

        private bool StartOrRestartDrag(IList<IConstraint> inConstraints, bool inUseConstrainsProviderJoint, bool inConstraintsAreEvanescent, DragMode inDragMode)
        {
            // The pointer-axis flag is passed as the cursor-drag flag of the maker.
            if (!mechanismMaker.StartDrag(inConstraints, inUseConstrainsProviderJoint, inConstraintsAreEvanescent, inDragMode, usesPointerAxis))
                return false;

            // Later Drag calls are ignored until a start has succeeded once.
            isDragStarted = true;
            return true;
        }

        public void Drag(Axis inPickingAxis)
        {
            if (!isDragStarted)
                return;

            if (!mechanismMaker.DragIsPending)
                return;

            mechanismMaker.Drag(usesPointerAxis, inPickingAxis);
            // Positions are written in simulation mode, so a local move only moves the dragged
            // group.
            mechanismMaker.UpdatePositions(true);
        }

        /// <summary>
        /// Tests the constraint of the constraintscontainer by solving the constraintscontainer modified
        /// with the tested constraint.
        /// </summary>
        /// <param name="inPickingAxis">
        /// Drag axis computed from the current point and the picked point (that on which the drag was started).
        /// </param>
        /// <returns>TRUE if the solving test succeeds.</returns>
        public bool TestConstraint(Axis inPickingAxis)
        {
            // In drag mode the test drags toward the picking axis; otherwise it only checks that a
            // plain solve succeeds.
            if (usesDrag)
            {
                if (!StartOrRestartDrag(null, true))
                    return false;

                Drag(inPickingAxis);
                return !mechanismMaker.HasSolverFailed;
            }
            else
            {
                return mechanismMaker.Solve();
            }
        }

        /// <summary>
        /// Tests the constraint of the constraintscontainer by solving the constraintscontainer modified
        /// with the tested constraint.
        /// </summary>
        /// <param name="inConstraint">The tested constraint.</param>
        /// <param name="inUseConstrainsProviderJoint">Indicates it the constraintscontainer will
        /// be considered or not.</param>
        /// <param name="inPickingAxis">
        /// Drag axis computed from the current point and the picked point (that on which the drag was started).
        /// </param>
        /// <returns>TRUE if the solving test succeeds.</returns>
        public bool TestConstraint(IConstraint inConstraint, bool inUseConstrainsProviderJoint, Axis inPickingAxis)
        {
            if (usesDrag)
            {
                // The single constraint is wrapped in a list so it goes through the same drag path
                // as a set.
                var vArray = new List<IConstraint>(1) { inConstraint };
                if (!StartOrRestartDrag(vArray, inUseConstrainsProviderJoint))
                    return false;
                Drag(inPickingAxis);
                return !mechanismMaker.HasSolverFailed;
            }
            else
            {
                return mechanismMaker.Solve(inConstraint, inUseConstrainsProviderJoint);
            }
        }

        /// <summary>
        /// Tests a set of constraints.
        /// </summary>
        /// <param name="inConstraints">The set of tested constraints.</param>
        /// <param name="inUseConstrainsProviderJoint">Indicates it the constrainscontainer will
        /// be considered or not.</param>
        /// <param name="inPickingAxis">
        /// Drag axis computed from the current point and the picked point (that on which the drag was started).
        /// </param>
        /// <returns>TRUE if the solving test succeeds.</returns>
        public bool TestConstraint(IList<IConstraint> inConstraints, bool inUseConstrainsProviderJoint, Axis inPickingAxis)
        {
            if (usesDrag)
            {
                if (!StartOrRestartDrag(inConstraints, inUseConstrainsProviderJoint))
                    return false;
                Drag(inPickingAxis);
                return !mechanismMaker.HasSolverFailed;
            }
            else
            {
                return mechanismMaker.Solve(inConstraints, inUseConstrainsProviderJoint);
            }
        }
    }
}
