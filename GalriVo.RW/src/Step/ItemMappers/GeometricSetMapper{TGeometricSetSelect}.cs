/*
 * Binds the geometric set mapper to GeometricSet items through their Name and Elements properties.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
	public class GeometricSetMapper<TGeometricSetSelect> : GeometricSetBaseMapper<GeometricSet<TGeometricSetSelect>, TGeometricSetSelect> where TGeometricSetSelect : class
	{
		protected override void SetName(GeometricSet<TGeometricSetSelect> inItem, String inName)
		{
			inItem.Name = inName;
		}

		protected override void SetElements(GeometricSet<TGeometricSetSelect> inItem, List<TGeometricSetSelect> inElements)
		{
			inItem.Elements = inElements;
		}

		protected override void SetElement(GeometricSet<TGeometricSetSelect> inItem, Int32 inIndix, TGeometricSetSelect inElement)
		{
			// Writes into the list already attached by SetElements, so that list must be present
			// and hold a slot at the index; List<T> throws ArgumentOutOfRangeException when the
			// index is not below Count.
			inItem.Elements[inIndix] = inElement;
		}

		protected override String GetName(GeometricSet<TGeometricSetSelect> inItem)
		{
			return inItem.Name;
		}

		protected override List<TGeometricSetSelect> GetElements(GeometricSet<TGeometricSetSelect> inItem)
		{
			return inItem.Elements;
		}
	}
}
