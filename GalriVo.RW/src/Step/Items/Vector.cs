/*
 * A vector item that holds a direction reference and a length. Writing appends a reference to the
 * direction and then the length as a real, after the base parameters. The direction is the only
 * referenced item.
 */
using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public class Vector : GeometricRepresentationItem
    {
        #region Constructors

        /// <summary>
        /// Leaves Direction null and Length zero for later assignment.
        /// </summary>
        public Vector() : base(string.Empty)
        {
            
        }
        public Vector(
            string inName,
            Direction inDirection,
            double     inLength)
            : base(inName)
        {
            Direction = inDirection;
            Length = inLength;
        }

        #endregion

        #region Properties

        public Direction Direction { get; set; }

        public double Length { get; set; }

        #endregion

        internal override IEnumerable<Item> GetReferencedItems()
        {
            yield return Direction;
        }

        internal override IEnumerable<Syntax> GetParameters(StepWriter writer)
        {
            foreach (Syntax p in base.GetParameters(writer))
            {
                yield return p;
            }

            // The direction reference comes before the length.
            yield return writer.GetReferenceSyntax(Direction);
            yield return new RealSyntax(Length);
        }
    }
}
