using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;
using System.Linq;
using static GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Represents the base of the mapper of the specified item into the Express data.
    /// </summary>
    /// <typeparam name="TItem">Type of the item to represent.</typeparam>
    /// <typeparam name="TMainItem">Main type of the item to associate.</typeparam>
    /// <typeparam name="TCartesianPoint">The type of the CartesianPoint item.</typeparam>
    /// <typeparam name="TBSplineCurveForm">The type of the BSplineCurveForm item.</typeparam>
    /// <typeparam name="TKnotType">The type of the KnotType item.</typeparam>
    public abstract class BSplineCurveWithKnotsBaseMapper<TItem, TMainItem, TCartesianPoint, TBSplineCurveForm, TKnotType> : BSplineCurveBaseMapper<TItem, TCartesianPoint, TBSplineCurveForm>,
        ISubItemMapper
        
        where TItem : class, new()
        where TMainItem : class
        where TCartesianPoint : class
        where TBSplineCurveForm : struct
        where TKnotType : struct
    {
        #region Fields

        /// <summary>
        /// The only entity name this mapper handles. GetSyntax writes entry 0, and Read compares
        /// against entry 0 with ordinal (case-sensitive) matching.
        /// </summary>
        private static readonly string[] syntaxes = new string[]
        {
            "B_SPLINE_CURVE_WITH_KNOTS"
        };

        #endregion

        #region Methods

        /// <summary>
        /// When overridden in a derived class, saves as an instance the knots in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inKnots">Saved knots.</param>
        /// <param name="inKnotMultiplicities">The number of times each knot is repeated.</param>
        /// <param name="inKnotSpec">Indication of the reference system used for the knot.</param>
        protected abstract void SetKnots(TItem inItem, List<double> inKnots, List<int> inKnotMultiplicities, TKnotType inKnotSpec);

        /// <summary>
        /// When overridden in a derived class, gets the knot multiplicities saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type List{int}.</returns>
        protected abstract List<int> GetKnotMultiplicities(TItem inItem);

        /// <summary>
        /// When overridden in a derived class, gets the knots saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type List{double}.</returns>
        protected abstract List<double> GetKnots(TItem inItem);

        /// <summary>
        /// When overridden in a derived class, gets the knot specification saved in the
        /// specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type TKnotType.</returns>
        protected abstract TKnotType GetKnotSpec(TItem inItem);

        /// <summary>
        /// Gets a value indicating whether this mapper can be identified with a single search. That
        /// is to say this mapper goes always with another one (example of the attributes).
        /// </summary>
        public override bool IsSub { get { return true; } }

        /// <summary>
        /// Reads the data on the specified subitem and finishes setting the item in the specified
        /// external mapper.
        /// </summary>
        /// <param name="inMainItemMapper">The external mapper, axis of this subitem.</param>
        /// <param name="inMainItem">The subitem to read.</param>
        /// <param name="inSyntax">Name of the syntax to read.</param>
        /// <param name="inBinder">Binder of the file.</param>
        /// <param name="inSyntaxList">The list of syntax fo the file.</param>
        public virtual void ReadSubItem(IItemMapper inMainItemMapper, object inMainItem, string inSyntax, IBinder inBinder, SyntaxList inSyntaxList)
        {
            // When the main item and this item share a type, the knot fields go straight into the
            // main item instead of into a separate embedded item.
            if (typeof(TMainItem) == typeof(TItem))
            {
                // The last argument asks for syntax data only. Read then skips the knot fields
                // unless inSyntax is exactly B_SPLINE_CURVE_WITH_KNOTS.
                ReadItem(inMainItem, inSyntax, inBinder, inSyntaxList, true);
                return;
            }

            // Otherwise a new item is created and filled, then handed to the outer mapper to
            // attach to the main item.
            object item = InstanciateAndReadItem(inSyntax, inBinder, inSyntaxList);
            inMainItemMapper.SetEmbeddedItem(inMainItem, item);
        }

        /// <summary>
        /// Reads the data about the syntax and the specified element.
        /// </summary>
        /// <param name="inMainItem">The element to fill.</param>
        /// <param name="inSyntax">Name of the syntax to read.</param>
        /// <param name="inBinder">Binder of the file.</param>
        /// <param name="inSyntaxList">The list of syntax fo the file.</param>
        /// <param name="ioPos">Position of the first syntax to read, modified during the reading to take into account the syntax already read.</param>
        protected virtual void ReadSub(TMainItem inMainItem, string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, ref int ioPos)
        {}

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
        /// When overridden in a derived class, gets the complex entity this sub mapper is linked to
        /// (for example for a mapper "NUMERICAL_PARAMETER" which defines all complex entities using
        /// this syntax, his method returns "PARAMETRIC_REPRESENTATION_CONTEXT").
        /// </summary>
        /// <value>The name of the main syntax to link to this sub mapper.</value>
        public override string GetMainSyntax(object inItem)
        {
            return "B_SPLINE_CURVE";
        }

        /// <summary>
        /// Reads the data about the syntax and the specified element.
        /// </summary>
        /// <param name="inSyntax">Name of the syntax to read.</param>
        /// <param name="inBinder">Binder of the file.</param>
        /// <param name="inSyntaxList">The list of syntax fo the file.</param>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="ioPos">Position of the first syntax to read, modified during the reading to take into account the syntax already read.</param>
        /// <param name="inOnlySyntaxData">Whether only data about the syntax are read.</param>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            // The base fields (degree, control points, form and the two logical flags) are read
            // first. ioPos is left just past them, so the knot fields start where the base
            // stopped.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // In a syntax-only read of another entity of the complex instance, this mapper owns
            // none of those values, so nothing is consumed.
            if (inOnlySyntaxData && 
                !string.Equals(inSyntax, syntaxes[0], System.StringComparison.Ordinal))
                return;

            ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
        }

        private void ReadSyntax(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos)
        {
            // The knot fields are read only when exactly three values remain after ioPos; any
            // other count leaves the knots unset. Example: with 10 values and ioPos at 7, the
            // values at 7, 8 and 9 are read.
            if ((inSyntaxList.Values.Count - ioPos) != 3)
                return;
            // [7] <knot multiplicities values>
            List<int> multiplicities = inSyntaxList.Values[ioPos].GetIntegerList();
            // Each ioPos step must match one value emitted by Write, in the same order.
            ioPos++;

            // [8] <knot values>
            List<double> knot = inSyntaxList.Values[ioPos].GetRealList();
            ioPos++;

            // [9] .UNSPECIFIED. | .UNIFORM_KNOTS. | .QUASI_UNIFORM_KNOTS. | .PIECEWISE_BEZIER_KNOTS.
            TKnotType knotSpec = inSyntaxList.Values[ioPos].GetEnumerationValue<TKnotType>();
            ioPos++;

            // SetKnots takes the knots before the multiplicities, the reverse of their order in
            // the file.
            SetKnots(inItem, knot, multiplicities, knotSpec);
        }

        /// <summary>
        /// The output order must mirror the read: base fields, then multiplicities, knots and knot
        /// specification. Swapping two of them shifts every later position on reading.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            // Multiplicities are written as integers and knots as reals. ReadSyntax reads them
            // back with GetIntegerList and GetRealList.
            yield return new SyntaxList(GetKnotMultiplicities(inItem).Select(k => new IntegerSyntax(k)));
            yield return new SyntaxList(GetKnots(inItem).Select(k => new RealSyntax(k)));
            yield return writer.GetEnumerationValueSyntax(GetKnotSpec(inItem));
        }

        #endregion
    }
}
