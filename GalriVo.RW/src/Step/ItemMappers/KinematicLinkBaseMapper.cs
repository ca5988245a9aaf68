/*
 * Maps the KINEMATIC_LINK keyword onto the vertex mapping without adding attributes, so reading
 * and writing keep the inherited vertex behaviour unchanged.
 */
using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class KinematicLinkBaseMapper<TItem> : VertexMapper<TItem> 
        where TItem : class, new() 
    {
        private static readonly string[] syntaxes = new string[] { "KINEMATIC_LINK" };

        // There are no additional properties

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }
}
