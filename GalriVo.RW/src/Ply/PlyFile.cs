/*
 * Wraps one loaded PLY model as an IFile. The static Read overloads parse a stream or a string
 * through PlyReader, and WriteText writes it back through PlyWriter. Every item query is answered
 * from the single Solid property, which starts null and is the only shared state. Queries made
 * before Solid is set return empty results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using GalriVo.Core.RW;
using GalriVo.Core.Geometry;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.Types;
using GalriVo.Base.Context;
using GalriVo.Base.Comparers;

namespace GalriVo.RW.Ply
{
	public class PlyFile : IFile
	{
		#region Constants

		private const int DefaultBufferSize = 1024;
		/// <summary>
		/// Used only by Read(string) to turn text into bytes; with ASCII, any character outside its
		/// range becomes '?' before the reader sees it.
		/// </summary>
		private static readonly System.Text.Encoding BinaryEncoding = Encoding.ASCII;

		#endregion
		#region Attributes

		/// <summary>
		/// Backing field for IsCorrupt; starts false and changes only through the property setter.
		/// </summary>
		private bool isCorrupt;

		#endregion
		#region Accessors: IFile

		public object Solid { get; set; }

		#endregion
		#region Construction / Destruction

		public PlyFile()
		{
			this.isCorrupt = false;
			this.Solid = null;
		}

		#endregion
		#region Methods

		public void WriteText(Stream inStream)
		{
			WriteText(inStream, null);
		}
		/// <summary>
		/// The one-argument overload reaches here with null options; a new PlyWriter is created on
		/// each call and given this instance.
		/// </summary>
		public void WriteText(Stream inStream, PlyFileWriterOptions inOptions)
		{
			var writer = new PlyWriter(this, inOptions);
			writer.WriteText(inStream);
		}

		/// <summary>
		/// Convenience overload with no options, no cancellation and no progress reporting.
		/// </summary>
		public static PlyFile Read(Stream inStream)
		{
			return Read(inStream, null, CancellationToken.None, null);
		}
		public static PlyFile Read(Stream inStream, PlyFileReaderOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			PlyReader reader = new PlyReader(inOptions);
			return reader.ReadText(inStream, inCancellationToken, inProgress);
		}
		/// <summary>
		/// Null or empty text returns null without creating a reader, so "" gives null. Otherwise
		/// the bytes go into a memory stream that is disposed once Read returns.
		/// </summary>
		public static PlyFile Read(string inPly)
		{
			if (string.IsNullOrEmpty(inPly))
			{
				return null;
			}
			using (var memory = new MemoryStream(BinaryEncoding.GetBytes(inPly)))
			{
				return Read(memory);
			}
		}

		#endregion
		#region IFile Members

		public bool IsCorrupt
		{
			get { return this.isCorrupt; }
			set { this.isCorrupt = value; }
		}
		/// <summary>
		/// Same as the four-argument Read; PlyFileReader.Load goes through this entry.
		/// </summary>
		public static PlyFile Load(Stream inStream, PlyFileReaderOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			return Read(inStream, inOptions, inCancellationToken, inProgress);
		}

		#endregion
		#region IPlaceableFile Members

		/// <summary>
		/// Always reports that no coordinate system is known. The out value is set to XY_Z only so
		/// that it is assigned, so callers must check the false result before using it.
		/// </summary>
		public bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
		{
			outCoordinateSystem = CoordinateSystem.XY_Z;
			return false;
		}

		#endregion
		#region IItemsFile Members

		/// <summary>
		/// Claims a root item even while Solid is null, so GetRootItem can still return null.
		/// </summary>
		public bool HasRootItem => true;
		public object GetRootItem()
		{
			return this.Solid;
		}
		public IEnumerable<object> GetItems()
		{
			if (this.Solid != null)
			{
				yield return this.Solid;
			}
		}
		/// <summary>
		/// Matches the exact runtime type only, so an instance of a subclass of inType is skipped.
		/// The generic overloads use 'is' instead and also accept derived types and interfaces.
		/// </summary>
		public IEnumerable<object> GetItems(Type inType)
		{
			if ((this.Solid != null) && (this.Solid.GetType() == inType))
			{
				yield return this.Solid;
			}
		}
		public IEnumerable<TItem> GetItems<TItem>() where TItem : class
		{
			if (this.Solid is TItem solid)
			{
				yield return solid;
			}
		}
		/// <summary>
		/// Each out set holds zero or one element, compared by reference, and the sets are new on
		/// every call.
		/// </summary>
		public void GetItems<TItem1>(out HashSet<TItem1> outItems1) where TItem1 : class
		{
			outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());

			if (this.Solid is TItem1 solid)
			{
				outItems1.Add(solid);
			}
		}
		/// <summary>
		/// The checks are independent, so a Solid that matches both types is added to both sets.
		/// </summary>
		public void GetItems<TItem1, TItem2>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2) where TItem1 : class where TItem2 : class
		{
			outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
			outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());

			if (this.Solid is TItem1 solid1)
			{
				outItems1.Add(solid1);
			}
			if (this.Solid is TItem2 solid2)
			{
				outItems2.Add(solid2);
			}
		}
		public void GetItems<TItem1, TItem2, TItem3>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3) where TItem1 : class where TItem2 : class where TItem3 : class
		{
			outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
			outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
			outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());

			if (this.Solid is TItem1 solid1)
			{
				outItems1.Add(solid1);
			}
			if (this.Solid is TItem2 solid2)
			{
				outItems2.Add(solid2);
			}
			if (this.Solid is TItem3 solid3)
			{
				outItems3.Add(solid3);
			}
		}
		public void GetItems<TItem1, TItem2, TItem3, TItem4>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3, out HashSet<TItem4> outItems4) where TItem1 : class where TItem2 : class where TItem3 : class where TItem4 : class
		{
			outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
			outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
			outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
			outItems4 = new HashSet<TItem4>(new ReferenceEqualityComparer<TItem4>());

			if (this.Solid is TItem1 solid1)
			{
				outItems1.Add(solid1);
			}
			if (this.Solid is TItem2 solid2)
			{
				outItems2.Add(solid2);
			}
			if (this.Solid is TItem3 solid3)
			{
				outItems3.Add(solid3);
			}
			if (this.Solid is TItem4 solid4)
			{
				outItems4.Add(solid4);
			}
		}

		#endregion
	}
}
