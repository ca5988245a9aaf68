/*
 * Extends the toroidal surface mapping with one trailing boolean. Read lets the base consume its
 * attributes and then takes the next value, and Write emits the base syntaxes and then that
 * boolean, so both keep the same attribute order.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DegenerateToroidalSurfaceBaseMapper<TItem, TAxis2Placement3D> : ToroidalSurfaceBaseMapper<TItem, TAxis2Placement3D>
        where TItem : class, new()
        where TAxis2Placement3D : class
    {
        /// <summary>
        /// Holds the one keyword this mapper handles; GetSyntaxes returns the whole array and
        /// GetSyntax always returns its first entry.
        /// </summary>
        private static readonly string[] syntaxes = new string[] { "DEGENERATE_TOROIDAL_SURFACE" };

        protected abstract void SetSelectOuter(TItem inItem, bool inSelectOuter);

        protected abstract bool GetSelectOuter(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // ioPos has already moved past the base attributes, so this reads the extra boolean
            // and then steps past it.
            SetSelectOuter(inItem, inSyntaxList.Values[ioPos].GetBooleanValue()); ioPos++;
        }

        protected override System.Collections.Generic.IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetBooleanSyntax(GetSelectOuter(inItem));
        }
    }
}
