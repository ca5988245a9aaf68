/*
 * Replaces the base header reading for STEP extensions with StepFile.LoadHeader, configured by the
 * StepFileReaderOptions held in the application's options manager. Both overloads end in
 * LoadHeader. The path overload checks that the file exists, then opens its own stream and
 * disposes it once the header is parsed.
 */
using GalriVo.Base.Context;
using GalriVo.Base.RW;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using GalriVo.RW.Step;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.RW.CoreTech.Readers
{
  public sealed class StepCoreTechFileReader : CoreTechFileReader
  {
    private static readonly FileExt[] Extensions = [
      new(".stp", FileExtType.FileRead, "STEP file"),
      new(".step", FileExtType.FileRead, "STEP file"),
      new(".stpx", FileExtType.FileRead, "STEP file"),
      new(".stpz", FileExtType.FileRead, "STEP file"),
      new(".stepxz", FileExtType.FileRead, "STEP file"),
      ];

    public override FileExt[] FileExtensions => Extensions;

    public override int Priority => 1;

    public override string ToString() => "Fichier STEP (CoreTechnologie)";

    public override string SoftwareFeature => "System";

    public override IFileHeader TryReadFileHeader(IFileReaderFactory inFactory, string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      // A missing file yields null instead of failing when the stream is opened.
      if (!ApplicationContext.Current.FileHelper.FileExists(inFile))
      {
        return null;
      }
      using (var aStream = ApplicationContext.Current.FileHelper.FileRead(inFile))
      {
        return LoadHeader(aStream, inCancellationToken, inProgress);
      }
    }
    /// <summary>
    /// The caller's stream is not disposed here, so the caller keeps ownership of it.
    /// </summary>
    public override IFileHeader TryReadFileHeader(IFileReaderFactory inFactory, Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      return LoadHeader(inStream, inCancellationToken, inProgress);
    }
    private IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      // Options are fetched on every call, so parsing follows whatever options are in effect when
      // the header is read.
      var aOptions = ApplicationContext.Current.OptionsManager.Get<StepFileReaderOptions>();
      return StepFile.LoadHeader(inStream,aOptions, inCancellationToken, inProgress);
    }
  }
}
