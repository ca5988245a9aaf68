/*
 * Extends the B-spline surface mapping with knot data under B_SPLINE_SURFACE_WITH_KNOTS: U and V
 * multiplicities, U and V knot values, and one knot specification. These are read after the
 * surface attributes and written in the same order. As a sub-item mapper whose main syntax is
 * B_SPLINE_SURFACE, ReadSubItem either reads straight into the given main item when TMainItem and
 * TItem are the same type, or builds a separate item and hands it to the main mapper to embed.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class BSplineSurfaceWithKnotsBaseMapper<TItem, TMainItem, TCartesianPoint, TBSplineSurfaceForm, TKnotType> : BSplineSurfaceBaseMapper<TItem, TCartesianPoint, TBSplineSurfaceForm>, ISubItemMapper
        where TItem : class, new()
        where TMainItem : class
        where TCartesianPoint : class
        where TBSplineSurfaceForm : struct
        where TKnotType : struct
    {
		private static readonly string[] syntaxes = new string[]
		{
			"B_SPLINE_SURFACE_WITH_KNOTS"
		};

        public override bool IsSub => true;


        protected abstract void SetUKnots(TItem inItem, List<double> inKnots, List<int> inKnotMultiplicities, TKnotType inKnotSpec);
        protected abstract void SetVKnots(TItem inItem, List<double> inKnots, List<int> inKnotMultiplicities, TKnotType inKnotSpec);
        protected abstract List<int> GetUMultiplicities(TItem inItem);
        protected abstract List<int> GetVMultiplicities(TItem inItem);
        protected abstract List<double> GetUKnots(TItem inItem);
        protected abstract List<double> GetVKnots(TItem inItem);
        protected abstract TKnotType GetKnotSpec(TItem inItem);

        public virtual void ReadSubItem(IItemMapper inMainItemMapper, object inMainItem, string inSyntax, IBinder inBinder, SyntaxList inSyntaxList)
        {
            if (typeof(TMainItem) == typeof(TItem))
            {
                // Passing true for inOnlySyntaxData means that, with inSyntax
                // B_SPLINE_SURFACE_WITH_KNOTS, BSplineSurfaceBaseMapper.Read returns before its
                // seven attributes. Only the knot attributes of this class are then read into the
                // shared item.
                ReadItem(inMainItem, inSyntax, inBinder, inSyntaxList, true);
                return;
            }
            object item = this.InstanciateAndReadItem(inSyntax, inBinder, inSyntaxList);
            // The item is built by this mapper, and the main mapper decides where it is attached.
            inMainItemMapper.SetEmbeddedItem(inMainItem, item);
        }

        protected virtual void ReadSub(TMainItem inMainItem, string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, ref int ioPos)
        {
        }

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        public override string GetMainSyntax(object inItem)
        {
            // Returns the same name for any item passed in.
            return "B_SPLINE_SURFACE";
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            if (inOnlySyntaxData && !string.Equals(inSyntax, BSplineSurfaceWithKnotsBaseMapper<TItem, TMainItem, TCartesianPoint, TBSplineSurfaceForm, TKnotType>.syntaxes[0],
				StringComparison.Ordinal))
            {
                return;
            }
            this.ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
        }

        private void ReadSyntax(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos)
        {
            // Knots are read only when exactly five values remain from ioPos. Otherwise the method
            // returns with ioPos unchanged and no knots set. For example, with ioPos at 7 the list
            // must hold exactly 12 values.
            if (inSyntaxList.Values.Count != ioPos + 5)
            {
                return;
            }
            List<int> uMultiplicities = inSyntaxList.Values[ioPos].GetIntegerList();
            ioPos++;
            List<int> vMultiplicities = inSyntaxList.Values[ioPos].GetIntegerList();
            ioPos++;
            List<double> uKnots = inSyntaxList.Values[ioPos].GetRealList();
            ioPos++;
            List<double> vKnots = inSyntaxList.Values[ioPos].GetRealList();
            ioPos++;
            TKnotType knotSpec = inSyntaxList.Values[ioPos].GetEnumerationValue<TKnotType>();
            ioPos++;
            // Values and multiplicities are paired per direction, and both directions receive the
            // one shared knot spec. Nothing is set until all five values have been read.
            this.SetUKnots(inItem, uKnots, uMultiplicities, knotSpec);
            this.SetVKnots(inItem, vKnots, vMultiplicities, knotSpec);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            // The base Write already includes the surface attributes, so this yields a full
            // record: base attributes, then the knot attributes.
            foreach (Syntax item in base.Write(writer, inItem))
            {
                yield return item;
            }
            foreach (Syntax ownItem in this.WriteSyntax(writer, inItem))
            {
                yield return ownItem;
            }
        }

        protected override IEnumerable<Syntax> WriteSyntax(IExpressWriter writer, TItem inItem)
        {
            // Order must mirror ReadSyntax: U multiplicities, V multiplicities, U knots, V knots,
            // then the spec. Numbers are built directly as IntegerSyntax and RealSyntax rather
            // than through the writer.
            yield return new SyntaxList(GetUMultiplicities(inItem).Select((int k) => new IntegerSyntax(k)));
            
			yield return new SyntaxList(GetVMultiplicities(inItem).Select((int k) => new IntegerSyntax(k)));
            
			yield return new SyntaxList(GetUKnots(inItem).Select((double k) => new RealSyntax(k)));
            
			yield return new SyntaxList(GetVKnots(inItem).Select((double k) => new RealSyntax(k)));
            
			yield return writer.GetEnumerationValueSyntax(GetKnotSpec(inItem));
        }
    }
}
