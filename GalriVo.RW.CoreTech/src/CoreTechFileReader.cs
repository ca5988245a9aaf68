/*
 * Base class for the CoreTech-backed readers. Subclasses supply only the file extensions and the
 * software feature, and each read is handed to a CoreTechReader. Every read or header request
 * builds a fresh CoreTechReader, so no parsing state is shared between calls or between the path
 * and stream overloads.
 */
using System;
using System.IO;
using System.Threading;
using GalriVo.Core.Context;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;

namespace GalriVo.RW.CoreTech;

public abstract class CoreTechFileReader : IFileReader, INotifyProgressChanged
{
	private static readonly string[] Extensions = { FileExt.CoreTech };

	public abstract FileExt[] FileExtensions		{ get; }

	public abstract string SoftwareFeature { get; }

	private static readonly PlatformType[] CoreTechExcludePlatforms = { };
	/// <summary>
	/// The array is empty, so no platform is excluded for these readers.
	/// </summary>
	public PlatformType[] ExcludePlatforms => CoreTechExcludePlatforms;

	public virtual int Priority => 0;

	public override string ToString() => "CoreTechnologie reader";

	/// <summary>
	/// Accepts every file without inspecting it. A subclass that needs to reject some inputs must
	/// override both this overload and the stream overload.
	/// </summary>
	public virtual CanReadFileResult CanReadFile( IFileReaderFactory inFactory, string inFile, CanReadFileContext inContext )
	{
		return CanReadFileResult.CanRead;
	}
	public virtual CanReadFileResult CanReadFile( IFileReaderFactory inFactory, Stream inStream, CanReadFileContext inContext )
	{
		return CanReadFileResult.CanRead;
	}
	/// <summary>
	/// The full reads are not virtual, unlike the header reads, so every subclass reads whole files
	/// through this same CoreTechReader path.
	/// </summary>
	public IFile TryReadFile( IFileReaderFactory inFactory, string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue>? inProgress )
	{
		var reader = new CoreTechReader();
		return reader.Read( inFile, inCancellationToken, inProgress );
	}
	public IFile TryReadFile( IFileReaderFactory inFactory, Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue>? inProgress )
	{
		var reader = new CoreTechReader();
		return reader.Read( inStream, inCancellationToken, inProgress );
	}
	public virtual IFileHeader? TryReadFileHeader( IFileReaderFactory inFactory, string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue>? inProgress )
	{
		var reader = new CoreTechReader();
		return reader.ReadHeader( inFile, inCancellationToken, inProgress );
	}
	public virtual IFileHeader? TryReadFileHeader( IFileReaderFactory inFactory, Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue>? inProgress )
	{
		var reader = new CoreTechReader();
		return reader.ReadHeader( inStream, inCancellationToken, inProgress );
	}

	public event ProgressChangedEventHandler? ProgressChanged;
	private void OnProgressChanged( ProgressValue inProgress )
	{
        ProgressChanged?.Invoke( this, new ProgressChangedEventArgs( inProgress, null ) );
    }
}
