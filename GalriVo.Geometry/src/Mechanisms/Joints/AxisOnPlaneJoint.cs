using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
	/// <summary>
	/// An axis on plane joint
	/// </summary>

	public class AxisOnPlaneJoint : BodyPairJoint
	{
		//
		// Members
		//

		private Axis	axis;
		private Point	pointOnX;	// axis.Po + AngularDistance*axis.Vx

		private Plane	plane;


		//
		// Constructors
		//

		public AxisOnPlaneJoint( Body inFirstBody, Body inSecondBody, Axis inAxis, Plane inPlane )
			: base( inFirstBody, inSecondBody )
		{
			this.axis		= inAxis;
			// Both origins are normalised to projections of the world origin, so the reference
			// points don't depend on the caller's choice of origin.
			this.axis.Po	= inAxis.FindProjection( Point.P0 );
			// A second point along the axis, so that two in-plane points keep the whole axis in
			// the plane and not just its origin.
			this.pointOnX	= this.axis.Po + this.Mechanism.AngularDistance*this.axis.Vx;

			this.plane		= inPlane;
			this.plane.Po	= inPlane.FindProjection( Point.P0 );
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
				return 2;
			}
		}

		//

		/// <summary>
		/// Tests if the joint allows the specified rotation of two bodies
		/// </summary>

		internal override bool AllowsRotation(Body inBody1, Body inBody2, UnitVector inRotation)
		{
			if(inBody1!=this.FirstBody && inBody1!=this.SecondBody)
			{
				return true;
			}

			if(inBody2!=this.FirstBody && inBody2!=this.SecondBody)
			{
				return true;
			}

			UnitVector lVx = this.FirstBody.SolverFrame.ToAbsolute(this.axis.Vx);
			UnitVector lVz = this.SecondBody.SolverFrame.ToAbsolute(this.plane.Vz);

			// When the axis is parallel to the plane normal the cross product is zero and cannot
			// be normalised, so every rotation is allowed.
			if(lVx.IsParallelTo(lVz))
			{
				return true;
			}

			// The rotation about Vx^Vz is refused, since it would turn the axis out of the plane.
			UnitVector lVRot	= (UnitVector)(lVx^lVz);

			if(inRotation.IsParallelTo(lVRot,this.Mechanism.AngularPrecision))
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		//

		/// <summary>
		/// Builds the equations for the current iteration
		/// </summary>

		internal override void AddEquations( ref double ioLinearStep, ref double ioAngularStep )
		{
			IsSatisfied =		this.AddDistanceEquation( this.axis.Po, this.plane, 0, 0 );
			IsSatisfied &=		this.AddDistanceEquation( this.pointOnX, this.plane, 0, 0 );
		}
	}
}
