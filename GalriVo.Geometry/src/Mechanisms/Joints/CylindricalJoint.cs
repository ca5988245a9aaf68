using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
	/// <summary>
	/// A cylindrical joint
	/// </summary>

	public class CylindricalJoint : BodyPairJoint
	{
		//
		// Members
		//

		internal Frame frame1;
		private Point point1ZP;		// frame1.Po + (AngularDistance/2.0)*frame1.Vz
		private Point point1ZM;		// frame1.Po - (AngularDistance/2.0)*frame1.Vz

		internal Frame frame2;
		private Plane plane2XY;
		private Plane plane2XZ;
		private Plane plane2YZ;

		private double distance;


		//
		// Constructors
		//

		public CylindricalJoint( Body inFirstBody, Body inSecondBody, Axis inAxis1, Axis inAxis2 )
			: base( inFirstBody, inSecondBody )
		{
			// Both axis frames get their origin at the projection of the world origin onto the
			// axis, so the distance along the axis is measured from a fixed reference.
			this.frame1			= inAxis1.MakeFrame();
			this.frame1.Po		= inAxis1.FindProjection(Point.P0);

			// Two points half an AngularDistance either side of the origin, kept on the second
			// axis, hold both position and direction; sliding along Z and turning about it stay
			// free.
			this.point1ZP		= this.frame1.Po + (this.Mechanism.AngularDistance/2.0)*this.frame1.Vz;
			this.point1ZM		= this.frame1.Po - (this.Mechanism.AngularDistance/2.0)*this.frame1.Vz;

			this.frame2			= inAxis2.MakeFrame();
			this.frame2.Po		= inAxis2.FindProjection(Point.P0);

			this.plane2XY		= this.frame2.Pxy;
			this.plane2XZ		= this.frame2.Pxz;
			this.plane2YZ		= this.frame2.Pyz;

			this.distance		= 0.0;

			this.UpdateDistance( false );
		}


		//
		// Overrides
		//

		/// <summary>
		/// Returns the maximum count of equations
		/// </summary>

		internal override int EquationsMaxCount
		{
			get
			{
				return 4;
			}
		}

		//

		/// <summary>
		/// Tests if the joint allows the specified rotation of two bodies
		/// </summary>

		internal override bool AllowsRotation( Body inBody1, Body inBody2, UnitVector inRotation )
		{
			if(inBody1!=this.FirstBody && inBody1!=this.SecondBody)
			{
				return true;
			}

			if(inBody2!=this.FirstBody && inBody2!=this.SecondBody)
			{
				return true;
			}

			UnitVector axis1	= this.FirstBody.SolverFrame.ToAbsolute(this.frame1.Vz);
			UnitVector axis2	= this.SecondBody.SolverFrame.ToAbsolute(this.frame2.Vz);

			// A rotation orthogonal to either axis would tilt it, which the joint forbids; only
			// rotations with a component along both axes pass.
			if(inRotation.IsOrthoTo(axis1,this.Mechanism.AngularPrecision))
			{
				return false;
			}

			if(inRotation.IsOrthoTo(axis2,this.Mechanism.AngularPrecision))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds the equations for the current iteration
		/// </summary>

		internal override void AddEquations( ref double ioLinearStep, ref double ioAngularStep )
		{
			// Starts as not satisfied so a reversal iteration can never report success.
			this.IsSatisfied = false;

			// Used to break overconstraints coming from consecutive cylindrical joints

			if(this.AddReversalEquation(this.frame1.Vz, this.frame2.Vz))
			{
				return;
			}

			this.IsSatisfied	=		this.AddDistanceEquation( this.point1ZP, this.plane2XZ, 0, 0 );
			this.IsSatisfied	&=		this.AddDistanceEquation( this.point1ZP, this.plane2YZ, 0, 0 );
			this.IsSatisfied	&=		this.AddDistanceEquation( this.point1ZM, this.plane2XZ, 0, 0 );
			this.IsSatisfied	&=		this.AddDistanceEquation( this.point1ZM, this.plane2YZ, 0, 0 );
		}

		/// <summary>
		/// Resets the overconstraints reduction
		/// </summary>

		internal override void ResetOverconstraintsReduction()
		{
		}

		//

		/// <summary>
		/// Updates the joint
		/// </summary>

		internal override void Update( bool inUsesSolverFrame )
		{
			this.UpdateDistance( inUsesSolverFrame );
		}

		//

		/// <summary>
		/// Updates the distance
		/// </summary>

		private void UpdateDistance( bool inUsesSolverFrame )
		{
			UnitVector	lVz = FirstBody.GetFrame(inUsesSolverFrame).ToAbsolute(this.frame1.Vz);
			Point		lO1 = FirstBody.GetFrame(inUsesSolverFrame).ToAbsolute(this.frame1.Po);
			Point		lO2 = SecondBody.GetFrame(inUsesSolverFrame).ToAbsolute(this.frame2.Po);

			// Signed offset of the second origin along the first axis: the projection of the
			// O1-to-O2 vector onto Vz.
			this.distance	= (lO1 | lO2) * lVz;
		}
	}
}
