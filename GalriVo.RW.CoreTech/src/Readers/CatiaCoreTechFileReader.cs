/*
 * Claims the extensions in its table at priority 1 and adds a header check. The check refuses
 * files whose emitter starts with "CATIA V5R" but gives a release outside 10 to 35.
 */
using GalriVo.Base.RW;
using GalriVo.Base.Types;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using System;

namespace GalriVo.RW.CoreTech.Readers
{
  public sealed class CatiaCoreTechFileReader : CoreTechFileReader
  {
    private static readonly FileExt[] Extensions = [
      new(".model", FileExtType.FileRead, "Catia V4 file"),
      new(".div", FileExtType.FileRead, "Catia V4 file"),
      new(".exp", FileExtType.FileRead, "Catia V4 file"),
      new(".session", FileExtType.FileRead, "Catia V4 file"),
      new(".catpart", FileExtType.FileRead, "Catia V5 part file"),
      new(".catproduct", FileExtType.FileRead, "Catia V5 assembly file"),
      new(".catdrawing", FileExtType.FileRead, "Catia V5 drawing file"),
      new(".cgr", FileExtType.FileRead, "Catia V5 file"),
      ];

    public override FileExt[] FileExtensions => Extensions;

    public override int Priority => 1;

    public override string ToString() => "Fichier Catia (CoreTechnologie)";

    public override string SoftwareFeature => "ReadFilesCatia";

    /// <summary>
    /// Reads the header without cancellation or progress, and a null header refuses the file
    /// outright. If the "Emettor" property is missing, or does not start with "CATIA V5R" by
    /// ordinal comparison, the file is accepted, so .model or .cgr files from other emitters pass.
    /// </summary>
    public override CanReadFileResult CanReadFile(IFileReaderFactory inFactory, string inFile, CanReadFileContext inContext)
    {
      var aHeader = TryReadFileHeader(inFactory, inFile, System.Threading.CancellationToken.None, null);
      if (aHeader == null)
      {
        return CanReadFileResult.CanNotRead;
      }
      if (aHeader.TryGetByIdentifier<StringFileHeaderProperty>("Emettor", out var aProperty))
      {
        var aV = aProperty.Value.Trim();
        if (aV.StartsWith("CATIA V5R", StringComparison.Ordinal))
        {
          var aYV = 0;
          // The two characters right after the prefix are taken as the release. "CATIA V5R21SP3"
          // gives 21 and passes. "CATIA V5R8" is too short to read two characters, and "CATIA
          // V5R36" parses to 36, above the bound. Both are refused, with the trimmed emitter text
          // in the message.
          if (aV.Length < "CATIA V5R".Length + 2 || !int.TryParse(aV.Substring("CATIA V5R".Length, 2), out aYV))
          {
            return new CanReadFileResult(false, string.Format(Properties.Resources.CatiaCoreTechFileReader_CanNotReadFile_F1, aProperty.Value.Trim()));
          }
          if (aYV < 10 || aYV > 35)
          {
            return new CanReadFileResult(false, string.Format(Properties.Resources.CatiaCoreTechFileReader_CanNotReadFile_F1, aProperty.Value.Trim()));
          }
        }
      }
      return CanReadFileResult.CanRead;
    }
  }
}
