/*
 * Describes a catch-all reader for the kit. Its table holds every extension of the narrower
 * readers in this namespace plus others such as .sat, .jt, .vda and .x_t that none of them lists.
 * It supplies only the table, the label and the feature key. It does not override CanReadFile, so
 * the emitter version checks in CatiaCoreTechFileReader and SolidworksCoreTechFileReader do not
 * apply to files taken through it.
 */
using GalriVo.Core.Types;

namespace GalriVo.RW.CoreTech.Readers
{
  public sealed class AllCoreTechFileReader : CoreTechFileReader
  {
    /// <summary>
    /// Entries are grouped by source format, so one extension can appear several times with
    /// different descriptions: .prt three times, .asm three times and .asc twice. A lookup keyed by
    /// extension alone would meet these repeats.
    /// </summary>
    private static readonly FileExt[] Extensions = [
      new(".ct", FileExtType.FileRead, "Core Technologies file"),
      new(".ctp", FileExtType.FileRead, "Core Technologies file"),
      new(".cta", FileExtType.FileRead, "Core Technologies file"),
      new(".sat", FileExtType.FileRead, "ACIS file"),
      new(".sab", FileExtType.FileRead, "ACIS file"),
      new(".pd", FileExtType.FileRead, "CADDS file"),
      new(".ps", FileExtType.FileRead, "CADDS file"),
      new(".model", FileExtType.FileRead, "Catia V4 file"),
      new(".div", FileExtType.FileRead, "Catia V4 file"),
      new(".exp", FileExtType.FileRead, "Catia V4 file"),
      new(".session", FileExtType.FileRead, "Catia V4 file"),
      new(".catpart", FileExtType.FileRead, "Catia V5 part file"),
      new(".catproduct", FileExtType.FileRead, "Catia V5 assembly file"),
      new(".catdrawing", FileExtType.FileRead, "Catia V5 drawing file"),
      new(".cgr", FileExtType.FileRead, "Catia V5 file"),
      new(".prt", FileExtType.FileRead, "Creo file"),
      new(".xpr", FileExtType.FileRead, "Creo file"),
      new(".asm", FileExtType.FileRead, "Creo file"),
      new(".xas", FileExtType.FileRead, "Creo file"),
      new(".neu", FileExtType.FileRead, "Creo file"),
      new(".edx", FileExtType.FileRead, "Euklid file"),
      new(".gltf", FileExtType.FileRead, "GLTF file"),
      new(".glb", FileExtType.FileRead, "GLB file"),
      new(".arc", FileExtType.FileRead, "I-DEAS file"),
      new(".unv", FileExtType.FileRead, "I-DEAS file"),
      new(".asc", FileExtType.FileRead, "I-DEAS file"),
      new(".ipt", FileExtType.FileRead, "Autodesk Inventor file"),
      new(".iam", FileExtType.FileRead, "Autodesk Inventor file"),
      new(".ifc", FileExtType.FileRead, "IFC file"),
      new(".jt", FileExtType.FileRead, "JT file"),
      new(".asc", FileExtType.FileRead, "MEDUSA 3D file"),
      new(".nas", FileExtType.FileRead, "NASTRAN file"),
      new(".prt", FileExtType.FileRead, "NX file"),
      new(".rf", FileExtType.FileRead, "ROBCAD file"),
      new(".par", FileExtType.FileRead, "Solid Edge file"),
      new(".asm", FileExtType.FileRead, "Solid Edge file"),
      new(".psm", FileExtType.FileRead, "Solid Edge file"),
      new(".sldprt", FileExtType.FileRead, "Solidworks part file"),
      new(".sldasm", FileExtType.FileRead, "Solidworks assembly file"),
      new(".prt", FileExtType.FileRead, "Solidworks part file"),
      new(".asm", FileExtType.FileRead, "Solidworks assembly file"),
      new(".slddrw", FileExtType.FileRead, "Solidworks drawing file"),
      new(".stp", FileExtType.FileRead, "STEP file"),
      new(".step", FileExtType.FileRead, "STEP file"),
      new(".stpx", FileExtType.FileRead, "STEP file"),
      new(".stpz", FileExtType.FileRead, "STEP file"),
      new(".stepxz", FileExtType.FileRead, "STEP file"),
      new(".vda", FileExtType.FileRead, "VDA file"),
      new(".wrl", FileExtType.FileRead, "VRML file"),
      new(".x_t", FileExtType.FileRead, "XT file"),
      new(".xmt_txt", FileExtType.FileRead, "XT file"),
      new(".x_b", FileExtType.FileRead, "XT file"),
      ];

    /// <summary>
    /// Returns the shared static array itself rather than a copy, so writing into it changes the
    /// table for every instance.
    /// </summary>
    public override FileExt[] FileExtensions => Extensions;

    /// <summary>
    /// French display label for the catch-all entry. The narrower readers each return 1 for
    /// Priority, but this class leaves Priority at its base-class value.
    /// </summary>
    public override string ToString() => "Tous les fichiers (CoreTechnologie)";

    /// <summary>
    /// Names the feature this reader is tied to. The IFC and STEP readers use "System" here instead
    /// of a per-format key.
    /// </summary>
    public override string SoftwareFeature => "ReadFilesAll";
  }
}
