/*
 * Gives geometric representation item mappers the SURFACE keyword without adding attributes, so
 * reading and writing stay as the base class defines them.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class SurfaceMapper<TItem> : GeometricRepresentationItemMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = { "SURFACE" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];
    }
}
