/*
 * Holds one rigid body of a mechanism: its committed frame, a working solver frame that the
 * iterative solver moves, and flags the solver reads. Solvers reach the body's slice of their
 * vectors through a six-entry offset. The first three entries are rotation and the next three are
 * translation, both in the body's local axes. MoveSolverFrame applies such a slice, and
 * SetFrameWithSolverFrame later commits the result into Frame. Changing IsFixed marks the owning
 * mechanism's solver as needing preparation again.
 */
using System.Collections.Generic;
using GalriVo.Base.Geometry;
using GalriVo.Base.Numerics;
using IVector = GalriVo.Base.Numerics.IVector;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Mechanisms
{
	public sealed class Body
	{
		Mechanism mechanism;
		List<Body> linkedBodies;
		bool isFixed;
		Frame initialFrame;
		Frame frame;
		Frame solverFrame;
		int depth;
		List<Body> dependentBodies;
		Group group;
		ConstraintState constraintState;
		List<Twist> freedomTwists;
		ISceneObject tag;
		/// <summary>
		/// Offset of this body's six entries in solver vectors. It starts at -1, and Group.Solve
		/// sets it to six times the body's position in its group, so the third body of a group
		/// reads entries 12 to 17.
		/// </summary>
		int solverIx;

		/// <summary>
		/// All three frames start as the given frame, so the solver frame equals the committed one
		/// until a solve moves it.
		/// </summary>
		public Body(Mechanism inMechanism,Frame inFrame)
		{
			this.mechanism = inMechanism;
			this.linkedBodies = new List<Body>();
			this.dependentBodies = new List<Body>();
			this.depth = 0;
			this.initialFrame = inFrame;
			this.frame = inFrame;
			this.solverFrame = inFrame;
			this.isFixed = false;
			this.solverIx = -1;
			this.constraintState = ConstraintState.Unknown;
			this.freedomTwists = null;
			this.tag = null;
		}

		public Mechanism Mechanism
		{
			get { return this.mechanism; }
		}

		public Frame Frame
		{
			get { return this.frame; }
			internal set { this.frame = value; }
		}

		public Frame SolverFrame
		{
			get { return this.solverFrame; }
			set { this.solverFrame = value; }
		}

		internal Group Group
		{
			get { return this.group; }
			set { this.group = value; }
		}

		public ConstraintState ConstraintState
		{
			get { return this.constraintState; }
			internal set { this.constraintState = value; }
		}

		internal List<Body> DependentBodies
		{
			get { return this.dependentBodies; }
		}

		internal int Depth
		{
			get { return this.depth; }
			set { this.depth = value; }
		}

		public ISceneObject Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		internal List<Body> LinkedBodies
		{
			get { return this.linkedBodies; }
		}

		public bool IsFixed
		{
			get { return this.isFixed; }
			set { 
				// Returning on an unchanged value keeps the mechanism's prepared solver state when
				// the flag is set to what it already was.
				if(this.isFixed==value) return;
				this.isFixed = value;
				mechanism.IsSolverPrepared = false;
			}
		}

		public bool IsGround
		{
			get { return this == mechanism.GroundBody; }
		}

		internal int SolverIx
		{
			get { return solverIx; }
			set { solverIx = value; }
		}

		public Frame GetFrame(bool inUsesSolverFrame)
		{
			if(inUsesSolverFrame) return solverFrame;
			else return frame;
		}

		/// <summary>
		/// Reports the squared lengths of the rotation and translation parts of this body's slice,
		/// read in local axes. The caller compares them with squared steps and precisions, so no
		/// square root is taken here.
		/// </summary>
		internal void FindDisplacementMagnitude(IVector inDX,out double outSqrRotAng,out double outSqrTraDis)
		{
			int i = solverIx;
			Vector vw = new Vector(inDX[i  ],inDX[i+1],inDX[i+2]);
			Vector vl = new Vector (inDX[i+3],inDX[i+4],inDX[i+5]);
			outSqrRotAng = vw.SqrNorm;
			outSqrTraDis = vl.SqrNorm;
		}		

		internal void SetFrameWithSolverFrame()
		{
			frame = solverFrame;
		}

		/// <summary>
		/// The slice is first turned into absolute axes. Above a tiny squared angle it is treated
		/// as a twist at the frame origin: the frame turns about the twist's axis by the rotation
		/// vector's length, then its origin moves by the twist's linear part taken at the axis
		/// point. Below that threshold the rotation is dropped and only the translation is added,
		/// so no axis is built from a near-zero rotation.
		/// </summary>
		internal void MoveSolverFrame(IVector inDisplacement)
		{
			int i = solverIx;
			Vector dpw = new Vector(inDisplacement[i  ],inDisplacement[i+1],inDisplacement[i+2]);
			Vector dpl = new Vector(inDisplacement[i+3],inDisplacement[i+4],inDisplacement[i+5]);
			dpw = this.solverFrame.ToAbsolute(dpw);
			dpl = this.solverFrame.ToAbsolute(dpl);
			double sqrAvw = dpw.SqrNorm;
			if(sqrAvw > 3.046174197867086e-14)
			{
				double avw = System.Math.Sqrt(sqrAvw);
				Twist t = new Twist(dpw,solverFrame.Po,dpl);
				Axis a = t.FindAxis();
				Matrix4x4 m = Matrix4x4.CreateFromAxisAngle(a,avw);							
				solverFrame.Transform(m);
				// move the center of rotation
				solverFrame.Po += t.GetVl(a.Po);
			}
			else // only move the point
				solverFrame.Po += dpl;
		}

		public List<Twist> FreedomTwists
		{
			get { return freedomTwists; }
			set { freedomTwists = value; }
		}

		/// <summary>
		/// Builds the twist of this body's slice of inV, converting both parts from inFrame's axes
		/// to absolute ones and placing the twist at inFrame's origin. A null vector gives the zero
		/// twist T0.
		/// </summary>
		internal Twist FindTwist(Frame inFrame,IVector inV)
		{
			if(inV==null) return Twist.T0;
			int i = solverIx;
			// get displacement vectors in local coordinate system
			Vector vw = new Vector(inV[i  ],inV[i+1],inV[i+2]);
			Vector vl = new Vector(inV[i+3],inV[i+4],inV[i+5]);
			// return vector in absolute coordinate system
			vw = inFrame.ToAbsolute(vw);
			vl = inFrame.ToAbsolute(vl);
			return new Twist(vw,inFrame.Po,vl);
		}
	}
}
