/*
 * Models a set of bodies connected by joints and moves them so the joint equations hold. Solve
 * first prepares the solver when needed: it links bodies through their joints, gives each body a
 * depth, builds groups from those depths and sizes shared sparse buffers to the largest group. It
 * then solves the groups one after another on working copies of the body frames, and writes those
 * copies back only when no group failed. AddBody and AddJoint clear the prepared flag, so the next
 * Solve or StartDrag rebuilds everything. A drag runs StartDrag, then Drag one or more times, then
 * EndDrag or CancelDrag; while a drag is pending only the dragged body's group is solved, and
 * AddDragDisplacement steers each step toward the drag axis.
 */
#region Using directives

using System;
using System.Collections.Generic;

using GalriVo.Geometry.Mechanisms.Joints;

using GalriVo.Base;
using GalriVo.Base.Geometry;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;

using GalriVo.Base.Numerics;
using IVector = GalriVo.Base.Numerics.IVector;

#endregion

namespace GalriVo.Geometry.Mechanisms
{
    /// <summary> Represents a mechanism.</summary>
    public sealed class Mechanism
    {
        /// <summary>
        /// Body being dragged, or null when no drag is set up; CancelDrag and EndDrag clear it.
        /// </summary>
        internal Body dragBody;
        /// <summary>
        /// Grab point in the dragged body's own coordinates; AddDragDisplacement converts it with
        /// the body's SolverFrame.
        /// </summary>
        Point dragPoint;
        List<Body> bodies;
        List<Joint> joints;
        List<Group> groups;
        /// <summary>
        /// Target axis that the grab point is pulled onto during Drag.
        /// </summary>
        Axis dragAxis;
        bool isDragPending;
        /// <summary>
        /// Squared distance from the grab point to the axis at the previous drag step; Drag resets
        /// it to -1, which means no previous step yet.
        /// </summary>
        double dragSqrDistance;

        /// <summary>Gets the ground body (fixed body of the frame of reference).</summary>
        public Body GroundBody
        {
            get
            {
                // The constructor adds the ground body first and AddBody only appends, so index 0
                // is always the ground.
                return bodies[0];
            }
        }

        /// <summary>
        /// Resets constraint states before a solve: fixed bodies become Fixed, bodies outside every
        /// group become UnderConstrained and also raise isUnderconstrained, and all others become
        /// Unknown. Every body's FreedomTwists is cleared as well.
        /// </summary>
        internal void InitializeBodiesConstraintStates()
        {
            foreach (Body body in bodies)
            {
                if (body.IsFixed)
                    body.ConstraintState = ConstraintState.Fixed;
                else if (body.Group == null)
                {
                    body.ConstraintState = ConstraintState.UnderConstrained;
                    isUnderconstrained = true;
                }
                else
                    body.ConstraintState = ConstraintState.Unknown;

                body.FreedomTwists = null;
            }
        }


        /// <summary> Add a body to this mechanism.
        /// A body is typically a mechanical part.</summary>
        public void AddBody(Body inBody)
        {
            // Clearing the prepared flag makes the next PrepareSolver rebuild groups and buffers
            // so that they include the new body.
            bodies.Add(inBody);
            isSolverPrepared = false;
        }

        /// <summary>Gets the body at index <paramref name="inIx"/>.</summary>
        public Body GetBody(int inIx)
        {
            return bodies[inIx];
        }

