/*
 * Wraps a geometry representation, Rep, for STEP reading. Each setter writes straight into Rep
 * through its raw setters, and once the file is read Rep itself is added to the file's items.
 * Subclasses override these virtual hooks to track items as they arrive.
 */
using System.Collections.Generic;
using GalriVo.Base.Editables;
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Assemblies;

namespace GalriVo.RW.Geometry.Step.Items
{
    public class Representation : GalriVo.RW.Step.Items.Representation<Referenceable, RepresentationContext, GalriVo.Geometry.Representations.Representation>, InvisibleItem
    {
        public virtual void SetName(string inName)
            => Rep.SetUserNameRaw(inName);
        public virtual void SetItems(List<IRepresentationItem> inItems)
            => Rep.SetItemsRaw(inItems);
        public virtual void SetItem(int inIndix, IRepresentationItem inItem)
            => Rep.SetItemRaw(inIndix, inItem);

        /// <summary>
        /// This is what makes the built representation appear among the file's items after reading.
        /// </summary>
        public virtual void AfterReadingFile(ExpressFile inFile, IBinder inBinder)
            => inFile.Items.Add(Rep);
    }
}
