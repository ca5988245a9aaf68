using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System;
using System.Collections;
using System.Collections.Generic;
using static GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Represents the base of the mapper of the specified item into the Express data.
    /// </summary>
    /// <typeparam name="TItem">Type of the item to represent.</typeparam>
    /// <typeparam name="TCartesianPoint">Type of the CartesianPoint item.</typeparam>
    /// <typeparam name="TBSplineCurveForm">Type of the BSplineCurveForm item.</typeparam>
    public abstract class BSplineCurveBaseMapper<TItem, TCartesianPoint, TBSplineCurveForm> : BoundedCurveMapper<TItem>
        where TItem : class, new()
        where TCartesianPoint : class
        where TBSplineCurveForm : struct

    {
        #region Fields

        /// <summary>
        /// The only entity name this mapper handles. GetSyntax writes entry 0, and Read compares
        /// against entry 0 with ordinal matching.
        /// </summary>
        private static readonly string[] syntaxes = new string[]
        {
            "B_SPLINE_CURVE"
        };

        #endregion

        #region Methods

        protected abstract void SetDegree(TItem inItem, int inDegree);

        protected abstract void SetControlPointsList(TItem inItem, List<TCartesianPoint> inControlPointsList);

        protected abstract void SetControlPoint(TItem inItem, int inIndix, TCartesianPoint inControlPoint);

        protected abstract void SetCurveForm(TItem inItem, TBSplineCurveForm inCurveForm);

        protected abstract void SetClosedCurve(TItem inItem, bool? inClosedCurve);

        protected abstract void SetSelfIntersect(TItem inItem, bool? inSelfIntersect);

        protected abstract int GetDegree(TItem inItem);

        protected abstract List<TCartesianPoint> GetControlPointsList(TItem inItem);

        protected abstract TBSplineCurveForm GetCurveForm(TItem inItem);

        protected abstract bool? GetClosedCurve(TItem inItem);

        protected abstract bool? GetSelfIntersect(TItem inItem);

        /// <summary>
        /// When overridden in a derived class, gets the Express syntaxes that this class supports.
        /// </summary>
        /// <returns>An instance of type string[].</returns>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Gets the syntax used to save the specified element.
        /// </summary>
        /// <param name="inItem">The element dealt with.</param>
        /// <returns>An instance of type System.String.</returns>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Gets a value indicating whether this mapper represented a complexe forme i.e the mapper
        /// spreads some Express entities different from the elements.
        /// The default implementation returns false.
        /// </summary>
        /// <returns>An instance of type System.Boolean.</returns>
        public override bool IsComplex()
        {
            // Reports a complex form: the curve spans several entity names in the file, with sub
            // mappers such as the knots one adding their own fields.
            return true;
        }

        /// <summary>
        /// Reads the data about the syntax and the specified element.
        /// </summary>
        /// <param name="inSyntax">Name of the syntax to read.</param>
        /// <param name="inBinder">Binder of the file.</param>
        /// <param name="inSyntaxList">The list of syntax for the file.</param>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="ioPos">Position of the first syntax to read, modified during the reading to take into account the syntax already read.</param>
        /// <param name="inOnlySyntaxData">Whether only data about the syntax are read.</param>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            // The inherited bounded curve fields are read first, and ioPos is left past them.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // In a syntax-only read of another entity, none of the B-spline fields belong to it.
            if (inOnlySyntaxData && 
                !string.Equals(inSyntax, syntaxes[0], StringComparison.Ordinal))
                return;

            ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
        }

        /// <summary>
        /// Reads five values in fixed order: degree, control points, form, closed, self-intersect.
        /// Each step advances ioPos by one.
        /// </summary>
        private void ReadSyntax(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos)
        {
            // [2] <degree>
            SetDegree(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;

            // [3] <control points> = (CARTESIAN_POINT( <length> ,..., <length> ), ..., CARTESIAN_POINT( <length> ,..., <length> ) 
            SyntaxList pts = inSyntaxList.Values[ioPos].GetValueList();
            // The position moves past the whole point list as a single value before the points
            // themselves are bound.
            ioPos++;

            List<TCartesianPoint> list = ListExtensions.NewList<TCartesianPoint>(pts.Values.Count);
            // The empty list is attached before binding so that the callbacks below can fill their
            // slots in it.
            SetControlPointsList(inItem, list);
            for (int i = 0; i < pts.Values.Count; i++)
            {
                // The loop variable is copied so that each callback keeps its own index instead of
                // sharing the final value of i.
                int index = i;
                // Each point is placed at its file position when its reference is resolved. The
                // points may be assigned in any order.
                inBinder.BindValue(pts.Values[index], (b, v, s) => SetControlPoint(inItem, index, b.Cast<TCartesianPoint>(v, s)));
            }

            // [4] .UNSPECIFIED. | .POLYLINE_FORM. | .CIRCULAR_ARC. | .ELLIPTIC_ARC. | ...
            SetCurveForm(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TBSplineCurveForm>());
            ioPos++;

            // [5] LOGICAL <closed curve> = .T.|.F.|.U.
            SetClosedCurve(inItem, inSyntaxList.Values[ioPos].GetLogicalValue());
            ioPos++;

            //[6] LOGICAL <self intersect>   = .T.|.F.|.U.
            SetSelfIntersect(inItem, inSyntaxList.Values[ioPos].GetLogicalValue());
            ioPos++;

        }

        /// <summary>
        /// Gets the Express items referenced by the specified element
        /// </summary>
        /// <param name="inItem">The element to write.</param>
        /// <returns>An instance of type IEnumerable.</returns>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;

            // Control points are yielded as referenced items, so they are written as their own
            // entities that the reference list can point to.
            foreach (TCartesianPoint controlPoint in GetControlPointsList(inItem))
                yield return controlPoint;
        }

        /// <summary>
        /// The output order must mirror ReadSyntax. The knot mapper appends its values after the
        /// last logical flag.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetIntegerSyntax(GetDegree(inItem));
            yield return writer.GetReferenceListSyntax(GetControlPointsList(inItem));
            yield return writer.GetEnumerationValueSyntax(GetCurveForm(inItem));
            yield return writer.GeLogicalSyntax(GetClosedCurve(inItem));
            yield return  writer.GeLogicalSyntax(GetSelfIntersect(inItem));

        }

        #endregion
    }
}
