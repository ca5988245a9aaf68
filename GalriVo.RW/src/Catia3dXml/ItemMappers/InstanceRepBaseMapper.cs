/*
 * Fills an application item from a 3D XML InstanceRepType element. The base mapper reads first,
 * then the name goes through an abstract setter. Aggregating and instanced references are resolved
 * by numeric id through the binder. Unlike the 3D instance mapper, no transform is read.
 */
namespace GalriVo.RW.Catia3dXml.ItemMappers
{
    using System;
    using System.IO.Compression;
    
    using GalriVo.RW.Catia3dXml.v42;

    public abstract class InstanceRepBaseMapper<TItem, TEntityIsAggregatedBy, TEntityIsInstanceOf> : Catia3dXmlItemFromMapper<TItem, InstanceRepType> where TItem : class, new() where TEntityIsAggregatedBy : class where TEntityIsInstanceOf : class
    {
        protected abstract void SetName(TItem inItem, string inName);
        protected abstract void SetIsAggregatedBy(TItem inItem, TEntityIsAggregatedBy inIsAggregatedBy);
        protected abstract void SetIsInstanceOf(TItem inItem, TEntityIsInstanceOf inIsInstanceOf);

        public override string GetSyntax()
        {
            return "InstanceRepType";
        }

        protected override void ReadFrom(ZipArchive inArchive, Catia3dXmlFile inFile, ICatia3dXmlBinder inBinder, InstanceRepType inItemFrom, TItem inItem, bool inOnlySyntaxData)
        {
            // Running the base read first means the name and links below are applied on top of
            // whatever it sets.
            base.ReadFrom(inArchive, inFile, inBinder, inItemFrom, inItem, inOnlySyntaxData);

            this.SetName(inItem, inItemFrom.name);

            var lIsAggregatedBy = inItemFrom.IsAggregatedBy;
            // The attribute is a space-separated list of unsigned ids. Unparsable tokens are
            // skipped, and a null or empty value adds no binding.
            if (!string.IsNullOrEmpty(lIsAggregatedBy))
            {
                lIsAggregatedBy = lIsAggregatedBy.Trim();
                var lStrArray = lIsAggregatedBy.Split(' ');
                foreach (var lStr in lStrArray)
                {
                    uint lIntValue;
                    if (uint.TryParse(lStr, out lIntValue))
                    {
                        // The setter runs only when the binder calls back. An entity of another
                        // type arrives as null through the "as" cast. With several ids, each
                        // callback overwrites the same link.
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
                        inBinder.BindItem(lIntValue, (b, e) => this.SetIsInstanceOf(inItem, e as TEntityIsInstanceOf));
                    }
                }
            }
        }
    }
}
