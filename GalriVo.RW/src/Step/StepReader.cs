/*
 * STEP reader on ExpressReader that applies optional StepFileReaderOptions: CreateFile copies the
 * coordinate system settings onto each new file, and geometry simplification goes through a
 * StepGeometrySimplifier. The default and parallel constructors leave options null, so the base
 * file values and the simplifier's fallbacks apply.
 */
using GalriVo.RW.Express;
namespace GalriVo.RW.Step
{
    internal class StepReader : ExpressReader<StepFile>
    {
        private readonly StepFileReaderOptions options;

        protected override StepFile CreateFile()
        {
            StepFile res = base.CreateFile();
            if (options != null)
            {
                res.CoordinateSystemUpVector = options.CoordinateSystemUpVector;
                res.CoordinateSystemFrontVector = options.CoordinateSystemFrontVector;
                res.CoordinateSystemType = options.CoordinateSystemType;
            }

            return res;
        }

        protected override IGeometrySimplifier GetGeometrySimplifier()
        {
            return new StepGeometrySimplifier(options);
        }

        public StepReader()
        {
            options = null;
        }

        public StepReader(StepFileReaderOptions inOptions)
        {
            options = inOptions;
        }

        /// <summary>
        /// Parallel processing and options cannot be set together through these constructors.
        /// </summary>
        public StepReader(bool inParallelProcessing) : base(inParallelProcessing)
        {
            options = null;
        }
    }
}
