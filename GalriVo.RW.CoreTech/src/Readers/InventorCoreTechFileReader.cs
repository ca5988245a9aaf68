/*
 * Limits the kit to .ipt and .iam files at priority 1 under the "ReadFilesInventor" feature key.
 * It keeps the inherited CanReadFile, so no emitter version check applies.
 */
using GalriVo.Core.Types;

namespace GalriVo.RW.CoreTech.Readers
{
  public sealed class InventorCoreTechFileReader : CoreTechFileReader
  {
    private static readonly FileExt[] Extensions = [
      new(".ipt", FileExtType.FileRead, "Autodesk Inventor file"),
      new(".iam", FileExtType.FileRead, "Autodesk Inventor file"),
      ];

    public override FileExt[] FileExtensions => Extensions;

    public override int Priority => 1;

    public override string ToString() => "Fichier Inventor (CoreTechnologie)";

    public override string SoftwareFeature => "ReadFilesInventor";
  }
}
