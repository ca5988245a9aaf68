/*
 * Maps the BOUNDED_SURFACE entity name onto items on top of SurfaceMapper, reporting it as the
 * only syntax and as the syntax for every item.
 */
using GalriVo.RW.Express;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class BoundedSurfaceMapper<TItem> : SurfaceMapper<TItem> where TItem : class, new()
	{
		private static readonly string[] syntaxes = { "BOUNDED_SURFACE" };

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
