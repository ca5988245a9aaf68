using GalriVo.Geometry.Algos.TriangleNet.Meshing;

namespace GalriVo.Geometry.Algos.TriangleNet.Smoothing {
    /// <summary>
    /// Interface for smoothing algorithms.
    /// </summary>
    internal interface ISmoother {
        /// <summary>
        /// Apply smoothing to the given mesh.
        /// </summary>
        /// <param name="mesh">Triangle mesh.</param>
        void Smooth(IMesh mesh);

        /// <summary>
        /// Apply smoothing to the given mesh.
        /// </summary>
        /// <param name="mesh">Triangle mesh.</param>
        /// <param name="limit">Iteration limit.</param>
        void Smooth(IMesh mesh, int limit);
    }
}
