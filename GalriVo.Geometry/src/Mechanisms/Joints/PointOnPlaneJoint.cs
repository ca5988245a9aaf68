using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
	/// <summary>
	/// A point on plane joint
	/// </summary>

	public class PointOnPlaneJoint : BodyPairJoint
	{
		//
		// Members
		//

		private Point	point;
		private Plane	plane;

		private bool	isContactEngaged;


		//
		// Constructors
		//

		public PointOnPlaneJoint( Body inFirstBody, Body inSecondBody, Point inPoint, Plane inPlane )
			: base( inFirstBody, inSecondBody )
		{
			this.point		= inPoint;
			this.plane		= inPlane;
			this.plane.Po	= inPlane.FindProjection(Point.P0);

			// Contact starts engaged; only Update can engage it again after it has been released.
			this.isContactEngaged = true;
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
		/// Builds the equations for the current iteration
		/// </summary>

		internal override void AddEquations( ref double ioLinearStep, ref double ioAngularStep )
		{
			if(!this.isContactEngaged)
			{
				this.IsSatisfied = true; // Bypass joint
			}
			else
			{
				this.IsSatisfied = this.AddDistanceEquation( this.point, this.plane, 0, 0 );
			}
		}

		// Engages point on plane contact when penetration is detected

		internal override void Update( bool inUsesSolverFrame )
		{
			if(!isContactEngaged)
			{
				Point lPt1	= this.FirstBody.GetFrame(inUsesSolverFrame).ToAbsolute(this.point);
				Plane lPl2	= this.SecondBody.GetFrame(inUsesSolverFrame).ToAbsolute(this.plane);

				// Engages only when the point lies below the plane by more than LinearPrecision,
				// so small numerical overlap doesn't toggle contact.
				if(lPl2.GetSignedDistance(lPt1) < -this.Mechanism.LinearPrecision )
				{
					// Penetration detected - Must engage contact

					this.isContactEngaged = true;
				}
			}
		}
	}
}
