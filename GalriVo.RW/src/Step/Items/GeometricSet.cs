using System.Collections.Generic;
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Предоставляет механизм для создания коллекции элементов, содержащих примитивы.
    /// </summary>
    /// <typeparam name="TGeometricSetSelect"></typeparam>
    public class GeometricSet<TGeometricSetSelect> : GeometricRepresentationItem
        where TGeometricSetSelect : class
    {
        /// <summary>
        /// For each set of geometric elements to be defined two fundamental properties are given:
        /// • An empty set has no elements
        /// </summary>
        public List<TGeometricSetSelect> Elements { get; set; }

        /// <summary>
        /// Elements starts empty, so an empty set has no elements rather than being null.
        /// </summary>
        public GeometricSet() { 
            Elements = new();
        }
    }
}
