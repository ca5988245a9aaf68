/*
 * Provides the transformation relationship mapper at three levels of type choice. The two-argument
 * generic maps RepresentationRelationshipWithTransformation items and names
 * RepresentationRelationship of the same representation as their main item. The one-argument class
 * sets the transformation to Transformation, and the internal class also sets the representation
 * to Representation of RepresentationItem in RepresentationContext.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  internal class RepresentationRelationshipWithTransformationMapper : RepresentationRelationshipWithTransformationMapper<Representation<RepresentationItem, RepresentationContext>, Transformation>
  {
  }
  
  public class RepresentationRelationshipWithTransformationMapper<TRepresentationItem> : RepresentationRelationshipWithTransformationMapper<Representation<TRepresentationItem, RepresentationContext>, Transformation>
  where TRepresentationItem : class
  {
  }

  public class RepresentationRelationshipWithTransformationMapper<TRepresentation, TTransformation> : RepresentationRelationshipWithTransformationBaseMapper<RepresentationRelationshipWithTransformation<TRepresentation, TTransformation>, RepresentationRelationship<TRepresentation>, TRepresentation, TTransformation>
  where TRepresentation : class
  where TTransformation : class
  {
    /// <summary>
    /// A plain property write; the base mapper's binder callback has already cast the value to
    /// TTransformation.
    /// </summary>
    protected override void SetTransformationOperator(RepresentationRelationshipWithTransformation<TRepresentation, TTransformation> inItem, TTransformation inTransformationOperator)
    {
      inItem.TransformationOperator = inTransformationOperator;
    }

    protected override TTransformation GetTransformationOperator(RepresentationRelationshipWithTransformation<TRepresentation, TTransformation> inItem)
    {
      return inItem.TransformationOperator;
    }
  }
}
