using GalriVo.Core.Helpers;

namespace GalriVo.Core.UI
{
    /// <summary>
    /// Helper, registered in the application context, that shows the progress of long work.
    /// </summary>
    public interface IProgressHelper : IProgressDisplayer, IHelper
    {
    }
}
