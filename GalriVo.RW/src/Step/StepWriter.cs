/*
 * Writes a StepFile, passing the file and the inline-references flag straight to ExpressWriter.
 */
using GalriVo.RW.Express;
namespace GalriVo.RW.Step
{
    internal class StepWriter : ExpressWriter<StepFile>
    {
        public StepWriter(StepFile inStepFile, bool inInlineReferences)
            : base(inStepFile, inInlineReferences)
        { }
    }
}
