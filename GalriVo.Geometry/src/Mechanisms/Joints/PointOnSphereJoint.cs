using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
	/// <summary>
	/// A point on sphere joint
	/// </summary>

	public class PointOnSphereJoint : BodyPairJoint
	{
		//
		// Members
		//

		private Point	point;
		private Point	center;
		private double	radius;


		//
		// Constructors
		//

		public PointOnSphereJoint( Body inFirstBody, Body inSecondBody, Point inPoint, Point inCenter, double inRadius )
			: base( inFirstBody, inSecondBody )
		{
			this.point	= inPoint;
			this.center = inCenter;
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
			// To linearize the equations, the point is first projected onto the sphere, where the tangent
			// plane is used to get a normal vector (in the current positions).

			Point pt = this.FirstBody.SolverFrame.ToAbsolute(this.point);	// Absolute coordinates
			// The projection is redone every iteration because the tangent plane follows the
			// point's current position.
			pt = this.SecondBody.SolverFrame.ToRelative(pt);		// Relative to the sphere coordinates

			UnitVector lNormal = UnitVector.VZ;

			// If the point is the center of the sphere, it allows any normal vector
			// (otherwise a division by zero would occur)

			if(this.center.CoincidesWith(pt))
			{
				// In this case we assume that normal vector is the Z vector.
				// (it does not matter as we contact at only one point, the normal vector is equal in all directions)
			}
			else
			{
				lNormal = (UnitVector) (this.center | pt);
			}

			// Create the fake tangent plane belonging to the sphere at 'lNormal'

			Plane pl = new Plane( this.center + this.radius*lNormal, lNormal );
			
			// The special formula creates a 1-equation only, on the normal vector.

			this.IsSatisfied = this.AddDistanceEquation( this.point, pl, 0, 0 );
		}
	}
}
