using System.Collections.Generic;
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Группирует shells в совокупность.
    /// </summary>
    /// <typeparam name="TShell"></typeparam>
    public class ShellBasedSurfaceModel<TShell> : GeometricRepresentationItem where TShell : class
    {
        /// <summary>
        /// Stays null until assigned; callers must check before enumerating.
        /// </summary>
        public List<TShell> SbsmBoundary { get; set; } = null;
    }
}
