/*
 * Joins two representations, readable as objects through Rep1 and Rep2 or typed through generic
 * getters limited to reference types. Relationship1 and Relationship2 let relationships nest. The
 * transformation is reached through HaveTransformation, a TryGetTransformation out pattern, a
 * typed getter or GetTransformationObject.
 */
namespace GalriVo.RW.Step.Items
{
    public interface IRepresentationRelationship
    {
        string Name { get; set; }
        string Description { get; set; }
        object Rep1 { get; }
        object Rep2 { get; }
        IRepresentationRelationship Relationship1 { get; set; }
        IRepresentationRelationship Relationship2 { get; set; }
        TRep GetRep1<TRep>() where TRep : class;
        TRep GetRep2<TRep>() where TRep : class;
        bool HaveTransformation();
        bool TryGetTransformation<TTransfo>(out TTransfo outTransformation) where TTransfo : class;
        TTransformation GetTransformation<TTransformation>() where TTransformation : class;
        object GetTransformationObject();
        TRepresentationRelationship GetRepresentationRelationship<TRepresentationRelationship>()
            where TRepresentationRelationship : class, IRepresentationRelationship;
    }
}
