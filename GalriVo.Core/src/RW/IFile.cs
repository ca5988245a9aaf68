/*
 * Exposes a file's loaded content: a corruption flag, an optional coordinate system and an
 * optional root item. Its items come back as untyped objects, filtered by a Type or by a generic
 * type.
 */
using GalriVo.Core.Geometry;
using System;
using System.Collections.Generic;

namespace GalriVo.Core.RW
{
    public interface IFile
    {
        bool IsCorrupt { get; }

        bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem);

        bool HasRootItem { get; }

        object GetRootItem();

        IEnumerable<object> GetItems();

        IEnumerable<object> GetItems(Type inType);

        IEnumerable<TItem> GetItems<TItem>() where TItem : class;

        /// <summary>
        /// These overloads return items of up to four types in one call, each in its own HashSet.
        /// No set can then hold an item twice under that type's equality.
        /// </summary>
        void GetItems<TItem1>
			(
			out HashSet<TItem1> outItems1
			)
			where TItem1 : class;

		void GetItems<TItem1, TItem2>
			(
			out HashSet<TItem1> outItems1,
			out HashSet<TItem2> outItems2
			)
			where TItem1 : class
			where TItem2 : class;


		void GetItems<TItem1, TItem2, TItem3>
			(
			out HashSet<TItem1> outItems1,
			out HashSet<TItem2> outItems2,
			out HashSet<TItem3> outItems3
			)
			where TItem1 : class
			where TItem2 : class
			where TItem3 : class;


		void GetItems<TItem1, TItem2, TItem3, TItem4>
			(
			out HashSet<TItem1> outItems1,
			out HashSet<TItem2> outItems2,
			out HashSet<TItem3> outItems3,
			out HashSet<TItem4> outItems4
			)
			where TItem1 : class
			where TItem2 : class
			where TItem3 : class
			where TItem4 : class;


	}
}
