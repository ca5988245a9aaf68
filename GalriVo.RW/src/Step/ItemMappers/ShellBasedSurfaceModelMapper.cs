/*
 * Fixes the shell type of surface models to ClosedShell.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class ShellBasedSurfaceModelMapper : ShellBasedSurfaceModelMapper<ClosedShell>
    { }
}
