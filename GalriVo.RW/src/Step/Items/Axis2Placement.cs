/*
 * Axis placements built on Placement. The abstract base adds a reference direction. The 2D form
 * fills in only location and reference direction, and the 3D form adds a main axis. The
 * convenience constructors assign their arguments straight to properties without checks, so null
 * arguments are stored as given.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal abstract class Axis2Placement :
        Placement
    {
        public Direction RefDirection { get; set; }

        protected Axis2Placement() : base()
        {
            RefDirection = null;
        }
    }

    internal class Axis2Placement2D :
        Axis2Placement
    {
        public Axis2Placement2D() : base()
        {
        }

        public Axis2Placement2D(string label, CartesianPoint location, Direction direction)
        {
            Name = label;
            this.Location = location;
            this.RefDirection = direction;
        }
    }

    internal class Axis2Placement3D :
        Axis2Placement,
        AngleDirectionReferenceWithA2p3dSelect
    {
        public Direction Axis { get; set; }

        public Axis2Placement3D() : base()
        {
        }

        /// <summary>
        /// Axis and RefDirection are stored independently; this class checks no relation between
        /// them.
        /// </summary>
        public Axis2Placement3D(string inName, CartesianPoint inLocation, Direction inAxis, Direction inRefDirection)
        {
            Name = inName;
            this.Location = inLocation;
            this.Axis = inAxis;
            this.RefDirection = inRefDirection;
        }
    }
}
