using System;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers
{
    /// <summary>
    /// Maker of selections on layer boxes.
    /// </summary>
    public sealed class LayerSelectionMaker : SelectionMaker<ISceneObject, ILayerProviderReference, LayerSelection3D>
    {
        /// <summary>
        /// Default instance of the <see cref="LayerSelectionMaker"/> class.
        /// </summary>
        public static readonly LayerSelectionMaker Default = new LayerSelectionMaker();

        /// <summary>
        /// Initializes a new instance of the <see cref="LayerSelectionMaker"/> class.
        /// </summary>
        public LayerSelectionMaker()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="LayerSelectionMaker"/> class.
        /// </summary>
        /// <param name="inCreateSelectionFromHitDelegate"></param>
        public LayerSelectionMaker(CreateSelectionFromHitDelegate<LayerSelection3D> inCreateSelectionFromHitDelegate)
            : base(inCreateSelectionFromHitDelegate)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="LayerSelectionMaker"/> class.
        /// </summary>
        /// <param name="inDecorator"></param>
        public LayerSelectionMaker(ISelectionMakerDecorator<LayerSelection3D> inDecorator)
            : base(inDecorator)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="LayerSelectionMaker"/> class.
        /// </summary>
        public LayerSelectionMaker(LayerSelectionMaker inLayerSelectionMaker)
            : base(inLayerSelectionMaker)
        { }

        #region ISelectionMaker Members

        /// <summary>
        /// Gets the accepted topologies.
        /// </summary>
        /// <value>The topologies.</value>
        public override Highlight3DTopologyFilters AcceptedTopologies
        {
            // This maker responds only to hits on layers.
            get { return Highlight3DTopologyFilters.Layers; }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns></returns>
        public override SelectionMaker<ISceneObject, ILayerProviderReference, LayerSelection3D> Clone()
        {
            // Copies through the copy constructor, so the base settings carry over.
            return new LayerSelectionMaker(this);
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
        public override LayerSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, ILayerProviderReference inReference)
        {
            // The hit is not used; the selection is made from the object, the layer reference and
            // this maker's color.
            return new LayerSelection3D(inSelectedObject, inReference, Color);
        }

        #endregion
    }
}
