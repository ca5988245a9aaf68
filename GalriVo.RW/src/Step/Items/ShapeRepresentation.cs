/*
 * Shape representations add no state to Representation, only the ShapeModel and DateAndTimeItem
 * roles. As with Representation, the two-parameter form fixes the base to
 * RepresentationBase<TRepresentationItem>. The three-parameter form accepts any base type that has
 * a parameterless constructor.
 */
namespace GalriVo.RW.Step.Items
{
    /// <summary>
	/// Class representing a STEP entity of the type SHAPE_REPRESENTATION.
	/// </summary>
	public class ShapeRepresentation<TRepresentationItem, TRepresentationContext>
        : ShapeRepresentation<TRepresentationItem, TRepresentationContext, RepresentationBase<TRepresentationItem>>
            where TRepresentationItem : class
            where TRepresentationContext : class
    {

    }

    public class ShapeRepresentation<TRepresentationItem, TRepresentationContext, TRepresentationBase>
        : Representation<TRepresentationItem, TRepresentationContext, TRepresentationBase>, ShapeModel, DateAndTimeItem
        where TRepresentationItem : class
        where TRepresentationContext : class
        where TRepresentationBase : class, new()
    {

    }
}
