/*
 * Maps an IFCGEOMETRICREPRESENTATIONCONTEXT entity between an EXPRESS attribute list and a
 * caller-chosen item type. The representation-context base handles the leading attributes, and
 * this class then handles four more: coordinate space dimension, precision, world coordinate
 * system and true north. Derived mappers only supply the item layout, through the abstract getters
 * and setters. Read, Write and GetReferencedItems here fix the attribute order, and Read and Write
 * have to keep that order in step.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcGeometricRepresentationContextBaseMapper<TItem, TIfcAxis2Placement, TIfcDirection> : IfcRepresentationContextBaseMapper<TItem> where TItem : class, new()
                                                                                                                                   where TIfcAxis2Placement : class where TIfcDirection : class
    {
        protected abstract void SetCoordinateSpaceDimension(TItem inItem, int inCoordinateSpaceDimension);
        protected abstract void SetPrecision(TItem inItem, double? inPrecision);
        protected abstract void SetWorldCoordinateSystem(TItem inItem, TIfcAxis2Placement inWorldCoordinateSystem);
        protected abstract void SetTrueNorth(TItem inItem, TIfcDirection inTrueNorth);
        protected abstract int GetCoordinateSpaceDimension(TItem inItem);
        protected abstract double? GetPrecision(TItem inItem);
        protected abstract TIfcAxis2Placement GetWorldCoordinateSystem(TItem inItem);
        protected abstract TIfcDirection GetTrueNorth(TItem inItem);

        #region Syntaxes
        /// <summary>
        /// The single keyword this mapper claims. GetSyntax writes it for every item, and each
        /// GetSyntaxes call returns this same array instance.
        /// </summary>
        private static readonly string[] syntaxes = { "IFCGEOMETRICREPRESENTATIONCONTEXT" };
        #endregion

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }
        

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Consumes attributes in the order Write emits them. ioPos is shared by reference with the
        /// base, so the base moves it past the inherited attributes first. The two scalars are set
        /// at once. The two references go through the binder, whose callback casts the bound value
        /// and stores it. If the base leaves ioPos at 2, the dimension is read at 2, the precision
        /// at 3, the placement at 4 and true north at 5, and ioPos ends at 6.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetCoordinateSpaceDimension(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;
            SetPrecision(inItem, inSyntaxList.Values[ioPos].GetOptionalRealValue());
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetWorldCoordinateSystem(inItem, b.Cast<TIfcAxis2Placement>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], 
                (b, v, s) => SetTrueNorth(inItem, b.Cast<TIfcDirection>(v, s)));
            ioPos++;
        }
        

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;
            
            // Only the two entity references are reported here; dimension and precision are plain
            // values, not items.
            yield return GetWorldCoordinateSystem(inItem);
            yield return GetTrueNorth(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetIntegerSyntax(GetCoordinateSpaceDimension(inItem));
            yield return writer.GetOptionalRealSyntax(GetPrecision(inItem));
            yield return writer.GetReferenceSyntax<TIfcAxis2Placement>(GetWorldCoordinateSystem(inItem));
            // True north goes out as an optional reference, while the world coordinate system
            // above is written as a required one.
            yield return writer.GetOptionalReferenceSyntax<TIfcDirection>(GetTrueNorth(inItem));
        }
    }
}
