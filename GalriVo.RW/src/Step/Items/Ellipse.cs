/*
 * Conic defined by an axis placement and two semi-axes; the Position setter rejects null.
 */
using System;

using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class Ellipse :
        Conic
    {
        private Axis2Placement _position;
        public Axis2Placement Position
        {
            get { return _position; }
            set
            {
                // A parameterless Ellipse keeps a null position, but once set it cannot be set
                // back to null.
                if (value == null)
                    throw new ArgumentNullException();
                else
                    _position = value;
            }
        }
        public double SemiAxis1 { get; set; }
        public double SemiAxis2 { get; set; }

        public Ellipse() : base()
        {
        }
        /// <summary>
        /// Name is assigned before Position, so a null position throws after the name is set. The
        /// two semi-axes are neither compared nor checked.
        /// </summary>
        public Ellipse(string name, Axis2Placement position, double semiAxis1, double semiAxis2) : base()
        {
            Name = name;
            Position = position;
            SemiAxis1 = semiAxis1;
            SemiAxis2 = semiAxis2;
        }
    }
}
