/*
 * Limits the kit to .ifc files at priority 1, without a header check of its own. Its feature key
 * is "System", as in StepCoreTechFileReader, rather than a per-format name.
 */
using GalriVo.Core.RW;
using GalriVo.Core.Types;

namespace GalriVo.RW.CoreTech.Readers
{
  public sealed class IfcCoreTechFileReader : CoreTechFileReader
  {
    private static readonly FileExt[] Extensions = [
      new(".ifc", FileExtType.FileRead, "IFC file"),
      ];

    public override FileExt[] FileExtensions => Extensions;

    public override int Priority => 1;
    public override string ToString() => "Fichier IFC (CoreTechnologie)";

    public override string SoftwareFeature => "System";
  }
}
