/*
 * Ties point1 on the first body to point2 on the second body with up to three distance equations,
 * each pushing point1 onto one of three planes that pass through point2 and are each spanned by
 * two unit axes. The three reduce flags, set from outside, switch single equations off.
 * EquationsMaxCount and AddEquations read the same flags, so the equation count they report always
 * matches.
 */
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
	/// <summary>
	/// A spherical joint
	/// </summary>

	public class SphericalJoint : BodyPairJoint
	{
		//
		// Members
		//

		private Point	point1;
		private Point	point2;

		/// <summary>
		/// When a flag is true, the matching plane equation is skipped in AddEquations and left out
		/// of EquationsMaxCount. The flags are write-only here and all start false.
		/// </summary>
		private bool	reducesXY;
		private bool	reducesXZ;
		private bool	reducesYZ;

		private Plane	plane2XY;
		private Plane	plane2XZ;
		private Plane	plane2YZ;


		//
		// Constructors
		//

		public SphericalJoint( Body inFirstBody, Body inSecondBody, Point inPoint1, Point inPoint2 )
			: base( inFirstBody, inSecondBody )
		{
			this.point1	= inPoint1;
			this.point2 = inPoint2;

			// These planes are built once from point2. AddDistanceEquation pairs them with the
			// second body, so point2 is taken in that body's coordinates.
			this.plane2XY = new Plane( this.point2, UnitVector.VX, UnitVector.VY );
			this.plane2XZ = new Plane( this.point2, UnitVector.VX, UnitVector.VZ );
			this.plane2YZ = new Plane( this.point2, UnitVector.VY, UnitVector.VZ );

			this.reducesXY	= false;	// Not reduced
			this.reducesXZ	= false;	// Not reduced
			this.reducesYZ	= false;	// Not reduced
		}


		//
		// Accessors
		//

		public Point Point1
		{
			get
			{
				return this.point1;
			}
		}

		public Point Point2
		{
			get
			{
				return this.point2;
			}
		}

		public Plane Plane2XY
		{
			get
			{
				return this.plane2XY;
			}
		}

		public Plane Plane2XZ
		{
			get
			{
				return this.plane2XZ;
			}
		}

		public Plane Plane2YZ
		{
			get
			{
				return this.plane2YZ;
			}
		}

		//

		public bool ReducesXY
		{
			set
			{
				this.reducesXY = value;
			}
		}

		public bool ReducesXZ
		{
			set
			{
				this.reducesXZ = value;
			}
		}

		public bool ReducesYZ
		{
			set
			{
				this.reducesYZ = value;
			}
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
				// For example, with only reducesXZ set this gives 1 + 0 + 1 = 2.
				return (this.reducesXY?0:1) + (this.reducesXZ?0:1) + (this.reducesYZ?0:1);
			}
		}

		/// <summary>
		/// Builds the equations for the current iteration
		/// </summary>

		internal override void AddEquations( ref double ioLinearStep, ref double ioAngularStep )
		{
			// Starting at true means a joint with all three flags set reports satisfied without
			// adding any equation. Each equation that is added ANDs in its own result.
			this.IsSatisfied = true;

			if(!this.reducesXY)
			{
				this.IsSatisfied &= this.AddDistanceEquation( this.point1, this.plane2XY, 0, 0 );
			}

			if(!this.reducesXZ)
			{
				this.IsSatisfied &= this.AddDistanceEquation( this.point1, this.plane2XZ, 0, 0 );
			}

			if(!this.reducesYZ)
			{
				this.IsSatisfied &= this.AddDistanceEquation( this.point1, this.plane2YZ, 0, 0 );
			}
		}
	}
}
