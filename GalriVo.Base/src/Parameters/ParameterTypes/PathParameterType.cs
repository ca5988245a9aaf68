/*
 * String parameter whose only validation is one path rule chosen by PathType. Each time PathType
 * is set, Rules is cleared and the matching rule is added back, so any rule added earlier is
 * dropped. The constructor sets File through the property so that the file rule is installed from
 * the start.
 */
using System;
using System.Runtime.CompilerServices;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public sealed class PathParameterType : StringParameterType
    {
        /// <summary>
        /// Backing field for PathType; it is written only through the property setter, so Rules
        /// stays in step with it.
        /// </summary>
        private PathType pathType;

        public PathType PathType
        {
            get { return pathType; }
            set
            {
                pathType = value;
                //... Change validation rules
                UpdateRules();
            }
        }

        public PathParameterType()
        {
            PathType = PathType.File;
            MultiLines = false;
        }

        public override bool Equals(object obj)
        {
            PathParameterType other = obj as PathParameterType;
            if (other == null) return false;
            // Compares the backing field, so two path types with different kinds are never equal.
            if (pathType != other.pathType) return false;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        private void UpdateRules()
        {
            // Clearing first keeps exactly one path rule, however many times PathType changes.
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
                    // Any value other than File or Directory throws, and Rules stays empty because
                    // it was already cleared.
                    throw new ArgumentOutOfRangeException("PathType", pathType, null);
            }
        }
    }
}
