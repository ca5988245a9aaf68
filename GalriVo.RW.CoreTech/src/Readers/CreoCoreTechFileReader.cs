/*
 * Limits the kit to the five extensions in its table at priority 1. The .prt and .asm extensions
 * are also claimed by SolidworksCoreTechFileReader, and .asm also by SolidEdgeCoreTechFileReader,
 * and no header check here tells such files apart.
 */
using GalriVo.Core.Types;

namespace GalriVo.RW.CoreTech.Readers
{
  public sealed class CreoCoreTechFileReader : CoreTechFileReader
  {
    private static readonly FileExt[] Extensions = [
      new(".prt", FileExtType.FileRead, "Creo file"),
      new(".xpr", FileExtType.FileRead, "Creo file"),
      new(".asm", FileExtType.FileRead, "Creo file"),
      new(".xas", FileExtType.FileRead, "Creo file"),
      new(".neu", FileExtType.FileRead, "Creo file"),
      ];

    public override FileExt[] FileExtensions => Extensions;

    public override int Priority => 1;

    public override string ToString() => "Fichier Creo (CoreTechnologie)";

    public override string SoftwareFeature => "ReadFilesCreo";
  }
}
