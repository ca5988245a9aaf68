using GalriVo.Base.Geometry;


namespace GalriVo.Geometry.Mechanisms.Joints
{
	/// <summary>
	/// A point on cylinder joint
	/// </summary>

	public class PointOnCylinderJoint : BodyPairJoint
	{
		//
		// Members
		//

		private Point	point;
		private Axis	axis;
		private double	radius;


		//
		// Constructors
		//

		public PointOnCylinderJoint( Body inFirstBody, Body inSecondBody, Point inPoint, Axis inAxis, double inRadius )
			: base( inFirstBody, inSecondBody )
		{
			this.point  = inPoint;
			this.axis   = inAxis;
			this.radius = inRadius;
		}


		//
		// Overrides
		//

		override internal int EquationsMaxCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Adds the equations of the joint
		/// </summary>

		internal override void AddEquations( ref double ioLinearStep, ref double ioAngularStep )
		{
			// This joint can't be handled by the regular rigid body solver, because it's a curved one.
			// To linearize the equations, the point is first projected onto the cylinder, where the tangent
			// plane is used to get a normal vector (in the current positions).

			Point lPoint = this.FirstBody.SolverFrame.ToAbsolute(this.point);	 // Absolute coordinates
			lPoint = this.SecondBody.SolverFrame.ToRelative(lPoint);		 // Relative to the cylinder coordinates

			// Fallback normal for a point lying on the axis itself, where the radial direction is
			// undefined.
			UnitVector lNormal = this.axis.Vx.GetOrtho();	// Can be any, since the projected point will be the surface's center.

			Point lProjected = this.axis.FindProjection(lPoint);

			if(!lProjected.CoincidesWith(lPoint))
			{
				lNormal = (UnitVector)(lProjected | lPoint);
			}

			// Create the fake tangent plane belonging to the cylinder at 'lNormal'
			Plane lPlane = new Plane( lProjected + this.radius*lNormal, lNormal );

			this.IsSatisfied = this.AddDistanceEquation( this.point, lPlane, 0, 0 );
		}
	}
}
