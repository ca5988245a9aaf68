/*
 * Checks text as a file or directory path by its characters alone, without touching the disk. Null
 * or empty input is an error. A file path is split into directory and file name: the name is
 * tested against the invalid file-name characters and the directory against the invalid path
 * characters. A directory path gets only the second test. Two shared instances cover the two
 * kinds.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.Validation
{
    public class PathValidationRule : StringValidationRule
    {
        public PathType PathType { get; }

        public PathValidationRule(PathType inPathType) : base(string.Empty)
        {
            PathType = inPathType;
        }

        public override ValidationResult Validate(string inValue)
        {
            if (string.IsNullOrEmpty(inValue))
            {
                return new ValidationResult(ValidationReturn.Error, Resources.ValidationRule_Path_InvalidPath);
            }

            

            switch (PathType)
            {
                case PathType.File:
                    string v;
                    string filename;
                    try
                    {
                        // GetDirectoryName can throw ArgumentException on malformed input, which
                        // is reported as an invalid file path. A null result, as for a root path,
                        // becomes the empty string, which then passes the directory test.
                        v = Path.GetDirectoryName(inValue) ?? string.Empty;
                        filename = Path.GetFileName(inValue);
                    }
                    catch (ArgumentException)
                    {
                        return new ValidationResult(ValidationReturn.Error, Resources.ValidationRule_Path_InvalidFilePath);
                    }

                    // The file name is tested before the directory, so a path bad in both reports
                    // the file-name error.
                    if (!IsValidFileName(filename))
                    {
                        return new ValidationResult(ValidationReturn.Error, Resources.ValidationRule_Path_InvalidFileName);
                    }

                    if (!IsValidDirectory(v))
                    {
                        return new ValidationResult(ValidationReturn.Error, Resources.ValidationRule_Path_InvalidFilePath);
                    }

                    break;
                case PathType.Directory:
                    var isValidDirectory = IsValidDirectory(inValue);
                    if (!isValidDirectory)
                    {
                        return new ValidationResult(ValidationReturn.Error, Resources.ValidationRule_Path_InvalidPath);
                    }

                    break;
                default:
                    // Any PathType other than File or Directory throws rather than passing.
                    throw new ArgumentOutOfRangeException(nameof(PathType), PathType, null);
            }

            return ValidationResult.Empty;
        }

        private static bool IsValidFileName(string inFileName)
        {
            // Builds a regex character class from every invalid file-name character, escaped; the
            // name fails if it contains any of them. The regex is rebuilt on each call.
            var validFilename = new string(Path.GetInvalidFileNameChars());
            var containsABadCharacter = new System.Text.RegularExpressions.Regex("[" + System.Text.RegularExpressions.Regex.Escape(validFilename) + "]");
            return !containsABadCharacter.IsMatch(inFileName);
        }

        private static bool IsValidDirectory(string inDirectory)
        {
            var invalidChars = new string(Path.GetInvalidPathChars());
            var containsABadCharacter = new System.Text.RegularExpressions.Regex("[" + System.Text.RegularExpressions.Regex.Escape(invalidChars) + "]");
            return !containsABadCharacter.IsMatch(inDirectory);
        }

        public static readonly PathValidationRule IsValidFilePath = new PathValidationRule(PathType.File);
        public static readonly PathValidationRule IsValidDirectoryPath = new PathValidationRule(PathType.Directory);
    }
}
