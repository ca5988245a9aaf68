/*
 * Maps the mechanical context record, which reuses the product context layout under the
 * MECHANICAL_CONTEXT name. ProductContextBaseMapper does the reading and writing.
 * MechanicalContextMapper supplies accessors that copy the name, frame of reference and discipline
 * type to and from a MechanicalContext.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class MechanicalContextBaseMapper<TItem, TApplicationContext>
        : ProductContextBaseMapper<TItem, TApplicationContext>
        where TItem : class, new()
        where TApplicationContext : class
    {
        /// <summary>
        /// GetSyntaxes and GetSyntax both answer from this one-entry array, so the record is
        /// matched and written under a single name.
        /// </summary>
        private static readonly string[] syntaxes = { "MECHANICAL_CONTEXT" };

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }

    internal class MechanicalContextMapper
        : MechanicalContextBaseMapper<MechanicalContext, ApplicationContext>
    {
        protected override void SetName(MechanicalContext inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetFrameOfReference(MechanicalContext inItem, ApplicationContext inFrameOfReference)
        {
            inItem.FrameOfReference = inFrameOfReference;
        }

        /// <summary>
        /// The discipline type is kept as a plain string, set and returned unchanged.
        /// </summary>
        protected override void SetDisciplineType(MechanicalContext inItem, string inDisciplineType)
        {
            inItem.DisciplineType = inDisciplineType;
        }

        protected override string GetName(MechanicalContext inItem)
        {
            return inItem.Name;
        }

        protected override ApplicationContext GetFrameOfReference(MechanicalContext inItem)
        {
            return inItem.FrameOfReference;
        }

        protected override string GetDisciplineType(MechanicalContext inItem)
        {
            return inItem.DisciplineType;
        }
    }
}
