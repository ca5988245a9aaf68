/*
 * Writes a points cloud as ASCII text through the points-cloud mapper. The first line holds the
 * point count, followed by one line per point with x y z r g b a separated by spaces, all
 * formatted with the invariant culture.
 */
using System.Globalization;
using System.IO;
using System.Text;


namespace GalriVo.RW.Ply
{
	internal class PlyWriter
	{
		private static readonly Encoding BinaryEncoding = Encoding.ASCII;
		private const int DefaultBufferSize = 1024;

		/// <summary>
		/// Always uses the points-cloud mapper; without options, SetWriteOptions receives null.
		/// </summary>
		public PlyWriter(PlyFile inPlyFile)
		{
			options = null;
			plyMapper = PlyMapperStore.Current.GetPointsCloudMapper();
			plyFile = inPlyFile;
		}

		public PlyWriter(PlyFile inPlyFile, PlyFileWriterOptions inOptions)
		{
			options = inOptions;
			plyMapper = PlyMapperStore.Current.GetPointsCloudMapper();
			plyFile = inPlyFile;
		}

		public void WriteText(Stream inStream)
		{
			plyMapper.SetWriteOptions(options);
			// leaveOpen is true, so disposing the writer flushes the text but leaves the caller's
			// stream open.
			using (var streamWriter = new StreamWriter(inStream, BinaryEncoding, DefaultBufferSize, true))
			{
				var pointsNumber = plyMapper.GetPointsNumber(plyFile);
				streamWriter.WriteLine(pointsNumber.ToString(CultureInfo.InvariantCulture));

				for (var i = 0; i < pointsNumber; i++)
				{
					plyMapper.GetPointCoordinates(plyFile, i, out var x, out var y, out var z, out var r, out var g, out var b, out var a);
					streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} {6}", x, y, z, r, g, b, a));
				}
			}
		}

		private readonly PlyFileWriterOptions options;

		private readonly IPointsCloudPlyMapper plyMapper;

		private readonly PlyFile plyFile;
	}
}
