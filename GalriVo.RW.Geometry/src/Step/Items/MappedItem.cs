/*
 * Holds a STEP mapped item as two references, the representation map and the mapping target, and
 * registers it with the serialization framework through a fixed type identifier and factory
 * delegates. Clone and Copy both go through the copy constructor, which gives the new item the
 * same map and target values as the source, and Copy does not use its copying infos.
 */
using System;
using GalriVo.Base;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Items
{
    public class MappedItem : Referenceable
    {
        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier, so every MappedItem reports the same
        /// type identity.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("857C440C-F658-4D59-A24B-9D78A0AF6989");

        public RepresentationMap<Referenceable, Representation> RepresentationMap { get; set; }

        public Referenceable MappingTarget { get; set; }

        public MappedItem()
        {
            RepresentationMap = null;
            MappingTarget     = null;
        }
        public MappedItem(MappedItem inMappedItem)
        {
            RepresentationMap = inMappedItem.RepresentationMap;
            MappingTarget     = inMappedItem.MappingTarget;
        }
        public override object Clone()
            => new MappedItem(this);
        public override object Copy(CopyingInfos inInfos)
            => new MappedItem(this);

        public override Guid GetTypeIdentifier()
            => TypeIdentifier;
        /// <summary>
        /// The parameterless factory builds an item whose map and target are both null until they
        /// are assigned.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
            => () => new MappedItem();
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
            => (IReader reader) => null;
        public override Type[] GetKnownTypes()
            => new Type[1] { typeof(MappedItem) };
    }
}
