/*
 * Supplies GEOMETRICALLY_BOUNDED_SURFACE_SHAPE_REPRESENTATION as the only entity name for items
 * mapped by ShapeRepresentationBaseMapper, whose handling of name, items and context is inherited
 * unchanged and typed by the same three parameters.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class GeometricallyBoundedSurfaceShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext> : ShapeRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
		where TItem : class, new()
		where TRepresentationItem : class
		where TRepresentationContext : class
	{
		private static readonly string[] syntaxes = { "GEOMETRICALLY_BOUNDED_SURFACE_SHAPE_REPRESENTATION" };

		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override String GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}
	}
}
