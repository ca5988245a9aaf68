/*
 * Limits the kit to .par, .asm and .psm files at priority 1. The .asm extension is shared with the
 * Creo and Solidworks readers, and nothing here reads the header to tell which format a file
 * really is.
 */
using GalriVo.Core.Types;

namespace GalriVo.RW.CoreTech.Readers
{
  public sealed class SolidEdgeCoreTechFileReader : CoreTechFileReader
  {
    private static readonly FileExt[] Extensions = [
      new(".par", FileExtType.FileRead, "Solid Edge file"),
      new(".asm", FileExtType.FileRead, "Solid Edge file"),
      new(".psm", FileExtType.FileRead, "Solid Edge file"),
      ];

    public override FileExt[] FileExtensions => Extensions;

    public override int Priority => 1;

    public override string ToString() => "Fichier Solid Edge (CoreTechnologie)";

    public override string SoftwareFeature => "ReadFilesSolidEdge";
  }
}
