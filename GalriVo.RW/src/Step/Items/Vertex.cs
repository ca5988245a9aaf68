/*
 * Vertex items carry a name, and VertexPoint adds a cartesian-point location. CreateFromSyntaxList
 * expects exactly a name and one location reference. It sets the location through a binder
 * callback rather than directly. Writing emits a reference to the location after the base
 * parameters, and the location is also reported as the only referenced item.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    abstract class Vertex : TopologicalRepresentationItem
    {
        #region Constructors

        protected Vertex(string name) : base(name)
        {
        }

        #endregion
    }

    class VertexPoint : Vertex
    {
        #region Constructors

        /// <summary>
        /// Leaves the location null, because this path does not go through the setter.
        /// </summary>
        public VertexPoint() : base(string.Empty)
        {
        }

        #endregion

        #region Constructors

        public VertexPoint(string name, CartesianPoint location) : base(name)
        {
            Location = location;
        }



        #endregion

        #region "Properties"

        private CartesianPoint _location;
        public CartesianPoint Location
        {
            get
            {
                return _location;
            }
            set
            {
                // Assigning null throws, so after construction the location can only change to a
                // non-null point.
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                _location = value;
            }
        }

        #endregion

        internal override IEnumerable<Item> GetReferencedItems()
        {
            yield return Location;
        }

        internal override IEnumerable<Syntax> GetParameters(StepWriter writer)
        {
            foreach (Syntax p in base.GetParameters(writer))
            {
                yield return p;
            }
            yield return writer.GetReferenceSyntax(Location);
        }

        internal static VertexPoint CreateFromSyntaxList(Binder binder, SyntaxList syntaxList)
        {
            var vertex = new VertexPoint();
            // Exactly two values are required: the name and the location reference.
            syntaxList.AssertListCount(2);

            vertex.Name = syntaxList.Values[0].GetStringValue();

            // The location is assigned only when the binder runs this callback, so the returned
            // vertex may not hold it yet; a null result from the cast would make the setter throw.
            binder.BindValue(syntaxList.Values[1],
                (b, v, s) => vertex.Location = b.Cast<CartesianPoint>(v, s));

            return vertex;
        }

    }
}
