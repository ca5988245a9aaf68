using System;
using System.Diagnostics;

namespace GalriVo.Core.Types
{
    /// <summary>
    /// Represent a progress value.
    /// </summary>
    /// <remarks>
    /// A value can be <see cref="IsEmpty"/> if <see cref="Empty"/>.
    /// </remarks>
    [DebuggerDisplay("Main: {Main} Sub: {Sub}")]
    public sealed class ProgressValue : IEquatable<ProgressValue>
    {
        /// <summary>
        /// Represent the empty percentage (-1, -1).
        /// </summary>
        public static readonly ProgressValue Empty = new ProgressValue(-1, -1);

        /// <summary>
        /// Represent the start value (0, 0).
        /// </summary>
        public static readonly ProgressValue Start = new ProgressValue(0, 0);

        /// <summary>
        /// Represent the end value (100, 100).
        /// </summary>
        public static readonly ProgressValue End = new ProgressValue(100, 100);

        /// <summary>
        /// Gets a value indicating whether this <see cref="ProgressValue"/> is empty. 
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty
        {
            // Equality is by value, so any instance holding (-1, -1) counts as empty, not only the
            // Empty singleton.
            get { return Equals(Empty); }
        }

        /// <summary>
        /// Gets the main value.
        /// </summary>
        public readonly int Main;

        /// <summary>
        /// Gets the sub value.
        /// </summary>
        public readonly int Sub;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressValue"/> with an empty value.
        /// </summary>
        public ProgressValue()
        {
            // The parameterless constructor yields (-1, -1), which equals Empty, so IsEmpty is
            // true.
            Main = -1;
            Sub = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressValue"/> class with the specified sub value.
        /// </summary>
        /// <param name="inSub">The sub.</param>
        public ProgressValue(int inSub)
        {
            // Main is -1 here, so new ProgressValue(5) gives (-1, 5); that is not empty, because
            // Sub is 5, not -1.
            Main = -1;
            Sub = inSub;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressValue"/> class with given values.
        /// </summary>
        /// <param name="inMain">The main.</param>
        /// <param name="inSub">The sub.</param>
        public ProgressValue(int inMain, int inSub)
        {
            Main = inMain;
            Sub = inSub;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // A non-ProgressValue object becomes null through the cast, and Equals(null) returns
            // false.
            return Equals(obj as ProgressValue);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // XOR makes mirrored pairs collide, for example (2, 5) and (5, 2) both hash to 7.
            // Equal values always share a hash, because Equals compares the same two fields.
            return Main ^ Sub;
        }

        /// <inheritdoc/>
        public bool Equals(ProgressValue other)
        {
            // A null argument never matches, so IsEmpty can safely call this method.
            if (other == null)
            {
                return false;
            }
            else if (Main != other.Main)
            {
                return false;
            }
            else if (Sub != other.Sub)
            {
                return false;
            }

            return true;
        }
    }
}
