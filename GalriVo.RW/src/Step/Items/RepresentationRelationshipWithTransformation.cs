/*
 * Relationship that carries its own transformation operator. Both overrides return that operator,
 * and the typed getter gives null when the operator is not a T1.
 */
namespace GalriVo.RW.Step.Items
{
    public class RepresentationRelationshipWithTransformation<TRepresentation, TTransformation> : RepresentationRelationship<TRepresentation>
        where TRepresentation : class
        where TTransformation : class
    {
        public TTransformation TransformationOperator { get; set; }
        public override T1? GetTransformation<T1>() where T1 : class
        {
            return TransformationOperator as T1;
        }
        public override object GetTransformationObject()
        {
            return TransformationOperator;
        }
    }
}
