using System;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;

namespace GalriVo.Geometry.Algos.TriangleNet
{
    /// <summary>
    /// Holds factories, not objects, so each factory decides whether a call returns a fresh or a
    /// shared instance.
    /// </summary>
    class Configuration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration" /> class.
        /// </summary>
        public Configuration()
            : this(() => RobustPredicates.Default) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration" /> class.
        /// </summary>
        /// <param name="predicates">A function returning a new <see cref="IPredicates" /> instance.</param>
        public Configuration(Func<IPredicates> predicates)
            : this(predicates, () => new TrianglePool()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration" /> class.
        /// </summary>
        /// <param name="predicates">A function returning a new <see cref="IPredicates" /> instance.</param>
        /// <param name="trianglePool">A function returning a new triangle pool instance.</param>
        public Configuration(Func<IPredicates> predicates, Func<TrianglePool> trianglePool)
        {
            // Null factories are stored as given; nothing here checks them.
            this.Predicates = predicates;
            this.TrianglePool = trianglePool;
        }

        /// <summary>
        /// Gets or sets the predicates function.
        /// </summary>
        public Func<IPredicates> Predicates { get; set; }

        /// <summary>
        /// Gets or sets the triangle pool function.
        /// </summary>
        public Func<TrianglePool> TrianglePool { get; set; }

    }
}
