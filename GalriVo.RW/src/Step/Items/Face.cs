/*
 * Abstract face holding a list of bounds. GetParameters appends one list of bound references after
 * the base parameters, and GetReferencedItems yields each bound in order.
 */
using System.Linq;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    internal abstract class Face : TopologicalRepresentationItem
    {
        #region FaceBound

        public List<FaceBound> Bounds { get; set; }

        protected Face(string name) : base(name)
        {
            Bounds = new List<FaceBound>();
        }

        /// <summary>
        /// A null argument becomes a new empty list. A non-null list is kept as is, not copied, so
        /// the caller and the face share it.
        /// </summary>
        protected Face(string name, List<FaceBound> inBounds) : base(name)
        {
            Bounds = inBounds != null ? inBounds : new List<FaceBound>();
        }

        #endregion FaceBound

        internal override IEnumerable<Syntax> GetParameters(StepWriter writer)
        {
            foreach (var param in base.GetParameters(writer))
                yield return param;
            // Each bound goes through GetReferenceSyntax and the results are wrapped in one
            // SyntaxList; an empty Bounds gives an empty list.
            yield return new SyntaxList(Bounds.Select(writer.GetReferenceSyntax<FaceBound>));
        }

        internal override IEnumerable<Item> GetReferencedItems()
        {
            // Yields every entry in order, including any null entries.
            for (int i = 0; i < Bounds.Count; i++)
                yield return Bounds[i];
        }
    }
}
