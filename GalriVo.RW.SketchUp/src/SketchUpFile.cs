using System.Collections.Concurrent;
using System.Collections.Generic;
using GalriVo.Base.Comparers;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;

namespace GalriVo.RW.SketchUp
{
	/// <summary>
	/// Represent a SketchUp file.
	/// </summary>
	public sealed class SketchUpFile : IFile
	{
		/// <summary>
		/// Starts false; only the IsCorrupt setter changes it, so readers must set it themselves
		/// when a file is damaged.
		/// </summary>
		private bool isCorrupt;

		/// <summary>
		///  Gets items.
		/// </summary>
		public ConcurrentBag<object> Items
		{ get; }
		/// <summary>
		/// Create a new instance of SketchUpFile.
		/// </summary>
		public SketchUpFile()
		{
			isCorrupt = false;
			// A concurrent bag allows items to be added from several threads during a read, and it
			// keeps no order, so callers must not rely on item order.
			Items     = new ConcurrentBag<object>();
		}

		#region Implementation of IFile

		/// <summary>
		/// Gets value indicating the file is corrupt.
		/// </summary>
		public bool IsCorrupt
		{
			get => isCorrupt;
			set => isCorrupt = value;
		}

		/// <summary>
		/// Gets true if in file the is one axis system.
		/// </summary>
		/// <param name="outCoordinateSystem">
		/// The axis system.
		/// </param>
		/// <returns>
		/// True or false.
		/// </returns>
		public bool TryGetCoordinateSystem( out CoordinateSystem outCoordinateSystem )
		{
			// The out value is filled only because the language requires it; the false result
			// tells callers to ignore it.
			outCoordinateSystem = CoordinateSystem.XY_Z;
			// This format never reports a single coordinate system here, so callers must supply
			// their own.
			return false;
		}

		/// <summary>
		/// Gets value indicating the file has a root item.
		/// </summary>
		public bool HasRootItem => false;

