/*
 * Fills an application item from a 3D XML Instance3DType element. The base mapper reads first;
 * then the name and the relative transform are passed to abstract setters, and the aggregating and
 * instanced references are resolved through the binder by numeric id. Subclasses supply the four
 * setters that store values on their own item type, and GetSyntax names the element type this
 * mapper handles.
 */
namespace GalriVo.RW.Catia3dXml.ItemMappers
{
    using System;
    using System.IO.Compression;

    using GalriVo.Base.Geometry;
    using GalriVo.RW.Catia3dXml.v42;


    public abstract class Instance3DBaseMapper<TItem, TEntityIsAggregatedBy, TEntityIsInstanceOf> : Catia3dXmlItemFromMapper<TItem, Instance3DType> where TItem : class, new() where TEntityIsAggregatedBy : class where TEntityIsInstanceOf : class
    {
        protected abstract void SetName(TItem inItem, string inName);
        protected abstract void SetRelativeMatrix(TItem inItem, Matrix4x4 inRelativeMatrix);
        protected abstract void SetIsAggregatedBy(TItem inItem, TEntityIsAggregatedBy inIsAggregatedBy);
        protected abstract void SetIsInstanceOf(TItem inItem, TEntityIsInstanceOf inIsInstanceOf);

        public override string GetSyntax()
        {
            return "Instance3DType";
        }

        protected override void ReadFrom(ZipArchive inArchive, Catia3dXmlFile inFile, ICatia3dXmlBinder inBinder, Instance3DType inItemFrom, TItem inItem, bool inOnlySyntaxData)
        {
            // The base read runs first, so anything it sets on inItem is already in place before
            // the instance fields below are applied.
            base.ReadFrom(inArchive, inFile, inBinder, inItemFrom, inItem, inOnlySyntaxData);

            this.SetName(inItem, inItemFrom.name);
            // If the matrix text does not split into exactly 12 space-separated tokens, the item
            // gets the identity matrix.
            this.SetRelativeMatrix(inItem, ReadMatrix(inItemFrom.RelativeMatrix));

            var lIsAggregatedBy = inItemFrom.IsAggregatedBy;
            // The attribute holds space-separated unsigned ids. Tokens that fail to parse,
            // including the empty ones left by double spaces, are skipped without error.
            if (!string.IsNullOrEmpty(lIsAggregatedBy))
            {
                lIsAggregatedBy = lIsAggregatedBy.Trim();
                var lStrArray = lIsAggregatedBy.Split(' ');
                foreach (var lStr in lStrArray)
                {
                    uint lIntValue;
                    if (uint.TryParse(lStr, out lIntValue))
                    {
                        // The link is set only when the binder invokes this callback with the
                        // resolved entity. The "as" cast passes null if that entity is of another
                        // type. Every id in the list targets the same setter, so with several ids
                        // the last callback to run wins.
                        inBinder.BindItem(lIntValue, (b, e) => this.SetIsAggregatedBy(inItem, e as TEntityIsAggregatedBy));
                    }
                }
            }

            var lIsInstanceOf = inItemFrom.IsInstanceOf;
            if (!string.IsNullOrEmpty(lIsInstanceOf))
            {
                lIsInstanceOf = lIsInstanceOf.Trim();
                var lStrArray = lIsInstanceOf.Split(' ');
                foreach (var lStr in lStrArray)
                {
                    uint lIntValue;
                    if (uint.TryParse(lStr, out lIntValue))
                    {
                        // This is resolved the same way as IsAggregatedBy, through its own setter.
                        inBinder.BindItem(lIntValue, (b, e) => this.SetIsInstanceOf(inItem, e as TEntityIsInstanceOf));
                    }
                }
            }
        }

        /// <summary>
        /// The text is read as nine rotation terms followed by three translation terms, all parsed
        /// with the invariant culture so that "." is always the decimal mark.
        /// </summary>
        private static Matrix4x4 ReadMatrix(string inText)
        {
            var lArray = inText.Split(' ');

            if (lArray == null || lArray.Length != 12)
            {
                return Matrix4x4.Identity;
            }

            var lM11 = double.Parse(lArray[0], System.Globalization.CultureInfo.InvariantCulture);
            var lM12 = double.Parse(lArray[1], System.Globalization.CultureInfo.InvariantCulture);
            var lM13 = double.Parse(lArray[2], System.Globalization.CultureInfo.InvariantCulture);


            var lM21 = double.Parse(lArray[3], System.Globalization.CultureInfo.InvariantCulture);
            var lM22 = double.Parse(lArray[4], System.Globalization.CultureInfo.InvariantCulture);
            var lM23 = double.Parse(lArray[5], System.Globalization.CultureInfo.InvariantCulture);

            var lM31 = double.Parse(lArray[6], System.Globalization.CultureInfo.InvariantCulture);
            var lM32 = double.Parse(lArray[7], System.Globalization.CultureInfo.InvariantCulture);
            var lM33 = double.Parse(lArray[8], System.Globalization.CultureInfo.InvariantCulture);

            var lM14 = 0.0;
            var lM24 = 0.0;
            var lM34 = 0.0;

            // The translation terms are divided by 1000. For example, "1 0 0 0 1 0 0 0 1 500 0
            // 250" gives a translation of 0.5, 0, 0.25.
            var lM41 = double.Parse(lArray[9], System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
            var lM42 = double.Parse(lArray[10], System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
            var lM43 = double.Parse(lArray[11], System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
            var lM44 = 1.0;

            // Each of the first three groups of four arguments is a row of rotation terms ending
            // in a translation term. The last group is 0, 0, 0, 1.
            return new Matrix4x4(lM11, lM12, lM13, lM41, lM21, lM22, lM23, lM42, lM31, lM32, lM33, lM43, lM14, lM24, lM34, lM44);
        }
    }
}
