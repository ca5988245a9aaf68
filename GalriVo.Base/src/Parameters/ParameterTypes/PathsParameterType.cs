/*
 * Concatenated-string parameter type for file or directory paths. Assigning PathType rebuilds the
 * validation rules, so every separated piece is checked as a path of that kind.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    [SuppressMessage("Microsoft.Performance", "CA1815:PathsParameterType should override Equals", Justification = "This parameter type is not used by editable parameters.")]
    public sealed class PathsParameterType : ConcatenatedStringParameterType
    {
        private PathType pathType;
        public PathType PathType
        {
            get
            {
                return pathType;
            }
            set
            {
                pathType = value;
                UpdateRules();
            }
        }

        public PathsParameterType()
        {
            // Assigning through the property rather than the field runs UpdateRules, so the
            // file-path rule is present from construction.
            PathType = PathType.File;
            MultiLines = false;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PathsParameterType;
            if (other == null)
                return false;

            if (pathType != other.pathType)
                return false;

            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region Private methods

        private void UpdateRules()
        {
            // Clearing drops every rule in Rules, including any added elsewhere, before the one
            // path rule is added.
            Rules.Clear();
            switch (pathType)
            {
                case PathType.File:
                    Rules.Add(PathValidationRule.IsValidFilePath);
                    break;
                case PathType.Directory:
                    Rules.Add(PathValidationRule.IsValidDirectoryPath);
                    break;
                default:
                    // For an unlisted value, the field already holds that value and Rules is left
                    // empty when this throws.
                    throw new ArgumentOutOfRangeException(nameof(PathType), pathType, null);
            }
        }

        #endregion Private methods
    }
}
