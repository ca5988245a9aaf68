/*
 * Base for decorators that decide, from a hit and a selection, whether a selection is made.
 */
namespace GalriVo.Geometry.SelectionsMakers
{
	public abstract class SelectionMakerDecorator<TSelectedObject> : ISelectionMakerDecorator<TSelectedObject>
		where TSelectedObject : class
	{
		public abstract bool CanCreateSelectionFromHit(UI.Hit inHit, TSelectedObject inSelectedObject);
	}
}
