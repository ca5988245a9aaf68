/*
 * Maps the design context record, which shares its fields and layout with the product definition
 * context and differs only in the syntax name it answers to. Reading and writing come from
 * ProductDefinitionContextBaseMapper, while this base supplies the DESIGN_CONTEXT name.
 * DesignContextMapper fills in plain accessors that copy the name, frame of reference and
 * life-cycle stage to and from a DesignContext.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DesignContextBaseMapper<TItem, TApplicationContext>
        : ProductDefinitionContextBaseMapper<TItem, TApplicationContext>
        where TItem : class, new()
        where TApplicationContext : class
    {
        private static readonly string[] syntaxes = { "DESIGN_CONTEXT" };

        /// <summary>
        /// Returns the same static array instance on every call.
        /// </summary>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Every item written gets this one name, whatever the item holds.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }

    internal class DesignContextMapper
        : DesignContextBaseMapper<DesignContext, ApplicationContext>
    {
        protected override void SetName(DesignContext inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetFrameOfReference(DesignContext inItem, ApplicationContext inFrameOfReference)
        {
            inItem.FrameOfReference = inFrameOfReference;
        }

        protected override void SetLifeCycleStage(DesignContext inItem, string inLifeCycleStage)
        {
            inItem.LifeCycleStage = inLifeCycleStage;
        }

        protected override string GetName(DesignContext inItem)
        {
            return inItem.Name;
        }

        protected override ApplicationContext GetFrameOfReference(DesignContext inItem)
        {
            return inItem.FrameOfReference;
        }

        protected override string GetLifeCycleStage(DesignContext inItem)
        {
            return inItem.LifeCycleStage;
        }
    }
}