        /// <summary>
        /// Builds a symmetric adjacency: every pair of distinct bodies that share an active,
        /// non-fixed joint is linked in both directions, and each pair appears only once. For
        /// example, a joint over A, B and the ground links A to B and to the ground, and B to A and
        /// to the ground.
        /// </summary>
        internal void FindLinkedBodies()
        {
            foreach (Body body in bodies)
                body.LinkedBodies.Clear();

            foreach (Joint joint in joints)
            {
                if (joint.IsActive && !joint.IsFixed)
                {
                    for (int i = 0; i < joint.BodyCount; i++)
                    {
                        Body body1 = joint.GetBodyOrGround(i);

                        for (int j = 0; j < joint.BodyCount; j++)
                        {
                            if (j != i)
                            {
                                Body body2 = joint.GetBodyOrGround(j);

                                if (body2 != body1 && !body1.LinkedBodies.Contains(body2))
                                    body1.LinkedBodies.Add(body2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Layers the bodies by their link distance from a root, much like a breadth-first search.
        /// The ground and bodies with no links start at depth 0, and every other body starts as
        /// free (-1). Each pass gives depth d+1 to the free bodies linked to a body at depth d.
        /// When a pass at some depth places no one and free bodies remain, one of them becomes a
        /// new root at depth 0 and the layering starts again. Returns the largest depth given.
        /// </summary>
        internal int FindBodiesDepth()
        {
            int depthMax = 0;

            const int free = -1;
            const int depth0 = 0;

            List<Body> bodiesFree = new List<Body>(bodies.Count);

            foreach (Body body in bodies)
            {
                if (body.IsGround || body.LinkedBodies.Count == 0)
                    body.Depth = depth0;
                else
                {
                    body.Depth = free;
                    bodiesFree.Add(body);
                }
            }

            while (bodiesFree.Count > 0)
            {
                bool found = true;
                int depth = depth0;

                while (found)
                {
                    found = false;

                    // The backward scan lets RemoveAt run without skipping entries. A body placed
                    // in this pass has depth+1, so it cannot place another body until the next
                    // pass.
                    for (int i = bodiesFree.Count - 1; i >= 0; i--)
                    {
                        Body body = bodiesFree[i];

                        foreach (Body body1 in body.LinkedBodies)
                        {
                            if (body1.Depth == depth)
                            {
                                body.Depth = depth + 1;
                                bodiesFree.RemoveAt(i);

                                depthMax = Math.Max(depthMax, depth + 1);

                                found = true;
                                break;
                            }
                        }
                    }

                    depth++;
                }

                // Example: ground G, A linked to G, B linked to A, and C linked only to D. The
                // first round gives A depth 1 and B depth 2. C and D stay free, C becomes a root
                // at depth 0, and the restart gives D depth 1. The result is 2.
                if (bodiesFree.Count > 0)
                {
                    // During a drag, the dragged body is kept from becoming a new root, so the
                    // next free body is used in its place.
                    if (IsDragPending && ReferenceEquals(dragBody, bodiesFree[0]))
                    {
                        bodiesFree[1].Depth = 0;
                        bodiesFree.RemoveAt(1);
                    }
                    else
                    {
                        bodiesFree[0].Depth = 0;
                        bodiesFree.RemoveAt(0);
                    }
                    continue;
                }
            }

            return depthMax;
        }

        /// <summary>
        /// For each body, collects the bodies of every group grounded on it, then of every group
        /// grounded on one of those, and so on. The body is put in at index 0 so that groups
        /// grounded directly on it match, and it is removed at the end. Groups are walked from last
        /// to first. Example: group G1 grounded on X holds A, and G2 grounded on A holds C. If G2
        /// comes before G1 in the list, X gets A and then C.
        /// </summary>
        internal void FindDependentBodies()
        {
            foreach (Body body in bodies)
            {
                List<Body> dependentBodies = body.DependentBodies;
                dependentBodies.Clear();
                dependentBodies.Add(body);

                for (int i = groups.Count - 1; i >= 0; i--)
                {
                    Group group = groups[i];

                    if (dependentBodies.Contains(group.GroundBody))
                    {
                        // Index 0 of a group is its ground, so the ground itself is not added.
                        for (int j = 1; j < group.Bodies.Count; j++)
                            dependentBodies.Add(group.Bodies[j]);
                    }
                }
                dependentBodies.RemoveAt(0);
            }
        }

        /// <summary> Initializes a new instance of the <see cref="Mechanism"/> class.</summary>
        public Mechanism(Frame inFrame)
            : this(inFrame, 1e-6, 1e-6)
        {
        }
        /// <summary>
        /// Cursor dragging is on by default; in this mode StartDrag allocates dragDXs and
        /// AddDragDisplacement steers each step.
        /// </summary>
        bool isCursorDrag = true;
        internal bool isDragSolved = true;

        bool isSolverOverPrecise = true;
        internal int solverIterationDivergentMax = 10;
        internal int solverIterationFreeMax = 100;
        internal int solverIterationDragMax = 1000;
        internal int solverIterationMax = 10000;


        /// <summary> Initializes a new instance of the <see cref="Mechanism"/> class.</summary>
        public Mechanism(Frame inFrame, double inLinearPrecision, double inAngularPrecision)
        {
            // Bodies

            bodies = new List<Body>();

            // Joints

            joints = new List<Joint>();

            // Groups

            groups = new List<Group>();

            // Solver

            linearPrecision = inLinearPrecision;
            // Squared tolerances are kept so that squared norms can be compared without taking a
            // square root.
            sqrLinearPrecision = inLinearPrecision * inLinearPrecision;
            angularPrecision = inAngularPrecision;
            sqrAngularPrecision = inAngularPrecision * inAngularPrecision;

            // At this distance from an axis, a rotation of angularPrecision moves a point by twice
            // linearPrecision. With the defaults of 1e-6 and 1e-6 this distance is 2.
            angularDistance = 2 * inLinearPrecision / inAngularPrecision;

            // Default step limits; AddDragDisplacement uses them to cap how far one drag step
            // moves the bodies.
            linearStep = 1000;
            angularStep = 0.1;
            sqrAngularStep = angularStep * angularStep;

            reducesOverconstraints = true;

            // The solver buffers stay null until PrepareSolver allocates them.
            solverDC = null;
            solverDCCount = 0;

            solverJacobian = null;

            solverQR = null;

            solverDX = null;

            // Ground body

            Body BodyGround = new Body(this, inFrame);
            // The ground is fixed and is added first, which GroundBody relies on.
            BodyGround.IsFixed = true;
            bodies.Add(BodyGround);
        }

        internal double LinearPrecision { get {return linearPrecision;} }
        internal double SqrLinearPrecision { get { return sqrLinearPrecision; } }

        /// <summary>Gets the angular precision.</summary>
        public double AngularPrecision { get {return angularPrecision;} }
        internal double SqrAngularPrecision { get { return sqrAngularPrecision; } }

        /// <summary>Gets a value indicating whether the solver has failed.</summary>
        public bool HasSolverFailed
        {
            get
            {
                return hasSolverFailed;
            }
        }

        internal double AngularDistance { get { return angularDistance; } }


        /// <summary>Gets or sets the linear step of the solver.</summary>
        public double LinearStep
        {
            get
            {
                return linearStep;
            }
            set
            {
                linearStep = value;
            }
        }

        /// <summary>Gets or sets the angular step of the solver.</summary>
        public double AngularStep
        {
            get
            {
                return angularStep;
            }
            set
            {
                angularStep = value;
                // The setter keeps the cached square in step with the angular step.
                sqrAngularStep = value * value;
            }
        }

        internal double SqrAngularStep { get { return sqrAngularStep; } }


        /// <summary>Gets or sets a value indicating whether the solver searches states of bodies constraints.</summary>
        public bool FindsConstraintStates
        {
            get { return findsConstraintStates; }
            set { findsConstraintStates = value; }
        }

        /// <summary>Gets or sets a value indicating whether the solver reduces overconstraints.</summary>
        public bool ReducesOverconstraints
        {
            get { return reducesOverconstraints; }
            set { reducesOverconstraints = value; }
        }

        /// <summary>Gets a collection of all joints in of this mechanism.</summary>
        public IEnumerable<Joint> Joints
        {
            get
            {
                return joints;
            }
        }

        /// <summary>Gets a value indicating whether the solver is precise when in over-precise mode.</summary>
        public bool IsSolverOverPrecise
        {
            get
            {
                return isSolverOverPrecise;
            }
            set
            {
                isSolverOverPrecise = value;
            }
        }

        /// <summary>Gets a value indicating whether a body is pending for dragging.</summary>
        public bool IsDragPending { get { return isDragPending; } }

        /// <summary>Gets or sets cursor dragging mode.</summary>
        public bool IsCursorDrag
        {
            get
            {
                return isCursorDrag;
            }
            set
            {
                // StartDrag chose whether to allocate dragDXs based on this mode, so the mode
                // cannot change until the drag ends.
                if (IsDragPending)
                    throw new Exception("Unable to change cursor dragging mode during drag.");

                isCursorDrag = value;
            }
        }

        internal DragMode dragMode;

        /// <summary>Gets or sets drag mode.</summary>
        public DragMode DragMode
        {
            get
            {
                return dragMode;
            }
            set
            {
                if (IsDragPending)
                    throw new Exception("Unable to change dragging mode during drag.");
               
                dragMode = value;
            }
        }

        /// <summary> Starts dragging of <paramref name="inBody"/> by <paramref name="inPoint"/>.</summary>
        public void StartDrag(Body inBody, Point inPoint)
        {
            // The pending flag is set before PrepareSolver so that FindBodiesDepth sees the drag
            // and does not pick the dragged body as a new root. Clearing isSolverPrepared forces
            // the groups to be rebuilt around this drag.
            isDragPending = true;

            dragBody = inBody;
            dragPoint = inPoint;
            isSolverPrepared = false;
            PrepareSolver();

            // A body outside every group gets no drag buffers, and Drag then reports a solver
            // failure.
            if (inBody.Group == null)
                return;

            if (IsCursorDrag)
            {
                INumericsHelper nh = ApplicationContext.Current.FindHelper<INumericsHelper>();

                // One sparse vector per degree of freedom of the dragged body, each sized to six
                // unknowns per body of its group.
                dragDXs = new IVector[6];

                for (int i = 0; i < 6; i++)
                {
                    dragDXs[i] = nh.CreateSparseVector(inBody.Group.Bodies.Count * 6);
                }
            }
        }

        /// <summary>Stops dragging.</summary>
        public void CancelDrag()
        {
            isDragPending = false;
            dragDXs = null;
            dragBody = null;
            isDragSolved = true;
        }

        /// <summary>Stops dragging and resolves this mechanism.</summary>
        public void EndDrag()
        {
            // hasSolve is read before dragBody is cleared. With the pending flag now off, Solve
            // solves every group, not just the dragged one.
            bool hasSolve = (dragBody != null && dragBody.Group != null);
            isDragPending = false;
            dragDXs = null;
            dragBody = null;
            isDragSolved = true;

            if (hasSolve)
                Solve();
            else
            {
                if (findsConstraintStates)
                    InitializeBodiesConstraintStates();
            }
        }

        /// <summary>Solver of drag: drags body until solved or diverging.</summary>
        public void Drag(bool inUsesDragAxis, Axis inAxis)
        {
            // Only a dragged body with no group skips the solve. With no drag pending, this runs
            // an ordinary full Solve.
            if (!(dragBody != null && dragBody.Group == null))
            {
                dragAxis = inAxis;
                dragSqrDistance = -1;
                isDragSolved = false;
                Solve();
            }
            else
            {
                hasSolverFailed = true;
            }
        }

        internal IVector[] dragDXs;

        /// <summary>
        /// Adds to ioDX a step that moves the grab point toward dragAxis, and sets isDragSolved
        /// once no more progress is possible. The step is built from the dragged body's six
        /// projected directions and is capped by the linear and angular steps.
        /// </summary>
        internal void AddDragDisplacement(double inLinearStep, double inAngularStep, IVector ioDX)
        {
            // Outside cursor mode the step is left as it is and the drag is not marked solved.
            if (!IsCursorDrag)
            {
                isDragSolved = false;
                return;
            }

            isDragSolved = false;

            // p1 is the grab point in absolute coordinates; v1 is its linear velocity under the
            // twist that ioDX gives the dragged body.
            Point p1 = dragBody.SolverFrame.ToAbsolute(dragPoint);
            Twist g = dragBody.FindTwist(dragBody.SolverFrame, ioDX);
            Vector v1 = g.GetVl(p1);

            // p1 becomes the point after the current step, and v is the offset from it to its
            // projection on the axis.
            p1 = p1 + v1;
            Vector v = p1 | dragAxis.FindProjection(p1);

            double squareDistance = v.SqrNorm;

            // The point already lies on the axis within the linear precision.
            if (squareDistance < sqrLinearPrecision)
            {
                isDragSolved = true;
                return;
            }

            // The drag stops when a step cuts the squared distance by less than 1%. For example,
            // going from 1.0 to 0.995 stops it.
            if (dragSqrDistance > 0 && squareDistance > 0.99 * dragSqrDistance)
            {
                isDragSolved = true;
                return;
            }

            dragSqrDistance = squareDistance;

            // With 12 unknowns and 6 equation values, the offset goes straight into entries 9 to
            // 11. Those are the linear slots of the body whose unknowns start at 6, in the dragged
            // body's own frame.
            if (solverDX.Count == 12 && solverDC.Count == 6)
            {
                v = dragBody.SolverFrame.ToRelative(v);

                ioDX[9] += v.X;
                ioDX[10] += v.Y;
                ioDX[11] += v.Z;

                isDragSolved = true;
                return;
            }

            Twist[] t = new Twist[6];

            for (int i = 0; i < 6; i++)
                t[i] = new Twist();

            Vector[] vs = new Vector[6];
            double[] ls = new double[6];

            // Each of the dragged body's six unknowns is projected through the QR factor K into
            // dragDXs[i], which gives a displacement of the whole group. Its twist gives the grab
            // point's velocity vs[i], and ls[i] is how much of that velocity lies along v.
            for (int i = 0; i < 6; i++)
            {
                int ix = dragBody.SolverIx + i;
                solverQR.K.ProjectOnSortedColumns(ix, dragDXs[i]);

                t[i] = dragBody.FindTwist(dragBody.SolverFrame, dragDXs[i]);
                vs[i] = t[i].GetVl(p1);

                ls[i] = Math.Abs(vs[i] * v);
            }

            // Picks the direction with the largest component toward the axis.
            int iMax = 0;
            Vector v01 = vs[0];
            double l1 = ls[0];

            for (int i = 1; i < 6; i++)
            {
                if (ls[i] > l1)
                {
                    iMax = i;
                    v01 = vs[i];
                    l1 = ls[i];
                }
            }

            double sqrMax = v01 * v01;
            double sqrMove = l1 * l1;

            // If even the best direction has a negligible component along v compared with the
            // remaining distance, the drag ends.
            if (sqrMove / squareDistance < 1e-12)
            {
                isDragSolved = true;
                return;
            }

            // m is the squared cosine of the angle between the best velocity and v. A value below
            // 3e-6 means a cosine under about 0.0017, so the best direction is almost
            // perpendicular to the way to the axis.
            double m = sqrMove / (squareDistance * sqrMax);

            if (m < 3e-6)
            {
                isDragSolved = true;
                return;
            }

            // v02 is perpendicular to both the axis and the best velocity. A second direction that
            // moves along it can steer the point sideways onto the axis.
            Vector v02 = dragAxis.Vx ^ v01;
            int jMax = -1;
            double l2Max = 0;

            for (int i = 0; i < 6; i++)
            {
                if (i != iMax)
                {
                    // Directions with less than 0.1% of the best component along v are not used.
                    if (ls[i] < 0.001 * l1)
                        continue;

                    double l2 = Math.Abs(vs[i] * v02);

                    // l2 and sqrMax are both products of two velocities, so this test is
                    // scale-free.
                    if (l2 < 0.001 * sqrMax)
                        continue;

                    if (jMax == -1 || l2 > l2Max)
                    {
                        jMax = i;
                        l2Max = l2;
                    }
                }
            }

            IVector dxTemp = dragDXs[iMax];

            // With a single usable direction, its displacement is scaled by the factor
            // FindNearestTime returns for p1 and the axis.
            if (jMax == -1)
            {
                double l1c = t[iMax].FindNearestTime(p1, dragAxis);

                dxTemp = dxTemp.Multiply(l1c);
            }
            else
            {
                IVector dx02 = dragDXs[jMax];
                Vector vi = vs[iMax];
                Vector v2 = vs[jMax];
                // The plane through p1 is spanned by the two chosen velocities. po02 is the offset
                // from p1 to the point where the axis crosses that plane.
                Plane pl01 = new Plane(p1, (UnitVector)vi, (UnitVector)v2);

                Vector po02 = p1 | pl01.FindIntersection(dragAxis);

                double l1c, l2c;

                // These are the 2x2 normal equations for l1c·vi + l2c·v2 ≈ po02, a least-squares
                // fit of the two velocities to the offset.
                LinearSystemSolver.Solve2D(vi * vi, vi * v2, v2 * vi, v2 * v2, po02 * vi, po02 * v2, out l1c, out l2c);

                Twist tc;
                tc = new Twist();
                tc.SetCombination(l1c, t[iMax], l2c, t[jMax]);

                // The combined twist is tuned once more by its own nearest-time factor, and both
                // coefficients are scaled by that factor.
                double lc = tc.FindNearestTime(p1, dragAxis);

                l1c *= lc;
                l2c *= lc;

                dxTemp = dxTemp.Multiply(l1c);
                dxTemp.Add(l2c, dx02);
            }

            // Looks for the largest move of any body, skipping the block at index 0. Slots i to
            // i+2, the Va slots in AddEquation, are limited by the angular step; slots i+3 to i+5
            // are limited by the linear step.
            double maxLinearMove2 = 0, maxAngularMove2 = 0;

            for (int i = 6; i < ioDX.Count; i += 6)
            {
                double squaredMove = dxTemp[i] * dxTemp[i] + dxTemp[i + 1] * dxTemp[i + 1] + dxTemp[i + 2] * dxTemp[i + 2];
                if (squaredMove > maxLinearMove2)
                    maxLinearMove2 = squaredMove;

                squaredMove = dxTemp[i + 3] * dxTemp[i + 3] + dxTemp[i + 4] * dxTemp[i + 4] + dxTemp[i + 5] * dxTemp[i + 5];
                if (squaredMove > maxAngularMove2)
                    maxAngularMove2 = squaredMove;
            }

            // The scale is the smallest ratio that brings the largest move down to its step. For
            // example, an angular step of 0.1 and a largest squared move of 0.04 give
            // sqrt(0.01/0.04) = 0.5.
            double linearSquareRatio = 1;
            double sqrAngularStep = inAngularStep * inAngularStep;

            if (maxLinearMove2 > sqrAngularStep)
            {
                linearSquareRatio = Math.Sqrt(sqrAngularStep / maxLinearMove2);
            }

            double sqrLinearStep = inLinearStep * inLinearStep;

            if (maxAngularMove2 > sqrLinearStep)
            {
                linearSquareRatio = Math.Min(linearSquareRatio, Math.Sqrt(sqrLinearStep / maxAngularMove2));
            }

            if (linearSquareRatio != 1)
                dxTemp = dxTemp.Multiply(linearSquareRatio);

            // The capped step is added to the step already in ioDX.
            ioDX.Add(dxTemp);
        }


        /// <summary>
        /// Adds six equations that pin the body: rows start at solverDCCount, there is a 1 on each
        /// of the body's six unknowns, and each right-hand side is zero.
        /// </summary>
        internal void AddFixedBodyEquation(Body inBody)
        {
            int ix4 = solverDCCount;
            int ix = inBody.SolverIx;
            solverDCCount += 6;

            // Vxa;
            solverJacobian[ix4++, ix++] = 1.0;

            // Vya;
            solverJacobian[ix4++, ix++] = 1.0;

            // Vza;
            solverJacobian[ix4++, ix++] = 1.0;

            // Vxq;
            solverJacobian[ix4++, ix++] = 1.0;

            // Vyq;
            solverJacobian[ix4++, ix++] = 1.0;

            // Vzq;
            solverJacobian[ix4, ix] = 1.0;


            for (int i = 1; i <= 6; i++)
            {
                solverDC = solverDC.Add(0.0);
            }
        }

        internal bool AddDistanceEquation(Body inFirstBody, Point inPt1, Body inSecondBody, Plane inPl2, double inDistance, double inVelocity)
        {
            // pl2

            UnitVector pl2Vz = inPl2.Vz;
            // The plane normal is carried into the first body's frame; the point is carried into
            // the second body's frame.
            UnitVector pl2Vz0 = inSecondBody.SolverFrame.ToAbsolute(pl2Vz);
            UnitVector pl2Vz1 = inFirstBody.SolverFrame.ToRelative(pl2Vz0);

            // pt1

            Point pt1 = inPt1;
            Point pt10 = inFirstBody.SolverFrame.ToAbsolute(pt1);
            Point pt12 = inSecondBody.SolverFrame.ToRelative(pt10);

            // Equation

            Vector cl10 = (Point.P0 | pt1) ^ pl2Vz1;
            // These are the moment arms of the normal for each body, which give the rotational
            // part of the linearized equation.
            Vector cl20 = (Point.P0 | pt12) ^ pl2Vz;
            // (pt12 | Po)·n is the point's signed distance from the plane with the sign flipped,
            // so distanceC is the target minus the actual distance. Example: a target of 0 and a
            // point 0.5 above the plane give -0.5.
            double distanceC = inDistance + (pt12 | inPl2.Po) * pl2Vz;

            // The second body gets the opposite coefficients, so only the relative motion of the
            // two bodies changes the distance.
            AddEquation(inFirstBody, cl10, (Vector)pl2Vz1, inSecondBody, -cl20, (Vector)(-pl2Vz), distanceC, inVelocity);

            // Returns true when the distance already matches the target within the linear
            // precision.
            return Math.Abs(distanceC) < linearPrecision;
        }
        /// <summary>
        /// Writes one Jacobian row at solverDCCount. The angular coefficients go into slots 0 to 2
        /// and the linear ones into slots 3 to 5 of each body's block, which starts at SolverIx.
        /// The row's right-hand side is inDC.
        /// </summary>
        internal void AddEquation(Body inFirstBody, Vector inVa1, Vector inVl1, Body inSecondBody, Vector inVa2, Vector inVl2, double inDC, double inVC)
        {
            int iy = solverDCCount;
            solverDCCount++;

            int ix1 = inFirstBody.SolverIx;

            // Coefficients of 1e-8 or less in size are not written, so those entries are left
            // unset in the sparse matrix.
            if (Math.Abs(inVa1.X) > 1e-8)
                solverJacobian[iy, ix1 + 0] = inVa1.X;
            if (Math.Abs(inVa1.Y) > 1e-8)
                solverJacobian[iy, ix1 + 1] = inVa1.Y;
            if (Math.Abs(inVa1.Z) > 1e-8)
                solverJacobian[iy, ix1 + 2] = inVa1.Z;

            if (Math.Abs(inVl1.X) > 1e-8)
                solverJacobian[iy, ix1 + 3] = inVl1.X;
            if (Math.Abs(inVl1.Y) > 1e-8)
                solverJacobian[iy, ix1 + 4] = inVl1.Y;
            if (Math.Abs(inVl1.Z) > 1e-8)
                solverJacobian[iy, ix1 + 5] = inVl1.Z;

            int ix2 = inSecondBody.SolverIx;

            if (Math.Abs(inVa2.X) > 1e-8)
                solverJacobian[iy, ix2 + 0] = inVa2.X;
            if (Math.Abs(inVa2.Y) > 1e-8)
                solverJacobian[iy, ix2 + 1] = inVa2.Y;
            if (Math.Abs(inVa2.Z) > 1e-8)
                solverJacobian[iy, ix2 + 2] = inVa2.Z;

            if (Math.Abs(inVl2.X) > 1e-8)
                solverJacobian[iy, ix2 + 3] = inVl2.X;
            if (Math.Abs(inVl2.Y) > 1e-8)
                solverJacobian[iy, ix2 + 4] = inVl2.Y;
            if (Math.Abs(inVl2.Z) > 1e-8)
                solverJacobian[iy, ix2 + 5] = inVl2.Z;

            solverDC[iy] = inDC;
        }

        /// <summary>Adds to the solver an equation that turns back two opposed directions of two bodies.</summary>
        public bool AddReversalEquation(Body inFirstBody, UnitVector inV1, Body inSecondBody, UnitVector inV2)
        {
            // The two directions are compared in absolute coordinates.
            UnitVector v1 = inFirstBody.SolverFrame.ToAbsolute(inV1);
            UnitVector v2 = inSecondBody.SolverFrame.ToAbsolute(inV2);

            double scalar = v1 * v2;

            // No equation is added unless the angle between the directions is at least about 90
            // degrees. For example, a dot product of -0.5, which is 120 degrees, adds one.
            if (scalar > AngularPrecision)
            {
                return false;
            }

            // The reversal flag is left set for the rest of the solve.
            isSolverReversing = true;

            // Find a rotation axis

            UnitVector axis = FindReversalRotationAxisDirection(inFirstBody, v1, inSecondBody, v2);

            UnitVector axis1 = inFirstBody.SolverFrame.ToRelative(axis);
            UnitVector axis2 = inSecondBody.SolverFrame.ToRelative(axis);

            // Asks for one angular step of relative rotation about the axis, with no translation.
            AddEquation(inFirstBody, (Vector)axis1, Vector.V0, inSecondBody, (Vector)(-axis2), Vector.V0, angularStep, 0.0);

            return true;
        }

        /// <summary>
        /// Picks an axis to turn v1 around toward v2. The cross product works unless the vectors
        /// are within about 8 degrees of opposite, which is a dot product of -0.99 or less.
        /// </summary>
        UnitVector FindReversalRotationAxisDirection(Body inFirstBody, UnitVector inV1, Body inSecondBody, UnitVector inV2)
        {
            if (inV1 * inV2 > -0.99)
                return (UnitVector)(inV1 ^ inV2);

            // The transposed Jacobian rows written so far are factorized, so that Q can remove
            // from a rotation the part the current equations already fix.
            IMatrix tjac = solverJacobian.Transpose();
            solverQR.Factorize(tjac, solverJacobian.ColumnCount, solverDCCount);

            // The two candidate axes are perpendicular to v1 and to each other.
            UnitVector[] uvOrtho = new UnitVector[2];
            uvOrtho[0] = inV1.GetOrtho();
            uvOrtho[1] = (UnitVector)(uvOrtho[0] ^ inV1);

            double[] d = new double[2];

            for (int i = 0; i <= 1; i++)
            {
                UnitVector uv1 = inFirstBody.SolverFrame.ToRelative(uvOrtho[i]);
                UnitVector uv2 = inSecondBody.SolverFrame.ToRelative(uvOrtho[i]);

                // Builds the relative rotation about the candidate axis as a displacement: the
                // first body turns one way and the second the other way.
                displacement.Clear();
                displacement[inFirstBody.SolverIx] = uv1.X;
                displacement[inFirstBody.SolverIx + 1] = uv1.Y;
                displacement[inFirstBody.SolverIx + 2] = uv1.Z;

                displacement[inSecondBody.SolverIx] = -uv2.X;
                displacement[inSecondBody.SolverIx + 1] = -uv2.Y;
                displacement[inSecondBody.SolverIx + 2] = -uv2.Z;

                solverQR.Q.ProjectOnSortedColumnsOrtho(displacement);

                d[i] = displacement.Norm;
            }

            // The axis whose rotation keeps the larger norm after projection is chosen.
            if (d[0] > d[1])
                return uvOrtho[0];
            else
                return uvOrtho[1];
        }

        internal int IndexOfGroup(Group inGroup)
        {
            return groups.IndexOf(inGroup);
        }

        /// <summary>
        /// Splits every body with depth above 0 into groups. Each group is a connected set of
        /// bodies plus a local ground at index 0, together with the active joints that lie entirely
        /// inside it. Groups are built from the deepest bodies toward the ground, and groups they
        /// reach are merged.
        /// </summary>
        void MakeGroups()
        {
            groups.Clear();

            FindLinkedBodies();

            int depthMax = FindBodiesDepth();
            /* ASSERT: foreach body, body.LinkedBodies contains 
             * only bodies with smaller depth */

            List<Body> bodiesFree = new List<Body>(bodies.Count);

            foreach (Body body in bodies)
            {
                body.Group = null;

                if (body.Depth > 0)
                    bodiesFree.Add(body);
            }

            List<Body> gBodies2 = new List<Body>(bodiesFree.Count);
            List<Group> gs = new List<Group>(bodiesFree.Count);


            // di goes down only when no free body at depth di is left, so several groups can come
            // from one depth.
            for (int di = depthMax; di > 0; )
            {
                // Initialize the body list gBodies2.

                gBodies2.Clear();

                // One free body at depth di seeds the set. The loop below grows the set with the
                // linked bodies at the same depth, and the loop keeps covering the bodies it adds.
                for (int bi = bodiesFree.Count - 1; bi >= 0; bi--)
                {
                    Body body = bodiesFree[bi];

                    if (body.Depth == di)
                    {
                        gBodies2.Add(body);
                        bodiesFree.RemoveAt(bi);
                        break;
                    }
                }

                if (gBodies2.Count == 0)
                {
                    di--;
                    continue;
                }

                // ASSERT: gBodies2.Count > 0; foreach body, body.Depth == di; foreach body1, body1.Depth < di

                for (int bi = 0; bi < gBodies2.Count; bi++)
                {
                    Body body = gBodies2[bi];

                    foreach (Body linkedBody in body.LinkedBodies)
                    {
                        if (linkedBody.Depth == di && !gBodies2.Contains(linkedBody))
                        {
                            gBodies2.Add(linkedBody);
                            bodiesFree.Remove(linkedBody);
                        }
                    }
                }
                // Tentative de construction d'un groupe utilisant des body en profondeur croissante

                /*  <1>
                 * Find the body at the highest depth that is not linked to another
                 * body at the same depth: 'body1' */

                Body body1;
                Group group;

                // The group is grounded on body1 only when the set has exactly one distinct
                // outside neighbour at the same or a lower depth. Otherwise the set takes in those
                // non-root neighbours and the search runs again.
                while (true)
                {
                    body1 = null;

                    for (int bi = 0; bi < gBodies2.Count; bi++)
                    {
                        Body body = gBodies2[bi];

                        foreach (Body body2 in body.LinkedBodies)
                        {
                            if (body2.Depth <= body.Depth && !gBodies2.Contains(body2) && body2 != body1)
                            {
                                if (body1 != null)
                                {
                                    body1 = null;
                                    bi = gBodies2.Count;
                                    break;
                                }

                                body1 = body2;
                            }
                        }
                    }

                    if (body1 != null)
                        break;

                    for (int bi = gBodies2.Count - 1; bi >= 0; bi--)
                    {
                        Body body = gBodies2[bi];

                        foreach (Body body2 in body.LinkedBodies)
                        {
                            if (body2.Depth <= body.Depth && !gBodies2.Contains(body2) && body2.Depth != 0)
                                gBodies2.Add(body2);
                        }
                    }
                }

                // Check that a body is not a member of more than one group

                gs.Clear();

                // gs collects the distinct groups that members of the set already belong to.
                for (int bi = 0; bi < gBodies2.Count; bi++)
                {
                    Body body = gBodies2[bi];

                    if (body.Group != null && !gs.Contains(body.Group))
                    {
                        gs.Add(body.Group);
                    }
                }
                /* Is there more than one group?
                 * NOTE: The groups are sorted by decreasing Bodies.Count and by decreasing 
                 * group index. */

                while (gs.Count > 1)
                {
                    // Merges the groups two at a time until one is left. The group removed gives
                    // its non-ground bodies to the other, so the kept group's ground does not
                    // change.
                    Group group1 = gs[0];
                    Group group2 = gs[1];

                    int ix1 = groups.IndexOf(group1);
                    int ix2 = groups.IndexOf(group2);

                    bool removeGroup2;

                    // Do not remove local ground group because it must have a greater index in the groups list
                    if (group1.GroundBody.Group == group2)
                        removeGroup2 = false;
                    else if (group2.GroundBody.Group == group1)
                        removeGroup2 = true;
                    else
                        removeGroup2 = ix1 > ix2;


                    if (removeGroup2)
                    {
                        gs.RemoveAt(1);
                        groups.RemoveAt(ix2);
                    }
                    else
                    {
                        gs.RemoveAt(0);
                        groups.RemoveAt(ix1);
                    }

                    // Transfer bodies

                    Group group3, group4;

                    if (removeGroup2)
                    {
                        group3 = group1;
                        group4 = group2;
                    }
                    else
                    {
                        group3 = group2;
                        group4 = group1;
                    }

                    for (int i = 1; i < group4.Bodies.Count; i++)
                    {
                        Body body = group4.Bodies[i];
                        group3.Bodies.Add(body);
                        body.Group = group3;
                    }
                }

                /* A group is created or the only group that is found (if the number of groups was greater than one,
                 * only one group is left).*/

                if (gs.Count == 0)
                {
                    // The new group is grounded on body1. If body1 belongs to another group, the
                    // new group is inserted just before that group.
                    group = new Group(this);
                    group.Bodies.Add(body1);
                    Group gi = body1.Group;

                    if (gi == null)
                        groups.Add(group);
                    else
                    {
                        int ig = groups.IndexOf(gi);
                        groups.Insert(ig, group);
                    }
                }
                else
                {
                    group = gs[0];

                    // The existing group's ground is replaced by body1 if that ground is now in
                    // the set. If it is not, body1 must already be a member, or the group is
                    // rejected with an exception.
                    if (!ReferenceEquals(group.GroundBody, body1))
                    {
                        if (gBodies2.Contains(group.GroundBody))
                            group.Bodies[0] = body1;
                        else if (!group.Bodies.Contains(body1))
                        {
                            throw new Exception("Invalid group.");
                        }
                    }
                }

                foreach (Body body in gBodies2)
                {
                    if (body.Group == null)
                    {
                        group.Bodies.Add(body);
                        body.Group = group;

                        bodiesFree.Remove(body);
                    }
                }

                // A joint belongs to the group when every one of its bodies, ground included, is
                // in the group's body list.
                foreach (Joint joint in joints)
                {
                    if (joint.IsActive && !joint.IsFixed)
                    {
                        int bi = 0;

                        for (; bi < joint.BodyCount; bi++)
                        {
                            if (!group.Bodies.Contains(joint.GetBodyOrGround(bi)))
                                break;
                        }

                        if (bi == joint.BodyCount)
                        {
                            if (!group.Joints.Contains(joint))
                                group.Joints.Add(joint);
                            joint.Group = group;
                        }
                    }
                }
            }

            // If the group holding this group's ground as a member sits at or before index gi,
            // Move is called with the offset ig - gi. gi++ cancels the loop's decrement, so the
            // same index is checked again.
            for (int gi = groups.Count - 1; gi > 0; gi--)
            {
                Group group1 = groups[gi];
                Group tgroup = group1.GroundBody.Group;

                if (tgroup != null)
                {
                    int ig = groups.IndexOf(tgroup);
                    
                    if (ig <= gi)
                    {
                        groups.Move(gi, ig - gi);
                        gi++;
                        continue;
                    }
                }
            }

            // The ground group has to be in the list before FindDependentBodies walks it.
            AddGroundGroup();
            FindDependentBodies();
        }

        /// <summary>
        /// Adds a group holding only the ground body, with the active fixed joints that no other
        /// group took. It is added only if it has at least one joint.
        /// </summary>
        void AddGroundGroup()
        {
            Group groundGroup = new Group(this);
            groundGroup.Bodies.Add(GroundBody);

            foreach (Joint joint in joints)
            {
                if (joint.IsActive && joint.IsFixed && joint.Group == null)
                {
                    groundGroup.Joints.Add(joint);
                    joint.Group = groundGroup;
                }
            }

            if (groundGroup.Joints.Count != 0)
                groups.Add(groundGroup);
        }

        // Solver

        void PrepareSpecializedSolvers()
        {
            foreach (Group group in groups)
            {
                group.SearchSolver();
            }
        }

        void InitializeJoints()
        {
            foreach (Joint joint in joints)
            {
                if (joint.IsActive)
                    joint.Initialize();
            }
        }

        /// <summary>Adds a joint <paramref name="inJoint"/> to the list of joints.</summary>
        public void AddJoint(Joint inJoint)
        {
            joints.Add(inJoint);
            isSolverPrepared = false;
        }

        internal bool IsSolverPrepared
        {
            get { return isSolverPrepared; }
            set { isSolverPrepared = value; }
        }

        /// <summary> Solves the mechanism.</summary>
        public void Solve()
        {
            // PrepareSolver returns at once when it is already prepared, so groups are rebuilt
            // only after a body, a joint or a drag changed.
            PrepareSolver();

            hasSolverFailed = false;
            solverFailureMessage = null;

            isUnderconstrained = false;
            isOverconstrained = false;

            // Constraint states are reset only outside a drag.
            if (findsConstraintStates && !IsDragPending)
                InitializeBodiesConstraintStates();

            foreach (Body body in bodies)
            {
                // Solving works on SolverFrame copies, so a failed solve leaves every body's Frame
                // as it was.
                body.SolverFrame = body.Frame;
            }

            InitializeJoints();

            if (IsDragPending)
            {
                // During a drag only the dragged body's group is solved, and constraint-state
                // search is off.
                dragBody.Group.Solve(false);

                if (!hasSolverFailed)
                    dragBody.Group.MoveDependentBodiesSolverFrame();
            }
            else
            {
                // Groups are solved in list order. After each group, the bodies that depend on it
                // are moved along, and solving stops at the first failure.
                foreach (Group group in groups)
                {
                    group.Solve(findsConstraintStates);

                    if (hasSolverFailed)
                        break;

                    group.MoveDependentBodiesSolverFrame();
                }
            }

            if (hasSolverFailed)
                return;

            // The solved frames become the bodies' frames only if no group failed.
            foreach (Body body in bodies)
            {
                body.SetFrameWithSolverFrame();
            }
        }

        /// <summary>
        /// Builds groups, lets each group pick its solver, optionally reduces overconstrained joint
        /// sets, and allocates shared buffers sized to the largest group. Rows are the largest
        /// EquationsMaxCount; columns are six per body of the largest group.
        /// </summary>
        void PrepareSolver()
        {
            if (isSolverPrepared)
                return;

            MakeGroups();

            // With no groups the prepared flag stays false, so the next call runs MakeGroups
            // again.
            if (groups.Count == 0)
                return;

            PrepareSpecializedSolvers();

            if (reducesOverconstraints)
            {
                OverconstraintsReducer constraintsReducer = new OverconstraintsReducer(linearPrecision, angularPrecision);

                foreach (Group group in groups)
                    constraintsReducer.ReduceOverconstraints(group.Joints);
            }

            int max = 0;

            foreach (Group group in groups)
            {
                max = Math.Max(max, group.EquationsMaxCount);
            }

            int maxB = 0;

            foreach (Group group in groups)
            {
                maxB = Math.Max(maxB, group.Bodies.Count);
            }

            maxB *= 6;


            INumericsHelper nh = ApplicationContext.Current.FindHelper<INumericsHelper>();
            solverJacobian = nh.CreateSparseMatrix(max, maxB);
            solverDC = nh.CreateSparseVector(max);
            solverQR = nh.CreateSolverQR();

            displacement = nh.CreateDenseVector(maxB);
            solverDX = nh.CreateDenseVector(maxB);

            // Every body's SolverIx is reset to 0.
            foreach (Body body in bodies)
                body.SolverIx = 0;


            isSolverPrepared = true;
        }
        readonly double angularDistance;
        readonly double linearPrecision;
        readonly double sqrLinearPrecision;
        readonly double angularPrecision;
        readonly double sqrAngularPrecision;
        internal int solverIteration;
        double linearStep, angularStep, sqrAngularStep;
        /// <summary>
        /// Shared solver buffers that every group reuses. The Jacobian has one row per equation and
        /// six columns per body; solverDC holds each row's right-hand side.
        /// </summary>
        internal IMatrix solverJacobian;
        internal IVector solverDC;
        internal ISolverQR solverQR;
        internal IVector solverDX;
        internal IVector displacement;
        /// <summary>
        /// Number of equation rows written so far, which is also the index of the next row.
        /// </summary>
        internal int solverDCCount;
        internal bool isUnderconstrained;
        internal bool isOverconstrained;
        bool reducesOverconstraints;
        bool findsConstraintStates;
        bool isSolverPrepared;
        internal bool isSolverReversing;
        internal bool hasSolverFailed;
        internal string solverFailureMessage;
    }
}
