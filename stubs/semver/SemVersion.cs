// Stands in for the semver library the code embedded as GalriVo.Base.Types.SemVersion (no served
// package has its API): semver 2.0 parsing and precedence, plus the members the code adds (IsBefore,
// IsAfter, known-object reading and writing). Written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Types
{
    /// <summary>
    /// A semantic version (https://semver.org, 2.0.0): MAJOR.MINOR.PATCH[-PRERELEASE][+BUILD].
    /// The comparison operators, IsBefore and IsAfter follow semver precedence (build metadata
    /// ignored).
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SemVersion : IEquatable<SemVersion>, IKnownObject, IWritable, IReadable
    {
        #region Static

        /// <summary>
        /// This identifier keys the type in the known-object factory and must stay fixed so stored
        /// data still resolves.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("0E4F6B57-2C8D-4A9B-B1E3-5D7A9C2F4E18");

        private static readonly System.Text.RegularExpressions.Regex parseEx = new System.Text.RegularExpressions.Regex(
            @"^(?<major>\d+)" +
            @"(?>\.(?<minor>\d+))?" +
            @"(?>\.(?<patch>\d+))?" +
            @"(?>\-(?<pre>[0-9A-Za-z\-\.]+))?" +
            @"(?>\+(?<build>[0-9A-Za-z\-\.]+))?$",
            RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

        #endregion

        #region Properties

        /// <summary>Gets the major version.</summary>
        [DataMember]
        public int Major { get; private set; }

        /// <summary>Gets the minor version.</summary>
        [DataMember]
        public int Minor { get; private set; }

        /// <summary>Gets the patch version.</summary>
        [DataMember]
        public int Patch { get; private set; }

        /// <summary>Gets the pre-release identifiers ("" when none).</summary>
        [DataMember]
        public string Prerelease { get; private set; }

        /// <summary>Gets the build metadata ("" when none).</summary>
        [DataMember]
        public string Build { get; private set; }

        #endregion

        #region Constructors

        internal SemVersion()
        {
            Prerelease = string.Empty;
            Build = string.Empty;
        }

        /// <summary>
        /// Initializes a new version from its parts.
        /// </summary>
        public SemVersion(int inMajor, int inMinor = 0, int inPatch = 0, string inPrerelease = "", string inBuild = "")
        {
            Major = inMajor;
            Minor = inMinor;
            Patch = inPatch;
            Prerelease = inPrerelease ?? string.Empty;
            Build = inBuild ?? string.Empty;
        }

        /// <summary>
        /// Initializes a new version as a copy of another.
        /// </summary>
        public SemVersion(SemVersion inVersion)
            : this(inVersion.Major, inVersion.Minor, inVersion.Patch, inVersion.Prerelease, inVersion.Build)
        {
        }

        private SemVersion(IReader inReader)
            : this()
        {
            Read(inReader);
        }

        #endregion

        #region Parse

        /// <summary>
        /// Parses a version string. When <paramref name="inStrict"/> is false, the minor and patch
        /// numbers may be left out (they are then 0).
        /// </summary>
        /// <exception cref="ArgumentException">The string is not a version.</exception>
        public static SemVersion Parse(string inVersion, bool inStrict = false)
        {
            if (inVersion == null)
                throw new ArgumentNullException(nameof(inVersion));

            Match match = parseEx.Match(inVersion.Trim());
            if (!match.Success)
                throw new ArgumentException("Invalid version '" + inVersion + "'.", nameof(inVersion));

            int major = int.Parse(match.Groups["major"].Value, CultureInfo.InvariantCulture);

            Group minorMatch = match.Groups["minor"];
            int minor = 0;
            if (minorMatch.Success)
                minor = int.Parse(minorMatch.Value, CultureInfo.InvariantCulture);
            else if (inStrict)
                throw new InvalidOperationException("Invalid version (no minor version given in strict mode)");

            Group patchMatch = match.Groups["patch"];
            int patch = 0;
            if (patchMatch.Success)
                patch = int.Parse(patchMatch.Value, CultureInfo.InvariantCulture);
            else if (inStrict)
                throw new InvalidOperationException("Invalid version (no patch version given in strict mode)");

            return new SemVersion(major, minor, patch, match.Groups["pre"].Value, match.Groups["build"].Value);
        }

        #endregion

        #region Comparison

        /// <summary>
        /// Compares two versions by semver precedence, build metadata being ignored.
        /// </summary>
        public int CompareByPrecedence(SemVersion other)
        {
            if (other is null)
                return 1;

            int r = Major.CompareTo(other.Major);
            if (r != 0) return r;

            r = Minor.CompareTo(other.Minor);
            if (r != 0) return r;

            r = Patch.CompareTo(other.Patch);
            if (r != 0) return r;

            return CompareIdentifiers(Prerelease, other.Prerelease);
        }

        /// <summary>
        /// Whether this version comes before the given one.
        /// </summary>
        public bool IsBefore(SemVersion inVersion)
        {
            return CompareByPrecedence(inVersion) < 0;
        }

        /// <summary>
        /// Whether this version comes before MAJOR.MINOR.PATCH.
        /// </summary>
        public bool IsBefore(int inMajor, int inMinor, int inPatch)
        {
            return IsBefore(new SemVersion(inMajor, inMinor, inPatch));
        }

        /// <summary>
        /// Whether this version comes after the given one.
        /// </summary>
        public bool IsAfter(SemVersion inVersion)
        {
            return CompareByPrecedence(inVersion) > 0;
        }

        /// <summary>
        /// Whether this version comes after MAJOR.MINOR.PATCH.
        /// </summary>
        public bool IsAfter(int inMajor, int inMinor, int inPatch)
        {
            return IsAfter(new SemVersion(inMajor, inMinor, inPatch));
        }

        /// <summary>
        /// Compares dot-separated identifiers: an empty list (no pre-release) ranks higher; numeric
        /// identifiers compare numerically and rank below alphanumeric ones, which compare in ASCII
        /// order; a shorter list ranks lower when all its identifiers are equal.
        /// </summary>
        private static int CompareIdentifiers(string inA, string inB)
        {
            bool aEmpty = string.IsNullOrEmpty(inA);
            bool bEmpty = string.IsNullOrEmpty(inB);
            if (aEmpty || bEmpty)
                return aEmpty && bEmpty ? 0 : aEmpty ? 1 : -1;

            string[] aParts = inA.Split('.');
            string[] bParts = inB.Split('.');
            int count = Math.Min(aParts.Length, bParts.Length);
            for (int i = 0; i < count; i++)
            {
                string ac = aParts[i];
                string bc = bParts[i];
                bool aIsNumber = IsNumeric(ac);
                bool bIsNumber = IsNumeric(bc);

                int r;
                if (aIsNumber && bIsNumber)
                {
                    string an = ac.TrimStart('0');
                    string bn = bc.TrimStart('0');
                    r = an.Length.CompareTo(bn.Length);
                    if (r == 0)
                        r = string.CompareOrdinal(an, bn);
                }
                else if (aIsNumber)
                {
                    r = -1;
                }
                else if (bIsNumber)
                {
                    r = 1;
                }
                else
                {
                    r = string.CompareOrdinal(ac, bc);
                }

                if (r != 0)
                    return r < 0 ? -1 : 1;
            }

            return aParts.Length.CompareTo(bParts.Length);
        }

        private static bool IsNumeric(string inIdentifier)
        {
            if (inIdentifier.Length == 0)
                return false;
            foreach (char c in inIdentifier)
            {
                if (c < '0' || c > '9')
                    return false;
            }
            return true;
        }

        #endregion

        #region Equality and operators

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as SemVersion);
        }

        /// <summary>
        /// Two versions are equal when all five parts are.
        /// </summary>
        public bool Equals(SemVersion other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Major == other.Major && Minor == other.Minor && Patch == other.Patch &&
                   string.Equals(Prerelease, other.Prerelease, StringComparison.Ordinal) &&
                   string.Equals(Build, other.Build, StringComparison.Ordinal);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCode.Combine(Major, Minor, Patch, Prerelease, Build);
        }

        /// <summary>
        /// Compares two versions by precedence (null ranks lowest).
        /// </summary>
        private static int ComparePrecedence(SemVersion inA, SemVersion inB)
        {
            if (inA is null)
                return inB is null ? 0 : -1;
            return inA.CompareByPrecedence(inB);
        }

        public static bool operator ==(SemVersion left, SemVersion right)
        {
            return left is null ? right is null : left.Equals(right);
        }

        public static bool operator !=(SemVersion left, SemVersion right)
        {
            return !(left == right);
        }

        public static bool operator >(SemVersion left, SemVersion right)
        {
            return ComparePrecedence(left, right) > 0;
        }

        public static bool operator >=(SemVersion left, SemVersion right)
        {
            return ComparePrecedence(left, right) >= 0;
        }

        public static bool operator <(SemVersion left, SemVersion right)
        {
            return ComparePrecedence(left, right) < 0;
        }

        public static bool operator <=(SemVersion left, SemVersion right)
        {
            return ComparePrecedence(left, right) <= 0;
        }

        /// <summary>
        /// Returns MAJOR.MINOR.PATCH[-PRERELEASE][+BUILD].
        /// </summary>
        public override string ToString()
        {
            string version = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", Major, Minor, Patch);
            if (!string.IsNullOrEmpty(Prerelease))
                version += "-" + Prerelease;
            if (!string.IsNullOrEmpty(Build))
                version += "+" + Build;
            return version;
        }

        #endregion

        #region GetKnownType
        ///<summary>
        /// Needed to serialize the known types.
        ///</summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region IKnownObject Members

        /// <inheritdoc/>
        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <inheritdoc/>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate { return new SemVersion(); };
        }

        /// <inheritdoc/>
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader) { return new SemVersion(reader); };
        }

        /// <inheritdoc/>
        public Type[] GetKnownTypes()
        {
            return new[] { typeof(SemVersion) };
        }

        #endregion

        #region IWritable / IReadable Members

        /// <summary>
        /// Writes the five parts.
        /// </summary>
        public long Write(IWriter inWriter)
        {
            string prerelease = Prerelease;
            string build = Build;
            long result = inWriter.WriteInt("Major", Major);
            result += inWriter.WriteInt("Minor", Minor);
            result += inWriter.WriteInt("Patch", Patch);
            result += inWriter.WriteString("Prerelease", ref prerelease);
            result += inWriter.WriteString("Build", ref build);
            return result;
        }

        /// <summary>
        /// Reads the five parts written by <see cref="Write"/>.
        /// </summary>
        public void Read(IReader inReader)
        {
            Major = inReader.ReadInt("Major");
            Minor = inReader.ReadInt("Minor");
            Patch = inReader.ReadInt("Patch");
            Prerelease = inReader.ReadString("Prerelease") ?? string.Empty;
            Build = inReader.ReadString("Build") ?? string.Empty;
        }

        /// <inheritdoc/>
        public void AfterRead(IReader inReader)
        {
        }

        #endregion
    }
}
