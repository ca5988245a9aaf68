/*
 * Declares the linear and angular tolerances, as doubles, used for visualization.
 */
namespace GalriVo.Base.Types
{
	public interface ITolerancesProvider
	{
		double VisualizationLinearTolerance { get; }
		double VisualizationAngularTolerance { get; }
	}
}
