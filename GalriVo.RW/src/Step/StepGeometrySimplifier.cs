/*
 * Exposes StepFileReaderOptions through IGeometrySimplifier, reading the options object on every
 * property access. With null options the flags are false and the tolerances come from the shared
 * Base constants, matching a default-constructed StepFileReaderOptions.
 */
using GalriVo.RW.Express;
namespace GalriVo.RW.Step
{
    public sealed class StepGeometrySimplifier : IGeometrySimplifier
    {
        /// <summary>
        /// Holds a reference, so later changes to this options object show up in the next property
        /// read.
        /// </summary>
        private readonly StepFileReaderOptions options;

        public StepGeometrySimplifier(StepFileReaderOptions inOptions)
        {
            options = inOptions;
        }

        public bool ShapesAsSurfaces
        {
            get { return options == null ? false : options.ShapesAsSurfaces; }
        }

        public bool SimplifyCurves
        {
            get { return options == null ? false : options.SimplifyCurves; }
        }

        public bool SimplifySurfaces
        {
            get { return options == null ? false : options.SimplifySurfaces; }
        }

        public double LinearTolerance
        {
            get { return options == null ? GalriVo.Base.Maths.Tolerances.Length : options.LinearTolerance; }
        }

        public double AngularTolerance
        {
            get { return options == null ? GalriVo.Base.Maths.Tolerances.AngleRadian : options.AngularTolerance; }
        }
    }
}
