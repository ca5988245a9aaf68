using System;

namespace GalriVo.Base.Graphs
{
    /// <summary>
    /// Represents an Edge.
    /// </summary>
    /// <typeparam name="TVertex">The type of the vertices.</typeparam>
    public interface IGraphEdge<TVertex> : IEquatable<IGraphEdge<TVertex>> where TVertex : IEquatable<TVertex>
    {
        /// <summary>  
        /// Gets the source vertex
        /// </summary>
        TVertex Source { get; }

        /// <summary>  
        /// Gets the destination vertex
        /// </summary>
        TVertex Destination { get; }       
    }

    /// <summary>
    /// Represents a weighted Edge.
    /// </summary>
    /// <typeparam name="TVertex">The type of the vertices.</typeparam>
    public interface IWeightedGraphEdge<TVertex> : IGraphEdge<TVertex> where TVertex : IEquatable<TVertex>
    {
        /// <summary>  
        /// Gets the weight.
        /// </summary>
        int Weight { get; }
    }
}
