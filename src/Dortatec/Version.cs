using System;

namespace Dortatec {
    /// <summary>
    /// Version number made of a major, minor and patch part.
    /// </summary>
    public class Version : IComparable<Version> {
        /// <summary>
        /// Changing this requires a migration entry for the previous client version.
        /// </summary>
        private static Version clientVersion = new Version(1, 0, 1);

        /// <summary>
        /// Constructor.
        /// </summary>
        public Version() {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="major"></param>
        /// <param name="minor"></param>
        /// <param name="patch"></param>
        public Version(int major, int minor, int patch) {
            Major = major;
            Minor = minor;
            Patch = patch;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other"></param>
        public Version(Version other) {
            Major = other.Major;
            Minor = other.Minor;
            Patch = other.Patch;
        }

        /// <summary>
        /// The version of this client.
        /// </summary>
        public static Version ClientVersion {
            get { return clientVersion; }
        }

        /// <summary>
        /// Major version number.
        /// </summary>
        public int Major { get; set; }

        /// <summary>
        /// Minor version number.
        /// </summary>
        public int Minor { get; set; }

        /// <summary>
        /// Patch version number.
        /// </summary>
        public int Patch { get; set; }

        public override bool Equals(object other) {
            Version version = other as Version;
            if (version == null) {
                return false;
            }
            return Major == version.Major && Minor == version.Minor && Patch == version.Patch;
        }

        public override int GetHashCode() {
            // Equal versions produce equal strings, so hashing the string is consistent with
            // Equals, which keeps dictionary lookup working.
            return ToString().GetHashCode();
        }

        public override string ToString() {
            return string.Format("{0}.{1}.{2}", Major, Minor, Patch);
        }

        public int CompareTo(Version other) {
            if (other == null) {
                // Any version sorts after null.
                return 1;
            }
            // Parts are compared in order. For example, 1.0.10 is greater than 1.0.9, because they
            // are compared as numbers, not text.
            if (Major != other.Major) {
                return Major < other.Major ? -1 : 1;
            }
            if (Minor != other.Minor) {
                return Minor < other.Minor ? -1 : 1;
            }
            if (Patch != other.Patch) {
                return Patch < other.Patch ? -1 : 1;
            }
            return 0;
        }

        public static bool operator <(Version left, Version right) {
            // Throws when left is null. A null right counts as lower.
            return left.CompareTo(right) < 0;
        }

        public static bool operator >(Version left, Version right) {
            return left.CompareTo(right) > 0;
        }
    }
}
