/*
 * Gathers the bodies and joints that are solved together, with the ground body stored first, and
 * solves their positions. Solve uses the specialized solver that SearchSolver found, if any.
 * Otherwise it runs an iterative loop: it builds the Jacobian and residuals in the shared
 * mechanism buffers, solves them with the mechanism's QR factorization, clamps the displacement to
 * the linear and angular steps, and moves each free body's solver frame. SolverIx values must be
 * set before equations are built, which Solve does at its start. MoveDependentBodiesSolverFrame
 * then carries each free body's motion over to its dependent bodies.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.Base.Numerics;
using IVector = GalriVo.Base.Numerics.IVector;
using GalriVo.Geometry.Mechanisms.Joints;
using GalriVo.Geometry.Mechanisms.Solvers;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms
{
	internal sealed class Group
	{
		Mechanism mechanism;
		List<Body> bodies;
		List<Joint> joints;
		ISolver specializedSolver;

		public Group(Mechanism mechanism)
		{
			this.mechanism = mechanism;
			this.bodies = new List<Body>();
			this.joints = new List<Joint>();
			this.specializedSolver = null;
		}

		/// <summary>
		/// Copy for another mechanism: the lists are new but hold the same Body and Joint objects,
		/// and the specialized solver is shared.
		/// </summary>
		internal Group(Group original,Mechanism mechanism)
		{
			this.mechanism = mechanism;
			this.bodies = new List<Body>(original.bodies);
			this.joints = new List<Joint>(original.joints);
			this.specializedSolver = original.specializedSolver;
		}

		public Mechanism Mechanism
		{
			get { return this.mechanism; }
		}

		public int Index
		{
			get { return mechanism.IndexOfGroup(this); }
		}

		public List<Joint> Joints
		{
			get { return this.joints; }
		}

		public List<Body> Bodies
		{
			get { return this.bodies; }
		}

		/// <summary>
		/// Relies on the ground body being at index 0; loops elsewhere start at 1 to skip it.
		/// </summary>
		public Body GroundBody
		{
			get { return bodies[0]; }
		}

		/// <summary>
		/// Upper bound on equation rows: 6 for the ground, 6 for each other fixed body, each active
		/// unfixed joint's own maximum, and 3 more in the two rotation drag modes. For example, a
		/// ground, one fixed body and two joints of 5 rows each under a non-rotation drag mode give
		/// 6+6+10 = 22.
		/// </summary>
		public int EquationsMaxCount
		{
			get { 
				int equationsMaxCount = 0;
				equationsMaxCount += 6; // ground body
				for(int bIx = 1;bIx < bodies.Count;++bIx)
				{
					if(bodies[bIx].IsFixed) equationsMaxCount += 6;
				}
				foreach(Joint j in this.joints)
				{
					if(!j.IsActive) continue;
					if(j.IsFixed) continue;
					equationsMaxCount += j.EquationsMaxCount;
				}
				DragMode dm = mechanism.dragMode;
				if(dm==DragMode.Rotation || dm==DragMode.LocalRotation)
				{
					equationsMaxCount += 3;
				}
				return equationsMaxCount;
			}
		}
		
		/// <summary>
		/// Rebuilds the system from an empty Jacobian and a zero row count, with the fixed bodies'
		/// rows first and then the joints' rows. Returns whether every active joint reported itself
		/// satisfied, along with step limits the joints may have lowered.
		/// </summary>
		private bool MakeEquations(out double outLinearStep,out double outAngularStep)
		{
			mechanism.solverJacobian.Clear();
			mechanism.solverDCCount = 0;

			// 1) Add equations of the ground body
			mechanism.AddFixedBodyEquation(this.GroundBody);
			for(int bIx = 1;bIx < bodies.Count;++bIx)
			{
				if(bodies[bIx].IsFixed) mechanism.AddFixedBodyEquation(bodies[bIx]);
			}
			
			// 2) Add joint equations
			return this.AddJointsEquations(out outLinearStep,out outAngularStep);
		}

		internal void UpdateJoints(bool inUsesSolverFrame)
		{
			foreach(Joint j in this.joints)
			{
				if(j.IsActive) j.Update(inUsesSolverFrame);
			}
		}

		/// <summary>
		/// Each active joint records the first and last rows it appended and may lower the two
		/// steps passed by reference. If a joint sets the mechanism's reversing flag, the remaining
		/// joints are skipped, so their rows are absent from this iteration's system.
		/// </summary>
		internal bool AddJointsEquations(out double outLinearStep,out double outAngularStep)
		{
			bool result = true;
			mechanism.isSolverReversing = false;

			outLinearStep = mechanism.LinearStep;
			outAngularStep = mechanism.AngularStep;
			foreach(Joint j in this.joints)
			{
				if(j.IsActive)
				{
					j.solverFirstIx = j.Mechanism.solverDCCount;
					j.AddEquations(ref outLinearStep,ref outAngularStep);
					j.solverLastIx = j.Mechanism.solverDCCount - 1;
					result &= j.IsSatisfied.Value;
					if(mechanism.isSolverReversing)
						break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Disengages the contact of every active joint.
		/// </summary>
		internal void DisengageJointsContact()
		{
			foreach(Joint j in this.joints) 
			{
				if(j.IsActive) j.DisengageContact(false);
			}
		}
		
		/// <summary>
		/// Keeps the solver of the first factory, in store order, that accepts these bodies and
		/// joints. A null result makes Solve fall back to the iterative loop.
		/// </summary>
		internal void SearchSolver()
		{
			foreach(ISolverFactory f in SolverFactoryStore.Factories)
			{
				ISolver s = f.TryMakeSolver(bodies,joints);
				if(s!=null)
				{
					this.specializedSolver = s;
					return;
				}
			}
			this.specializedSolver = null;
		}

		/// <summary>
		/// With a specialized solver, a failure is recorded on the mechanism with its message. When
		/// constraint states are requested, any under-constrained body marks the mechanism
		/// under-constrained.
		/// </summary>
		internal void Solve(bool inFindsConstraintStates)
		{
			if(this.specializedSolver!=null)
			{
				string m;
				if(!this.specializedSolver.TrySolve(inFindsConstraintStates,bodies,joints,out m))
				{
					mechanism.hasSolverFailed = true;
					mechanism.solverFailureMessage = m;
					return;
				}
				if(inFindsConstraintStates)
				{
					foreach(Body b in bodies)
					{
						if(b.ConstraintState==ConstraintState.UnderConstrained)
						{
							mechanism.isUnderconstrained = true;
							break;
						}
					}
				}
				return;
			}

			// update bodies solver index
			for(int i=0;i<bodies.Count;++i)
			{
				// Six solver entries per body, in list order, matching the slices Body reads.
				bodies[i].SolverIx = i*6;
			}
			bool isDragSolving = mechanism.IsDragPending && mechanism.dragBody.Group==this;
			bool keepsContacts = true;
			bool isContactDisengaged = false;
			bool keepsSolving = true;
			double prevSqrAngularDisplacement = 0.0;
			// The budget starts at the free limit and is extended below whenever a step is
			// clamped.
			int iterationMax = mechanism.solverIterationFreeMax;
			mechanism.solverIteration = 1;
			while(mechanism.solverIteration < iterationMax)
			{
				// Once past half the budget with joints still unsatisfied, contacts are
				// disengaged, and this happens only once.
				if(!keepsContacts && !isContactDisengaged && mechanism.solverIteration > iterationMax/2) 
				{
					this.DisengageJointsContact();
					isContactDisengaged = true;
				}
				// for each bodies, update equations from joints and find minimum residual
				this.UpdateJoints(true);
				double equationLinearPrecision;
				double equationAngularPrecision;
				keepsContacts = this.MakeEquations(out equationLinearPrecision,out equationAngularPrecision);
				// test stop condition
				if(keepsContacts && !mechanism.IsSolverOverPrecise && (!isDragSolving || mechanism.isDragSolved)) 
				{
					break;
				}
				mechanism.solverQR.Factorize(mechanism.solverJacobian,mechanism.solverDCCount,mechanism.solverJacobian.ColumnCount);
				mechanism.solverQR.Solve(mechanism.solverDC,mechanism.displacement);
				double sqrRotAngle,sqrTraDis;
				double rate = this.LimitDisplacement(equationLinearPrecision,equationAngularPrecision,mechanism.displacement,out sqrRotAngle,out sqrTraDis);
				// A clamped step, unless the solver is reversing, resets the budget to the current
				// iteration plus the free limit, capped by the drag or general maximum.
				if(rate < 1.0 && !mechanism.isSolverReversing)
					iterationMax = System.Math.Min(mechanism.solverIteration + mechanism.solverIterationFreeMax,isDragSolving ? mechanism.solverIterationDragMax : mechanism.solverIterationMax);
				// Drag displacement is added only on an unclamped step whose rotation is below
				// half the angular step, since its square is compared with a quarter of the
				// squared step.
				if(isDragSolving && rate==1.0 && sqrRotAngle < mechanism.SqrAngularStep/4.0) 
					mechanism.AddDragDisplacement(equationLinearPrecision,equationAngularPrecision,mechanism.displacement);
				// Update bodies solver frames
				this.MoveBodiesSolverFrame(mechanism.displacement);
				// A step below both precisions first disengages contacts if joints are
				// unsatisfied. Otherwise, the first such step allows one more pass and the next
				// ends the loop after refreshing the joints. keepsSolving is never set back to
				// true, so the two small steps need not be consecutive.
				if(sqrRotAngle < mechanism.SqrAngularPrecision && sqrTraDis < mechanism.SqrLinearPrecision) 
				{
					// step (point) is reached
					if(!keepsContacts && !isContactDisengaged) 
					{
						this.DisengageJointsContact();
						isContactDisengaged = true;
					}
					else if(keepsSolving) keepsSolving = false;
					else
					{
						this.UpdateJoints(true);
						break;
					}
				}
				// With joints unsatisfied and a large rotation, the loop stops as divergent once
				// past the divergence limit if the rotation more than doubled since the last
				// iteration.
				if(!keepsContacts && sqrRotAngle > mechanism.SqrAngularPrecision*100)
				{
					if(mechanism.solverIteration > mechanism.solverIterationDivergentMax && sqrRotAngle > 2*prevSqrAngularDisplacement) 
					{
						this.UpdateJoints(true);
						break;
					}
				}
				// After a reversal the previous value is set very high, so the doubling test can
				// hardly trigger on the next iteration.
				prevSqrAngularDisplacement = mechanism.isSolverReversing ? 1000000.0 : sqrRotAngle;
				mechanism.solverIteration++;
			}
			// Failure means either joints unsatisfied at exit or an exhausted budget.
			if(!keepsContacts || mechanism.solverIteration >= iterationMax)
			{
				mechanism.hasSolverFailed = true;
			}
		}

		/// <summary>
		/// Skips the ground at index 0 and fixed bodies, leaving their slices of the displacement
		/// unapplied.
		/// </summary>
		private void MoveBodiesSolverFrame(IVector inDisplacement)
		{
			for(int bIx=1;bIx<bodies.Count;++bIx)
			{
				Body b = bodies[bIx];
				if(b.IsFixed) continue;
				b.MoveSolverFrame(inDisplacement);
			}
		}

		/// <summary>
		/// For each free body, the transformation taking its committed frame to its solver frame is
		/// applied to each dependent body's solver frame, so dependents follow rigidly. An
		/// under-constrained body passes that state on to them.
		/// </summary>
		internal void MoveDependentBodiesSolverFrame()
		{
			for(int bIx=1;bIx<bodies.Count;++bIx)
			{
				Body b = bodies[bIx];
				if(b.IsFixed) continue;
				Matrix4x4 tr = Matrix4x4.CreatePositionChangingTransformation(b.Frame,b.SolverFrame);
				foreach(Body db in b.DependentBodies)
				{
					db.SolverFrame = tr * db.SolverFrame;
					if(b.ConstraintState==ConstraintState.UnderConstrained)
					{
						db.ConstraintState = ConstraintState.UnderConstrained;
					}
				}
			}
		}

		/// <summary>
		/// Takes the largest squared rotation and translation over free bodies, then scales the
		/// whole vector by one rate so that no body exceeds either step. For an angular step of 0.1
		/// and a largest rotation of 0.4, the rate is 0.25, and a translation limit can lower it
		/// further. The returned maxima are measured before scaling.
		/// </summary>
		private double LimitDisplacement(double inLinearStep,double inAngularStep,IVector ioDisplacement,out double outRMax2,out double outTMax2)
		{
			double rmax2 = 0.0, tmax2 = 0.0;
			foreach(Body b in bodies)
			{
				if(b.IsFixed) continue;
				double r,t;
				b.FindDisplacementMagnitude(ioDisplacement,out r,out t);
				if(r > rmax2) rmax2 = r;
				if(t > tmax2) tmax2 = t;
			}
			double rate = 1.0;
			if(rmax2 > inAngularStep * inAngularStep)
				rate = inAngularStep/System.Math.Sqrt(rmax2);
			if(tmax2 > inLinearStep * inLinearStep)
				rate = System.Math.Min(rate,inLinearStep/System.Math.Sqrt(tmax2));
			if(rate!=1.0)
			{
				for(int jj=0;jj<ioDisplacement.Count;++jj)
				{
					ioDisplacement[jj] *= rate;
				}
			}
			outRMax2 = rmax2;;
			outTMax2 = tmax2;
			return rate;
		}
	}
}
