/*
 * Connects the curve set base mapper to GeometricCurveSet items, passing the name and the element
 * list straight to the item's properties.
 */
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public class GeometricCurveSetMapper<TGeometricSetSelect>
        : GeometricCurveSetBaseMapper<GeometricCurveSet<TGeometricSetSelect>, TGeometricSetSelect>
        where TGeometricSetSelect : class
    {
        #region Protected Methods

        protected override void SetName(GeometricCurveSet<TGeometricSetSelect> inItem, string inName)
        {
            inItem.Name = inName;
        }

        /// <summary>
        /// Stores the given list itself on the item, so later per-index writes land in it.
        /// </summary>
        protected override void SetElements(GeometricCurveSet<TGeometricSetSelect> inItem, List<TGeometricSetSelect> inElements)
        {
            inItem.Elements = inElements;
        }
        /// <summary>
        /// Assigns into the list already installed by SetElements, so that list must hold at least
        /// inIndix + 1 entries; the item's list is not replaced.
        /// </summary>
        protected override void SetElement(GeometricCurveSet<TGeometricSetSelect> inItem, int inIndix, TGeometricSetSelect inElement)
        {
            inItem.Elements[inIndix] = inElement;
        }

        protected override string GetName(GeometricCurveSet<TGeometricSetSelect> inItem)
        {
            return inItem.Name;
        }

        protected override List<TGeometricSetSelect> GetElements(GeometricCurveSet<TGeometricSetSelect> inItem)
        {
            return inItem.Elements;
        }

        #endregion Protected Methods
    }
}
