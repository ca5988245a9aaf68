/*
 * Fixes the triple mapper to the DIRECTION record, which must carry two or three values.
 */
using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class DirectionBaseMapper<TItem> : TripleItemMapper<TItem> where TItem : class, new()
	{
		/// <summary>
		/// Sole syntax name, returned by GetSyntax for every item.
		/// </summary>
		private static readonly string[] syntaxes = new[] { "DIRECTION" };

		/// <inheritdoc />
		public override string[] GetSyntaxes() => syntaxes;

		/// <inheritdoc />
		protected override string GetSyntax(TItem inItem) => syntaxes[0];

		/// <inheritdoc />
		protected override int MinimumValueCount => 2;
	}
}
