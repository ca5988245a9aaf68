/*
 * Implements both the point-cloud and mesh PLY mapper interfaces and keeps the unit scale factors
 * used when reading and writing. SetReadOptions and SetLengthUnit set the read factor from a
 * length unit, and SetWriteOptions sets the write factor. When the options passed are null, the
 * units fall back to millimetres. Both factors stay at 1.0 until one of these setters runs.
 */
using System;
using System.Threading;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;

namespace GalriVo.RW.Ply
{
	internal class PlyMapper : IPointsCloudPlyMapper, IMeshPlyMapper
	{
		private PlyFileReaderOptions readOptions;
		private PlyFileWriterOptions writeOptions;
		/// <summary>
		/// Result of LengthFactorFromUnit for the read unit, narrowed to Single.
		/// </summary>
		private Single readLengthFactor;
		/// <summary>
		/// Result of LengthFactorToUnit for the write unit, narrowed to Single.
		/// </summary>
		private Single writeLengthFactor;

		/// <summary>
		/// Used when no options are given. Its millimetre unit differs from the metre default of a
		/// new options object, so passing null and passing default options give different factors.
		/// </summary>
		private static readonly UnitsConfiguration DefaultUnitsConfiguration =
			new UnitsConfiguration { Length = Length.Millimeter };

		public PlyMapper()
		{
			this.readOptions = null;
			this.writeOptions = null;
			this.readLengthFactor = 1.0f;
			this.writeLengthFactor = 1.0f;
		}
		/// <summary>
		/// Stores the options and recomputes the read factor from their length unit, or from
		/// millimetres when inOptions is null.
		/// </summary>
		public void SetReadOptions(PlyFileReaderOptions inOptions)
		{
			this.readOptions = inOptions;
			UnitsConfiguration configuration = (this.readOptions != null) ? this.readOptions.GetUnitsConfiguration() : PlyMapper.DefaultUnitsConfiguration;
			this.readLengthFactor = (Single)configuration.LengthFactorFromUnit();
		}
		/// <summary>
		/// Changes only the read factor and leaves readOptions as it is. Whichever of this and
		/// SetReadOptions is called last decides the factor.
		/// </summary>
		public void SetLengthUnit(Length inUnit)
		{
			UnitsConfiguration configuration = new UnitsConfiguration { Length = inUnit };
			this.readLengthFactor = (Single)configuration.LengthFactorFromUnit();
		}

		public void SetSize(PlyFile inPlyFile, Int32 inPointsNumber)
		{
		}

		public void SetSizes(PlyFile inPlyFile, Int32 inPointsNumber, Int32 inFacesNumber, Int32 inEdgesNumber)
		{
		}
		public void SetPoint(PlyFile inPlyFile, Int32 inPointIndex, Single inX, Single inY, Single inZ)
		{
		}
		public void SetPoint(PlyFile inPlyFile, Int32 inPointIndex, Single inX, Single inY, Single inZ, Byte inR, Byte inG, Byte inB, Byte inA)
		{
		}
		public void SetFace(PlyFile inPlyFile, Int32 inFaceIndex, Int32 inLength, Int32[] inIndices)
		{
		}
		public void SetFace(PlyFile inPlyFile, Int32 inFaceIndex, Int32 inLength, Int32[] inIndices, Byte inR, Byte inG, Byte inB, Byte inA)
		{
		}
		public void SetEdge(PlyFile inPlyFile, Int32 inEdgeIndex, Int32 inStartIndex, Int32 inEndIndex)
		{
		}
		public void SetEdge(PlyFile inPlyFile, Int32 inEdgeIndex, Int32 inStartIndex, Int32 inEndIndex, Byte inR, Byte inG, Byte inB, Byte inA)
		{
		}

		public void EndRead(PlyFile inPlyFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
		}

		/// <summary>
		/// Stores the options and recomputes the write factor with LengthFactorToUnit, using
		/// millimetres when inOptions is null.
		/// </summary>
		public void SetWriteOptions(PlyFileWriterOptions inOptions)
		{
			this.writeOptions = inOptions;
			UnitsConfiguration configuration = (this.writeOptions != null) ? this.writeOptions.GetUnitsConfiguration() : PlyMapper.DefaultUnitsConfiguration;
			this.writeLengthFactor = (Single)configuration.LengthFactorToUnit();
		}

		public Int32 GetPointsNumber(PlyFile inPlyFile)
		{
			return 0;
		}
		public void GetPointCoordinates(PlyFile inPlyFile, Int32 inPointIndex, out Single outX, out Single outY, out Single outZ)
		{
			outX = 1 * writeLengthFactor;
			outY = 1 * writeLengthFactor;
			outZ = 1 * writeLengthFactor;
		}
		public void GetPointCoordinates(PlyFile inPlyFile, Int32 inPointIndex, out Single outX, out Single outY, out Single outZ, out Byte outR, out Byte outG, out Byte outB, out Byte outA)
		{
			outX = 1 * writeLengthFactor;
			outY = 1 * writeLengthFactor;
			outZ = 1 * writeLengthFactor;
			outR = 0;
			outG = 0;
			outB = 0;
			outA = 0;
		}
	}
}
