/*
 * Claims its extensions at priority 1, including the shared .prt and .asm. It refuses files whose
 * header emitter starts with "Solidworks " but gives a year outside 1999 to 2025.
 */
using GalriVo.Base.RW;
using GalriVo.Base.Types;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using System;

namespace GalriVo.RW.CoreTech.Readers
{
  public sealed class SolidworksCoreTechFileReader : CoreTechFileReader
  {
    private static readonly FileExt[] Extensions = [
      new(".sldprt", FileExtType.FileRead, "Solidworks part file"),
      new(".sldasm", FileExtType.FileRead, "Solidworks assembly file"),
      new(".prt", FileExtType.FileRead, "Solidworks part file"),
      new(".asm", FileExtType.FileRead, "Solidworks assembly file"),
      new(".slddrw", FileExtType.FileRead, "Solidworks drawing file"),
      ];

    public override FileExt[] FileExtensions => Extensions;

    public override int Priority => 1;

    public override string ToString() => "Fichier SolidWorks (CoreTechnologie)";

    public override string SoftwareFeature => "ReadFilesSolidworks";

    /// <summary>
    /// A null header refuses the file. If the "Emettor" property is absent, or does not start with
    /// "Solidworks " (space included, compared ordinally so case matters), the file is accepted,
    /// which lets .prt and .asm files from other emitters through.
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
        if (aV.StartsWith("Solidworks ", StringComparison.Ordinal))
        {
          var aYV = 0;
          // The four characters after the prefix must parse as a year. "Solidworks 2021 SP3"
          // yields 2021 and passes. "Solidworks 98" is 13 characters, under the 15 needed, and
          // "Solidworks 2026" is above 2025; both are refused with the trimmed emitter in the
          // message.
          if (aV.Length < "Solidworks ".Length + 4 || !int.TryParse(aV.Substring("Solidworks ".Length, 4), out aYV))
          {
            return new CanReadFileResult(false, string.Format(Properties.Resources.SolidworksCoreTechFileReader_CanNotReadFile_F1, aProperty.Value.Trim()));
          }
          if (aYV < 1999 || aYV > 2025)
          {
            return new CanReadFileResult(false, string.Format(Properties.Resources.SolidworksCoreTechFileReader_CanNotReadFile_F1, aProperty.Value.Trim()));
          }
        }
      }
      return CanReadFileResult.CanRead;
    }
  }
}
