/*
 * Holds the objects produced by reading one CoreTech file and lets callers pull them out by type.
 * Items sit in a concurrent bag, so several threads can add to it, and every query walks a
 * snapshot of the bag taken when enumeration starts. The two kinds of filter behave differently.
 * The Type overload keeps only exact runtime-type matches, while the generic overloads use an `is`
 * test and so also accept subclasses and interface implementers. No coordinate system or root item
 * is ever reported.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using GalriVo.Base.Comparers;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;

namespace GalriVo.RW.CoreTech;

public sealed class CoreTechFile : IFile
{
	/// <summary>
	/// Unordered, so callers must not rely on the order in which items come back.
	/// </summary>
	public ConcurrentBag<object> Items { get; }

	public CoreTechFile()
	{
		isCorrupt	= false;
		Items		= new ConcurrentBag<object>();
	}

	private bool isCorrupt;
	public bool IsCorrupt
	{
		get => isCorrupt;
		set => isCorrupt = value;
	}

	/// <summary>
	/// Always returns false, so callers must not use the XY_Z value written to the out parameter.
	/// </summary>
	public bool TryGetCoordinateSystem( out CoordinateSystem outCoordinateSystem )
	{
		outCoordinateSystem = CoordinateSystem.XY_Z;
		return false;
	}

	public bool HasRootItem => false;

	public object? GetRootItem()
	{
		return null;
	}

	public IEnumerable<object> GetItems()
	{
		// Returns the bag itself rather than a copy, so enumerating the result again also shows
		// items added since.
		return Items;
	}
	public IEnumerable<object> GetItems( Type inType )
	{
		// Exact type match: an item whose type derives from inType is skipped, unlike in the
		// generic overloads.
		foreach ( var item in Items )
			if ( item.GetType() == inType )
				yield return item;
	}
	public IEnumerable<TItem> GetItems< TItem >() where TItem : class
	{
		foreach ( var item in Items )
			if ( item is TItem item1 )
				yield return item1;
	}
	public void GetItems< TItem1 >( out HashSet<TItem1> outItems1 ) where TItem1 : class
	{
		// Reference equality means the same object added to the bag twice appears once, while two
		// distinct objects that compare equal are both kept.
		outItems1 = new HashSet<TItem1>( new ReferenceEqualityComparer<TItem1>() );
		foreach ( var item in Items )
			if ( item is TItem1 item1 )
				outItems1.Add( item1 );
	}
	public void GetItems< TItem1, TItem2 >( out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2 ) where TItem1 : class
																											where TItem2 : class
	{
		outItems1 = new HashSet<TItem1>( new ReferenceEqualityComparer<TItem1>() );
		outItems2 = new HashSet<TItem2>( new ReferenceEqualityComparer<TItem2>() );
		// The checks are independent rather than else-if, so an item that matches both types lands
		// in both sets.
		foreach ( var item in Items )
		{
			if ( item is TItem1 item1 )
				outItems1.Add( item1 );
			if ( item is TItem2 item2 )
				outItems2.Add( item2 );
		}
	}
	public void GetItems< TItem1, TItem2, TItem3 >( out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3 ) where TItem1 : class
																																					where TItem2 : class
																																					where TItem3 : class
	{
		outItems1 = new HashSet<TItem1>( new ReferenceEqualityComparer<TItem1>() );
		outItems2 = new HashSet<TItem2>( new ReferenceEqualityComparer<TItem2>() );
		outItems3 = new HashSet<TItem3>( new ReferenceEqualityComparer<TItem3>() );
		foreach ( var item in Items )
		{
			if ( item is TItem1 item1 )
				outItems1.Add( item1 );
			if ( item is TItem2 item2 )
				outItems2.Add( item2 );
			if ( item is TItem3 item3 )
				outItems3.Add( item3 );
		}
	}
	public void GetItems< TItem1, TItem2, TItem3, TItem4 >( out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3, out HashSet<TItem4> outItems4 ) where TItem1 : class
																																									where TItem2 : class
																																									where TItem3 : class
																																									where TItem4 : class
	{
		outItems1 = new HashSet<TItem1>( new ReferenceEqualityComparer<TItem1>() );
		outItems2 = new HashSet<TItem2>( new ReferenceEqualityComparer<TItem2>() );
		outItems3 = new HashSet<TItem3>( new ReferenceEqualityComparer<TItem3>() );
		outItems4 = new HashSet<TItem4>( new ReferenceEqualityComparer<TItem4>() );
		foreach ( var item in Items )
		{
			if ( item is TItem1 item1 )
				outItems1.Add( item1 );
			if ( item is TItem2 item2 )
				outItems2.Add( item2 );
			if ( item is TItem3 item3 )
				outItems3.Add( item3 );
			if ( item is TItem4 item4 )
				outItems4.Add( item4 );
		}
	}
}
