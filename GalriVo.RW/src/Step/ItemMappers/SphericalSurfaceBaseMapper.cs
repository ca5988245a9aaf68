/*
 * Base mapper for SPHERICAL_SURFACE: after the elementary surface fields it reads and writes one
 * real radius at the next position, using the same order in both directions. The concrete
 * accessors live in SphericalSurfaceMapper.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class SphericalSurfaceBaseMapper<TItem, TAxis2Placement3D> : ElementarySurfaceMapper<TItem, TAxis2Placement3D>
        where TItem : class, new()
        where TAxis2Placement3D : class
    {
        private static readonly string[] syntaxes = { "SPHERICAL_SURFACE" };

        protected abstract void SetRadius(TItem inItem, double inRadius);
        protected abstract double GetRadius(TItem inItem);

        public override string[] GetSyntaxes() { return syntaxes; }
        protected override string GetSyntax(TItem inItem) { return syntaxes[0]; }

        /// <summary>
        /// Example: with ioPos = 2 after base.Read, the radius is read from Values[2] and ioPos
        /// ends at 3.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetRadius(inItem, inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;
        }

        /// <summary>
        /// The radius follows the base syntaxes, so a later Read finds it at the position right
        /// after the placement.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            //NOTE: we cannot really use yield-break, or otherwise the inner code will not executed.
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            //0   : <serial number>
            //1   : <label>
            //2   : <placement>
            yield return writer.GetRealSyntax(GetRadius(inItem));
        }
    }
}
