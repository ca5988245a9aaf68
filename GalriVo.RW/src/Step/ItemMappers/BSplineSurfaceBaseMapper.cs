/*
 * Reads and writes B_SPLINE_SURFACE data: two degrees, a two-dimensional grid of control-point
 * references, a surface form enumeration and three logical flags. Reading shapes the grid from the
 * parsed nested list, fills it with null placeholders and gives it to the item. It then asks the
 * binder to resolve each reference and store it by row and column through SetControlPoint. Writing
 * emits the same seven values in the same order. When only syntax data is requested, Read skips
 * these attributes unless the record's syntax is B_SPLINE_SURFACE itself, and GetReferencedItems
 * lists every control point after the base's references.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class BSplineSurfaceBaseMapper<TItem, TCartesianPoint, TBSplineSurfaceForm> : BoundedSurfaceMapper<TItem>
        where TItem : class, new()
        where TCartesianPoint : class
        where TBSplineSurfaceForm : struct
    {
		private static readonly string[] syntaxes = new string[]
		{
			"B_SPLINE_SURFACE"
		};

        protected abstract void SetUdegree(TItem inItem, int inUdegree);

        protected abstract void SetVdegree(TItem inItem, int inVdegree);

        protected abstract void SetControlPointsList(TItem inItem, List<List<TCartesianPoint>> inControlPointsList);

        protected abstract void SetControlPoint(TItem inItem, int inIndix1, int inIndix2, TCartesianPoint inControlPoint);

        protected abstract void SetSurfaceForm(TItem inItem, TBSplineSurfaceForm inSurfaceForm);

        protected abstract void SetUclosed(TItem inItem, bool? inUclosed);

        protected abstract void SetVclosed(TItem inItem, bool? inVclosed);

        protected abstract void SetSelfIntersect(TItem inItem, bool? inSelfIntersect);

        protected abstract int GetUdegree(TItem inItem);

        protected abstract int GetVdegree(TItem inItem);

        protected abstract List<List<TCartesianPoint>> GetControlPointsList(TItem inItem);

        protected abstract TBSplineSurfaceForm GetSurfaceForm(TItem inItem);

        protected abstract bool? GetUclosed(TItem inItem);

        protected abstract bool? GetVclosed(TItem inItem);

        protected abstract bool? GetSelfIntersect(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        public override bool IsComplex()
        {
            return true;
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // When only one syntax's data is read, a part named by any other syntax does not hold
            // these seven attributes. Returning here leaves ioPos where the base Read put it.
            if (inOnlySyntaxData && !string.Equals(inSyntax, BSplineSurfaceBaseMapper<TItem, TCartesianPoint, TBSplineSurfaceForm>.syntaxes[0],
				StringComparison.Ordinal))
            {
                return;
            }
            this.ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
        }

        private void ReadSyntax(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos)
        {
            // Attributes are consumed in a fixed order: U degree, V degree, control grid, form, U
            // closed, V closed, self-intersect. Each one advances ioPos by exactly one, and
            // WriteSurfaceSyntax must yield them in this same order.
            this.SetUdegree(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;

			this.SetVdegree(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;

			SyntaxList valueList = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;

			// Each row list is sized from its own row, so rows may differ in length. For example,
			// the nested list ((#1,#2,#3),(#4,#5,#6)) gives two rows of three null entries. These
			// placeholders are what SetControlPoint later replaces by index, so every slot must
			// exist before binding starts.
			List<List<TCartesianPoint>> plist = new List<List<TCartesianPoint>>(valueList.Values.Count);
            for (int i = 0; i < valueList.Values.Count; i++)
            {
                SyntaxList rowValues = valueList.Values[i].GetValueList();
                List<TCartesianPoint> list = new List<TCartesianPoint>(rowValues.Values.Count);
                for (int j = 0; j < rowValues.Values.Count; j++)
                {
                    list.Add(default(TCartesianPoint));
                }
                plist.Add(list);
            }
            // The grid is set on the item before any BindValue call, so whenever the binder runs a
            // callback, SetControlPoint finds the item's lists already in place.
            this.SetControlPointsList(inItem, plist);
            for (int k = 0; k < valueList.Values.Count; k++)
            {
                SyntaxList rowValues = valueList.Values[k].GetValueList();
                for (int l = 0; l < rowValues.Values.Count; l++)
                {
                    // Per-iteration copies of k and l are captured so that each callback keeps its
                    // own row and column. A for-loop variable is shared across iterations, so a
                    // callback that ran after the loop had moved on would otherwise see the final
                    // values.
                    int row = k;
                    int column = l;
                    inBinder.BindValue(valueList.Values[row].GetValueList().Values[column], delegate (IBinder b, object v, Syntax s)
                    {
                        this.SetControlPoint(inItem, row, column, b.Cast<TCartesianPoint>(v, s));
                    });
                }
            }
            // The whole grid took a single position above, so the form enumeration follows
            // immediately and is converted to TBSplineSurfaceForm.
            this.SetSurfaceForm(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TBSplineSurfaceForm>());
            ioPos++;

			// Each flag is stored as bool?, which leaves room for a logical that is neither true
			// nor false.
			this.SetUclosed(inItem, inSyntaxList.Values[ioPos].GetLogicalValue());
            ioPos++;

			this.SetVclosed(inItem, inSyntaxList.Values[ioPos].GetLogicalValue());
            ioPos++;

			this.SetSelfIntersect(inItem, inSyntaxList.Values[ioPos].GetLogicalValue());
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object item in base.GetReferencedItems(inItem))
            {
                yield return item;
            }
            // Control points are yielded row by row in grid order, after everything the base
            // reports.
            foreach (List<TCartesianPoint> pointRow in GetControlPointsList(inItem))
            {
                foreach (TCartesianPoint point in pointRow)
                {
                    yield return point;
                }
            }
        }

        /// <summary>
        /// Yields the base attributes followed by the surface attributes. WriteSyntax yields only
        /// the surface attributes, and both take them from WriteSurfaceSyntax.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax baseItem in base.Write(writer, inItem))
            {
                yield return baseItem;
            }
            foreach (Syntax ownItem in this.WriteSurfaceSyntax(writer, inItem))
            {
                yield return ownItem;
            }
        }

        /// <summary>
        /// This order must mirror ReadSyntax. The control point rows are yielded as one list of
        /// reference lists, one per row.
        /// </summary>
        protected override IEnumerable<Syntax> WriteSyntax(IExpressWriter writer, TItem inItem)
        {
            // Unlike Write, this includes no base syntaxes, so a caller gets this class's seven
            // attributes alone.
            return this.WriteSurfaceSyntax(writer, inItem);
        }

        private IEnumerable<Syntax> WriteSurfaceSyntax(IExpressWriter writer, TItem inItem)
        {
			yield return writer.GetIntegerSyntax(GetUdegree(inItem));

			yield return writer.GetIntegerSyntax(GetVdegree(inItem));
            
			// An empty grid writes an empty outer list, which ReadSyntax reads back as zero rows.
			yield return new SyntaxList(GetControlPointsList(inItem).Select(cpList => writer.GetReferenceListSyntax(cpList)));
			yield return writer.GetEnumerationValueSyntax(GetSurfaceForm(inItem));

			yield return writer.GeLogicalSyntax(GetUclosed(inItem));

			yield return writer.GeLogicalSyntax(GetVclosed(inItem));

			yield return writer.GeLogicalSyntax(GetSelfIntersect(inItem));
        }
    }
}
