/*
 * A transformation given by two representation items of any reference type. Name and Description
 * start as empty strings, so they are not null unless set so; TransformItem1 and TransformItem2
 * start null.
 */
namespace GalriVo.RW.Step.Items
{
    public class ItemDefinedTransformation<TRepresentationItem> : Transformation
        where TRepresentationItem : class
    {
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public TRepresentationItem TransformItem1 { get; set; }
        public TRepresentationItem TransformItem2 { get; set; }

        /// <summary>
        /// Always returns Frame.OXYZ and never reads TransformItem1 or TransformItem2.
        /// </summary>
        public GalriVo.Base.Geometry.Frame GetTransformFrame() {
            return GalriVo.Base.Geometry.Frame.OXYZ;
        }
    }
}
