namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// описывает отношения между двумя формами представления.
    /// </summary>
    public class ShapeRepresentationRelationship<TRepresentation>
        : RepresentationRelationship<TRepresentation>
        where TRepresentation : class
    {
    }
}