		/// <summary>
		/// Gets the root item.
		/// </summary>
		/// <returns>
		/// The item or null.
		/// </returns>
		public object GetRootItem()
		{
			// Always null, matching HasRootItem being false; items are reached only through
			// GetItems.
			return null;
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <returns>
		/// Items.
		/// </returns>
		public IEnumerable<object> GetItems()
		{
			// Returns the live bag rather than a copy, so items added later appear in later
			// enumerations.
			return Items;
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <param name="inType">
		/// The type.
		/// </param>
		/// <returns>
		/// Items.
		/// </returns>
		public IEnumerable<object> GetItems( System.Type inType )
		{
			foreach ( object item in Items )
			{
				// This is an exact type match: an item whose type derives from inType is skipped,
				// unlike the generic overloads, which also accept subtypes and interfaces.
				if ( item.GetType() == inType )
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <typeparam name="TItem">
		/// The type.
		/// </typeparam>
		/// <returns>
		/// Items.
		/// </returns>
		public IEnumerable<TItem> GetItems<TItem>() where TItem : class
		{
			// Filtering is deferred: the bag is walked only when the result is enumerated, and
			// again on each enumeration.
			foreach ( object item in Items )
			{
				// The "as" cast accepts derived types and implemented interfaces, so one item can
				// match several requested types.
				TItem titem = item as TItem;
				if ( titem != null )
				{
					yield return titem;
				}
			}
		}

		/// <summary>
		/// Get items.
		/// </summary>
		/// <param name="outItems1">
		/// The read item.
		/// </param>
		/// <typeparam name="TItem1">
		/// Item type.
		/// </typeparam>
		public void GetItems<TItem1>( out HashSet<TItem1> outItems1 ) where TItem1 : class
		{
			// Reference equality keeps two distinct items that compare equal by value, and it does
			// not depend on how the items implement Equals or GetHashCode.
			outItems1 = new HashSet<TItem1>( new ReferenceEqualityComparer<TItem1>() );

			foreach ( object item in Items )
			{
				// An item of another type gives null here and is skipped; an empty bag gives an
				// empty set.
				var read1 = item as TItem1;
				if ( read1 != null )
				{
					outItems1.Add( read1 );
				}
			}
		}

		/// <summary>
		/// Get items.
		/// </summary>
		/// <param name="outItems1">
		/// The read item.
		/// </param>
		/// <param name="outItems2">
		/// The read item.
		/// </param>
		/// <typeparam name="TItem1">
		/// Item type.
		/// </typeparam>
		/// <typeparam name="TItem2">
		/// Item type.
		/// </typeparam>
		public void GetItems<TItem1, TItem2>( out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2 )
			where TItem1 : class
			where TItem2 : class
		{
			outItems1 = new HashSet<TItem1>( new ReferenceEqualityComparer<TItem1>() );
			outItems2 = new HashSet<TItem2>( new ReferenceEqualityComparer<TItem2>() );

			// One pass fills both sets. The checks are independent, so an item that matches TItem1
			// and TItem2 lands in both.
			foreach ( object item in Items )
			{
				var read1 = item as TItem1;
				if ( read1 != null )
				{
					outItems1.Add( read1 );
				}

				var read2 = item as TItem2;
				if ( read2 != null )
				{
					outItems2.Add( read2 );
				}
			}
		}

		/// <summary>
		/// Get items.
		/// </summary>
		/// <param name="outItems1">
		/// The read item.
		/// </param>
		/// <param name="outItems2">
		/// The read item.
		/// </param>
		/// <param name="outItems3">
		/// The read item.
		/// </param>
		/// <typeparam name="TItem1">
		/// Item type.
		/// </typeparam>
		/// <typeparam name="TItem2">
		/// Item type.
		/// </typeparam>
		/// <typeparam name="TItem3">
		/// Item type.
		/// </typeparam>
		public void GetItems<TItem1, TItem2, TItem3>( out HashSet<TItem1> outItems1,
													  out HashSet<TItem2> outItems2,
													  out HashSet<TItem3> outItems3 )
			where TItem1 : class
			where TItem2 : class
			where TItem3 : class
		{
			outItems1 = new HashSet<TItem1>( new ReferenceEqualityComparer<TItem1>() );
			outItems2 = new HashSet<TItem2>( new ReferenceEqualityComparer<TItem2>() );
			outItems3 = new HashSet<TItem3>( new ReferenceEqualityComparer<TItem3>() );

			// A single walk over the bag fills all three sets; no else chains the checks, so
			// overlapping types each receive the item.
			foreach ( object item in Items )
			{
				var read1 = item as TItem1;
				if ( read1 != null )
				{
					outItems1.Add( read1 );
				}

				var read2 = item as TItem2;
				if ( read2 != null )
				{
					outItems2.Add( read2 );
				}

				var read3 = item as TItem3;
				if ( read3 != null )
				{
					outItems3.Add( read3 );
				}
			}
		}

		/// <summary>
		/// Get items.
		/// </summary>
		/// <param name="outItems1">
		/// The read item.
		/// </param>
		/// <param name="outItems2">
		/// The read item.
		/// </param>
		/// <param name="outItems3">
		/// The read item.
		/// </param>
		/// <param name="outItems4">
		/// The read item.
		/// </param>
		/// <typeparam name="TItem1">
		/// Item type.
		/// </typeparam>
		/// <typeparam name="TItem2">
		/// Item type.
		/// </typeparam>
		/// <typeparam name="TItem3">
		/// Item type.
		/// </typeparam>
		/// <typeparam name="TItem4">
		/// Item type.
		/// </typeparam>
		public void GetItems<TItem1, TItem2, TItem3, TItem4>( out HashSet<TItem1> outItems1,
															  out HashSet<TItem2> outItems2,
															  out HashSet<TItem3> outItems3,
															  out HashSet<TItem4> outItems4 )
			where TItem1 : class
			where TItem2 : class
			where TItem3 : class
			where TItem4 : class
		{
			outItems1 = new HashSet<TItem1>( new ReferenceEqualityComparer<TItem1>() );
			outItems2 = new HashSet<TItem2>( new ReferenceEqualityComparer<TItem2>() );
			outItems3 = new HashSet<TItem3>( new ReferenceEqualityComparer<TItem3>() );
			outItems4 = new HashSet<TItem4>( new ReferenceEqualityComparer<TItem4>() );

			// Same one-pass scheme with four independent checks. For example, if TItem1 is object,
			// every item goes into the first set as well as any other set it matches.
			foreach ( object item in Items )
			{
				var read1 = item as TItem1;
				if ( read1 != null )
				{
					outItems1.Add( read1 );
				}

				var read2 = item as TItem2;
				if ( read2 != null )
				{
					outItems2.Add( read2 );
				}

				var read3 = item as TItem3;
				if ( read3 != null )
				{
					outItems3.Add( read3 );
				}

				var read4 = item as TItem4;
				if ( read4 != null )
				{
					outItems4.Add( read4 );
				}
			}
		}

		#endregion
	}
}
