/*
 * Turns a deserialized Model_3dxml document into TItem. It copies the header title and gathers
 * visibility and selectability attributes from the default view. It then maps each product
 * structure entity through the mapper registered for its type name. Each mapped entity gets its
 * attributes, is registered with the binder under its id, is added to the file's solids, and is
 * passed to AddRoot when it is the declared root. Progress is reported in whole percents over the
 * entity count.
 */
namespace GalriVo.RW.Catia3dXml.ItemMappers
{
    using System;
    using System.Collections.Generic;
    using System.IO.Compression;
    using GalriVo.Core.Types;
    using GalriVo.RW.Catia3dXml.v42;

    public abstract class Model_3dxmlBaseMapper<TItem, TEntity> : Catia3dXmlItemFromMapper<TItem, Model_3dxml>
        where TItem : class, new()
        where TEntity : class
    {
        protected abstract void SetTitle(TItem inItem, string inTitle);
        protected abstract void AddRoot(TItem inItem, TEntity inEntity);
        
        public override string GetSyntax()
        {
            return "Model_3dxml";
        }

        protected override void ReadFrom(ZipArchive inArchive, Catia3dXmlFile inFile, ICatia3dXmlBinder inBinder, Model_3dxml inItemFrom, TItem inItem, bool inOnlySyntaxData)
        {
            base.ReadFrom(inArchive, inFile, inBinder, inItemFrom, inItem, inOnlySyntaxData);

            // header
            SetTitle(inItem, inItemFrom.Header.Title);

            // Items per percent. For example, 250 items give 2.5, so index 2 computes 3 / 2.5 and
            // reports 1 percent; 4 items give 0.04, which reports 25, 50, 75 and 100.
            double onePerCent = inItemFrom.ProductStructure.Items.Length / 100.0;
            int oldPercent = 0;
            IProgress<ProgressValue> progress = inBinder.Progress;

            // Keyed by the last id of each occurrence path; when several paths end in the same id,
            // the first entry is kept and later ones are ignored.
            Dictionary<uint, GeneralAttributesType> generalAttributes = new Dictionary<uint, GeneralAttributesType>();
            if (inItemFrom.DefaultView != null)
            {
                if (inItemFrom.DefaultView.DefaultViewProperty != null)
                {
                    for (int i = 0; i < inItemFrom.DefaultView.DefaultViewProperty.Length; i++)
                    {
                        DefaultViewPropertyType item = inItemFrom.DefaultView.DefaultViewProperty[i];
                        if (item?.GraphicProperties != null)
                        {
                            InstancesPathType path = item.OccurenceId;
                            if (path != null)
                            {
                                GeneralAttributesType generalAttribute = item.GraphicProperties.GeneralAttributes;
                                if (generalAttribute != null && path.TryGetLastId(out uint lastId) == true && generalAttributes.ContainsKey(lastId) == false)
                                {
                                    generalAttributes.Add(lastId, item.GraphicProperties.GeneralAttributes);
                                }
                            }
                        }
                    }
                }
            }

            // structure
            for (int i = 0; i < inItemFrom.ProductStructure.Items.Length; i++)
            {
                if (progress != null)
                {
                    // Only increases are reported, so each percent value is sent at most once even
                    // when many items share it.
                    int newPercent = (int)((i + 1) / onePerCent);
                    if (newPercent > oldPercent)
                    {
                        oldPercent = newPercent;
                        progress.Report(new ProgressValue(newPercent));
                    }
                }

                EntityType itemFrom = inItemFrom.ProductStructure.Items[i];
                if (itemFrom == null)
                    continue;
                
                // The entity's runtime class name serves as the syntax, so a mapper is found only
                // when its GetSyntax returns exactly that name, as Reference3DBaseMapper does with
                // Reference3DType.
                string syntax = itemFrom.GetType().Name;
                ICatia3dXmlItemMapper mapper = Catia3dXmlItemMapperStore.Current.GetItemMapperFromSyntax(inBinder.Version, syntax);
                if (mapper == null)
                    continue;
                
                object item = mapper.InstanciateAndReadItemFrom(inArchive, inFile, inBinder, itemFrom);
                if (item == null)
                    continue;

                // Attributes are applied before the item is registered with the binder or added to
                // the solids.
                if (generalAttributes.TryGetValue(itemFrom.id, out GeneralAttributesType generalAttribute) == true)
                {
                    mapper.SetGeneralAttributes(item, inBinder, inFile, generalAttribute.visible, generalAttribute.selectable);
                }

                inBinder.AddItem(itemFrom.id, item);
                inFile.Solids.Add(item);

                // Any entity above the root element is not intended to be visualized in the viewing application
                if (inItemFrom.ProductStructure.rootSpecified == true && inItemFrom.ProductStructure.root == itemFrom.id)
                {
                    // The as cast yields null when the mapped item is not a TEntity, and that null
                    // is what AddRoot receives.
                    AddRoot(inItem, item as TEntity);
                }
            }
        }
    }
}
