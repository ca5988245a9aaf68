using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using SyntaxExt = GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Maps IFCDIRECTION, whose single field is a list of direction ratios.
    /// </summary>
    public abstract class IfcDirectionBaseMapper<TItem>
        : ItemMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = new string[]
        {
            "IFCDIRECTION"
        };

        protected abstract void SetValues (TItem inItem, double inX, double inY, double inZ);

        protected abstract double GetX (TItem inItem);
        protected abstract double GetY (TItem inItem);
        protected abstract double GetZ (TItem inItem);

        /// <summary>
        /// Number of ratios the item holds: 2 for a planar direction, 3 for a spatial one.
        /// </summary>
        protected virtual int GetDim (TItem inItem) => 3;

        /// <summary>
        /// Called after SetValues with the number of ratios read.
        /// </summary>
        protected virtual void SetDim (TItem inItem, int inDim)
        {
        }

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax (TItem inItem) => syntaxes[0];

        protected override void Read (string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read (inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SyntaxList listValues = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;

            // Missing entries come back as defaults. A two-value list such as (1.,0.) gives x=1,
            // y=0 and z as the default.
            double x = listValues.GetRealValueOrDefault(0);
            double y = listValues.GetRealValueOrDefault(1);
            double z = listValues.GetRealValueOrDefault(2);

            // The three values are set together after parsing, not through the binder, because
            // they are literals and not references.
            SetValues (inItem, x, y, z);
            SetDim (inItem, listValues.Values.Count);
        }

        protected override IEnumerable <Syntax> Write (IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write (writer, inItem))
                yield return syntax;

            // Writes as many ratios as the item holds, so a two-component direction that was read
            // is written back with two.
            var ratios = new List<Syntax> { writer.GetRealSyntax (GetX (inItem)),
                                            writer.GetRealSyntax (GetY (inItem)) };
            if (GetDim (inItem) > 2)
                ratios.Add (writer.GetRealSyntax (GetZ (inItem)));
            yield return new SyntaxList(ratios);
        }
    }
}
