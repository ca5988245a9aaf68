using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Representations
{
	/// <summary>
	/// Representes a representation item.
	/// </summary>
	public interface IRepresentationItem : 
		// core
		IReferenceable
	{
        /// <summary>
        /// Gets the frame defined by the item.
        /// </summary>
        Frame GetItemDefinedTransformationFrame();
	}
}
