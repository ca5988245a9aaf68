using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
	/// <summary>
	/// A point on axis joint
	/// </summary>

	public class PointOnAxisJoint : BodyPairJoint
	{
		//
		// Members
		//

		private Point	point;
		private Axis	axis;

		private Plane plane2XY;
		private Plane plane2XZ;


		//
		// Constructors
		//

		public PointOnAxisJoint( Body inFirstBody, Body inSecondBody, Point inPoint, Axis inAxis )
			: base( inFirstBody, inSecondBody )
		{
			this.point		= inPoint;
			this.axis		= inAxis;

			// First project the origin onto the axis (all the equations used
			// in the joint are based upon the axis origin, point is different)
			this.axis.Po	= axis.FindProjection(Point.P0);

			// Two planes that both contain the axis; keeping the point on both keeps it on the
			// axis, using 2 equations.
			this.axis.MakePlanes( out this.plane2XY, out this.plane2XZ );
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

		/// <summary>
		/// Builds the equations for the current iteration
		/// </summary>

		internal override void AddEquations( ref double ioLinearStep, ref double ioAngularStep )
		{
			this.IsSatisfied = this.AddDistanceEquation( this.point, this.plane2XY, 0, 0 );
			this.IsSatisfied &= this.AddDistanceEquation( this.point, this.plane2XZ, 0, 0 );
		}
	}
}
