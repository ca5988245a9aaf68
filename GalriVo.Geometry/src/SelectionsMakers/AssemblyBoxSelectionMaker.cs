using System;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers
{
    /// <summary>
    /// Maker of selections on assemblies boxes.
    /// </summary>
    public sealed class AssemblyBoxSelectionMaker : SelectionMaker<IAssembly, IAssemblyReference, AssemblySelection3D>
    {
        /// <summary>
        /// Default instance of the <see cref="AssemblyBoxSelectionMaker"/> class.
        /// </summary>
        public static readonly AssemblyBoxSelectionMaker Default = new AssemblyBoxSelectionMaker();

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBoxSelectionMaker"/> class.
        /// </summary>
        public AssemblyBoxSelectionMaker()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBoxSelectionMaker"/> class.
        /// </summary>
        /// <param name="inCreateSelectionFromHitDelegate"></param>
        public AssemblyBoxSelectionMaker(CreateSelectionFromHitDelegate<AssemblySelection3D> inCreateSelectionFromHitDelegate)
            : base(inCreateSelectionFromHitDelegate)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBoxSelectionMaker"/> class.
        /// </summary>
        /// <param name="inDecorator"></param>
        public AssemblyBoxSelectionMaker(ISelectionMakerDecorator<AssemblySelection3D> inDecorator)
            : base(inDecorator)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBoxSelectionMaker"/> class.
        /// </summary>
        public AssemblyBoxSelectionMaker(AssemblyBoxSelectionMaker inAssemblyBoxSelectionMaker)
            : base(inAssemblyBoxSelectionMaker)
        { }

        #region ISelectionMaker Members

        /// <summary>
        /// Gets the accepted topologies.
        /// </summary>
        /// <value>The topologies.</value>
        public override Highlight3DTopologyFilters AcceptedTopologies
        {
            // This maker responds only to hits on assembly boxes.
            get { return Highlight3DTopologyFilters.AssemblyBoxes; }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns></returns>
        public override SelectionMaker<IAssembly, IAssemblyReference, AssemblySelection3D> Clone()
        {
            // Copies through the copy constructor, so the base configuration such as delegate,
            // decorator and color carries over.
            return new AssemblyBoxSelectionMaker(this);
        }

        #endregion

        #region SelectionMaker Members

        /// <summary>
        /// Generates selection for this.
        /// </summary>
        /// <param name="inHit"></param>
        /// <param name="inSelectedObject"></param>
        /// <param name="inReference"></param>
        /// <returns></returns>
        public override AssemblySelection3D GenerateSelection(Hit inHit, IAssembly inSelectedObject, IAssemblyReference inReference)
        {
            // The hit is not used; the selection takes the object, its reference and this maker's
            // color.
            return new AssemblySelection3D(inSelectedObject, inReference, Color);
        }

        #endregion
    }
}
