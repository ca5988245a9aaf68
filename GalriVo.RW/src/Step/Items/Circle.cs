/*
 * Conic defined by an axis placement and a radius; the Position setter rejects null.
 */
using GalriVo.RW.Express.Syntaxes;

using System;

namespace GalriVo.RW.Step.Items
{
    internal class Circle : Conic
    {
        private Axis2Placement _position;
        public Axis2Placement Position
        {
            get { return _position; }
            set
            {
                // A parameterless Circle keeps a null position until one is set, but once set it
                // can never be reset to null.
                if (value == null)
                    throw new ArgumentNullException();
                else
                    _position = value;
            }
        }
        public double Radius { get; set; }

        public Circle() : base()
        {
        }

        /// <summary>
        /// A null position throws ArgumentNullException from the setter after Name has already been
        /// assigned; the radius is not checked.
        /// </summary>
        public Circle(string label, Axis2Placement position, double radius)
        {
            this.Name = label;
            this.Position = position;
            this.Radius = radius;
        }
    }
}
