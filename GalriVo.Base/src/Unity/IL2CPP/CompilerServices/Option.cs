// Stands in for the Unity IL2CPP `Option` enum that goes with the embedded Il2CppSetOptionAttribute
// beside it; the options only guide IL2CPP code generation and change nothing under .NET.
namespace Unity.IL2CPP.CompilerServices
{
    /// <summary>
    /// The IL2CPP code generation options that <see cref="Il2CppSetOptionAttribute"/> can set.
    /// </summary>
    public enum Option
    {
        /// <summary>
        /// Null checks on member accesses.
        /// </summary>
        NullChecks = 1,

        /// <summary>
        /// Bounds checks on array accesses.
        /// </summary>
        ArrayBoundsChecks = 2,

        /// <summary>
        /// Checks for division by zero.
        /// </summary>
        DivideByZeroChecks = 3,

        /// <summary>
        /// Same option as <see cref="DivideByZeroChecks"/>, under the name some callers use.
        /// </summary>
        DivisionByZeroChecks = DivideByZeroChecks,
    }
}
