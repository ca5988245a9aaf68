/*
 * Connects the Wavefront OBJ parser to the generic FileReader framework. Load takes an open
 * stream, a cancellation token and an optional progress sink, and hands all parsing to
 * WavefrontObjReader. Both .obj and .mtl are listed as readable extensions, and no header is ever
 * produced.
 */
using GalriVo.Base.Helpers;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.RW.WavefrontObj;

public sealed class WavefrontObjFileReader : FileReader
{
    #region Public Methodes

    /// <summary>
    /// Returns the file extensions corresponding to this object.
    /// </summary>
    public override FileExt[] FileExtensions => Extensions;

    public override string ToString()
    {
        return "Fichier OBJ";
    }
    #endregion

    #region Protected members

    protected override IFile Load(Stream inStream, CancellationToken inCancellationToken,
        IProgress<ProgressValue>? inProgress)
    {
        // The reader is built with the stream, token and progress, and the returned IFile is taken
        // from its File property.
        WavefrontObjReader reader = new WavefrontObjReader(inStream, inCancellationToken, inProgress);
        return reader.File;
    }

    protected override IFileHeader? LoadHeader(Stream inStream, CancellationToken inCancellationToken,
        IProgress<ProgressValue>? inProgress)
    {
        // Header-only loading is not supported, so callers always get null here.
        return null;
    }
    #endregion

    #region Private Fields

    private static readonly FileExt[] Extensions = 
        {
            new FileExt(".obj", FileExtType.Read, "OBJ file"),
            new FileExt(".mtl", FileExtType.Read, "MTL file")
        };
    #endregion

}
