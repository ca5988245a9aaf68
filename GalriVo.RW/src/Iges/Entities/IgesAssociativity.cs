using GalriVo.Base.RW.Serializers;

namespace GalriVo.RW.Iges.Entities
{
    /// <summary>
    /// Abstract class used to store an <see cref="IObject"/> associativity.
    /// </summary>
    internal abstract class IgesAssociativity : IgesEntity
    {
        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>The type of the entity.</value>
        public override IgesEntityType EntityType
        {
            // Every associativity subclass reports AssociativityInstance, whatever its specific
            // form.
            get
            {
                return IgesEntityType.AssociativityInstance;
            }
        }
    }
}
