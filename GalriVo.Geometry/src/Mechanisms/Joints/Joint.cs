using System.Collections.Generic;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
	/// <summary>
	/// <para>Represents a link between bodies</para>
	/// </summary>

	public abstract class Joint
	{
		//
		// Members
		//

		private Mechanism	mechanism;
		private Group		group;
		private bool		isActive;
		private object		tag;

		// Solver-specific members:

		internal int solverFirstIx;
		/// <summary>
		/// Equation index range in the solver system; -1 means not yet assigned.
		/// </summary>
		internal int solverLastIx;
		/// <summary>
		/// Null until AddEquations first runs; afterwards holds the last iteration's result.
		/// </summary>
		private bool? isSatisfied;


		//
		// Overrides
		//

		/// <summary>
		/// Returns the bodies that the joint links
		/// </summary>

		public abstract IEnumerable<Body> Bodies
		{
			get;
		}

		/// <summary>
		/// Returns the body count
		/// </summary>

		public abstract int BodyCount
		{
			get;
		}

		/// <summary>
		/// Returns the body with specified index
		/// </summary>

		public abstract Body GetBody(int inIx);

		/// <summary>
		/// Returns the maximum count of equations
		/// </summary>

		internal abstract int EquationsMaxCount
		{
			get;
		}

		/// <summary>
		/// Builds the equations of the joint for the current solver's iteration
		/// </summary>

		internal abstract void AddEquations( ref double ioLinearStep, ref double ioAngularStep );


		//
		// Accessors
		//

		/// <summary>
		/// Returns a body by its index, or the ground if it is fixed
		/// </summary>

		public Body GetBodyOrGround(int inIx)
		{
			Body lBody = this.GetBody(inIx);

			// Fixed bodies are all collapsed onto the ground body, so the solver treats them as
			// one.
			if(lBody.IsFixed)
			{
				return this.Mechanism.GroundBody;
			}
			else
			{
				return lBody;
			}
		}


		//
		// Constructors
		//

		internal Joint( Mechanism inMechanism )
		{
			this.mechanism	= inMechanism;
			this.group		= null;
			this.isActive	= true;
			this.tag		= null;

			this.solverFirstIx	= -1;
			this.solverLastIx	= -1;

			this.isSatisfied	= null;
		}


		//
		// Accessors
		//

		/// <summary>
		/// The mechanism containing the joint
		/// </summary>

		public Mechanism Mechanism
		{
			get
			{
				return mechanism;
			}
		}

		/// <summary>
		/// Group the joint belongs to
		/// </summary>

		internal Group Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
			}
		}

		/// <summary>
		/// Additional value
		/// </summary>

		public object Tag
		{
		  get
		  {
			return tag;
		  }
		  set
		  {
			tag = value;
		  }
		}

		/// <summary>
		/// <para>If false, the joint is ignored when solving systems.</para>
		/// <para>Default: true.</para>
		/// </summary>

		public bool IsActive
		{
		  get
		  {
			return isActive;
		  }
		  set
		  {
			if(isActive != value)
			{
				isActive = value;
				// Any change of activity makes the solver rebuild its equation layout.
				mechanism.IsSolverPrepared = false;
			}
		  }
		}

		/// <summary>
		/// <para>Indicates if all the joint's components are fixed.</para>
		/// <para>In this case the joint hasn't any effect.</para>
		/// </summary>

		public bool IsFixed
		{
			get
			{
				// Returns true when Bodies is empty as well.
				foreach(Body lBody in this.Bodies)
				{	
					if(!lBody.IsFixed)
					{
						return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// Indicates if the joint is a rigid body constraint
		/// </summary>

		public virtual bool IsRigid
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// <para>Indicates if the joint got satisfied the last time it iterated.</para>
		/// <para>This value is null only if it has not been iterated yet.</para>
		/// </summary>

		public bool? IsSatisfied
		{
			get
			{
				return isSatisfied;
			}
			internal set
			{
				isSatisfied = value;
			}
		}


		//
		// Helpers
		//

		internal virtual void Initialize()
		{
		}

		internal virtual void Update( bool inUsesSolverFrame )
		{
		}


		//
		// Solver implementation
		//

		/// <summary>
		/// Solves the joint rigid body constraint
		/// </summary>

		internal virtual void SolveRigid( bool inMovesFirst )
		{
		}


		//
		// Overridables
		//

		internal virtual bool AllowsRotation( Body inBody1, Body inBody2, UnitVector inRotation )
		{
			return true;
		}

		/// <summary>
		/// Performs the operations effectively to disengage contact.
		/// </summary>

		internal virtual void DisengageContact( bool inChecksNotInContact )
		{
		}

		internal virtual void ResetOverconstraintsReduction()
		{
		}
	}
}
