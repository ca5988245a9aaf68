/*
 * Reads ASCII PLY bodies on a StreamReader opened at offset 0. Each method first discards the
 * header lines, then reads one vertex per call to Parse.TryReadCoordinates using the header's
 * vertex layout and hands it to the mapper, reporting whole-percent progress and checking
 * cancellation per line. The points-cloud method reads until end of stream. The mesh method stops
 * at the declared vertex count and then reads one face per line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using GalriVo.Core.Types;

using GalriVo.Base.Parameters;

namespace GalriVo.RW.Ply
{
	internal partial class PlyReader
	{
        private static void ReadDataBodyFormatAscii(PlyFile file, IPointsCloudPlyMapper inMapper, DataHeader header, StreamReader inReader, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			string line;
			do
			{
				line = inReader.ReadLine();
			}
			while (line != "end_header");

			var numberOfVertex = 0;
			var currentPosition = 0;
			// This is vertices per whole percent: 250 vertices give 2.5, so vertex 5 reports 2,
			// and a position is reported only when it grows.
			var percent = header.vertexCount / 100d;

			ParseReturn parseReturn;
			while (true)
			{
				parseReturn = Parse.TryReadCoordinates(inReader, header.vertexProperties,
					out var x, out var y, out var z,
					out var r, out var g, out var b, out var a);

				if (parseReturn == ParseReturn.EndOfStream)
				{
					break;
				}

				if (inProgress != null)
				{
					var newPos = (int)(numberOfVertex / percent);
					if (newPos > currentPosition)
					{
						currentPosition = newPos;
						inProgress.Report(new ProgressValue(newPos));
					}
				}

				// Results other than Ok and EndOfStream store nothing and leave the vertex index
				// where it is.
				if (parseReturn == ParseReturn.Ok)
				{
					inMapper.SetPoint(file, numberOfVertex, x, y, z, r, g, b, a);
					numberOfVertex++;
				}

				inCancellationToken.ThrowIfCancellationRequested();
			}
		}

        private static void ReadDataBodyFormatAscii(PlyFile file, IMeshPlyMapper inMapper, DataHeader header, StreamReader inReader, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			string line;
			do
			{
				line = inReader.ReadLine();
			}
			while (line != "end_header");

			var numberOfVertex = 0;
			var currentPosition = 0;
			var percent = header.vertexCount / 100d;

			ParseReturn parseReturn;
			// The faces follow the vertices, so only the declared number of vertices is read here.
			while (numberOfVertex < header.vertexCount)
			{
				parseReturn = Parse.TryReadCoordinates(inReader, header.vertexProperties,
					out var x, out var y, out var z,
					out var r, out var g, out var b, out var a);

				if (parseReturn == ParseReturn.EndOfStream)
				{
					break;
				}

				if (inProgress != null)
				{
					var newPos = (int)(numberOfVertex / percent);
					if (newPos > currentPosition)
					{
						currentPosition = newPos;
						inProgress.Report(new ProgressValue(newPos));
					}
				}

				if (parseReturn == ParseReturn.Ok)
				{
					inMapper.SetPoint(file, numberOfVertex, x, y, z);
					numberOfVertex++;
				}

				inCancellationToken.ThrowIfCancellationRequested();
			}

			// One face per line: its number of vertices, then their indices.
			for (var i = 0; i < header.faceCount; i++)
			{
				line = inReader.ReadLine();
				if (line == null)
				{
					break;
				}

				// Splits on any whitespace with empty entries dropped: '3 0 1 2' gives count 3 and
				// indices [0, 1, 2]. Entries after the indices are ignored.
				var values = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				var count = int.Parse(values[0], CultureInfo.InvariantCulture);
				var indices = new int[count];
				for (var n = 0; n < count; n++)
				{
					indices[n] = int.Parse(values[n + 1], CultureInfo.InvariantCulture);
				}
				inMapper.SetFace(file, i, count, indices);

				inCancellationToken.ThrowIfCancellationRequested();
			}
		}
    }
}
