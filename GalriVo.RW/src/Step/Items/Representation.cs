/*
 * Representation entities pair a representation base object with a context of items. The
 * two-parameter form fixes the base to RepresentationBase<TRepresentationItem>. The
 * three-parameter form lets the caller choose the base type.
 */
namespace GalriVo.RW.Step.Items
{
    /// <summary>
	/// Wrapper-class for items of the type REPRESENTATION in the express schema.
	/// </summary>
    public class Representation<TRepresentationItem, TRepresentationContext> : Representation<TRepresentationItem, TRepresentationContext, RepresentationBase<TRepresentationItem>>
            where TRepresentationItem : class
            where TRepresentationContext : class
    {
    }
    public class Representation<TRepresentationItem, TRepresentationContext, TRepresentationBase> : DescriptionAttributeSelect, IdAttributeSelect, InvisibleItem
        where TRepresentationItem : class
        where TRepresentationContext : class
        where TRepresentationBase : class, new()
    {
        public TRepresentationBase Rep { get; set; }

        public TRepresentationContext ContextOfItems { get; set; }

        public Representation()
        {
            // Rep starts as a fresh instance, which the new() constraint on TRepresentationBase
            // allows; the context stays null until it is assigned.
            Rep = new TRepresentationBase();
            ContextOfItems = null;
        }
    }
}
