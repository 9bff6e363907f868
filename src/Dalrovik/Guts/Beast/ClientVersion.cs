/*
 * Holds a client's parsed version, an 8-byte key taken from a string, and an optional delegate
 * that rewrites pending actions saved under another client version. Construction fails with
 * ArgumentException when System.Version cannot parse the version or when the key's UTF-8 form is
 * not 8 bytes. Without a delegate, MigratePendingActions returns its input list unchanged and
 * IsNoOpMigration is true.
 */
namespace Dalrovik.Guts.Beast
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public sealed class ClientVersion
    {
        private byte[] key;
        private MigrationDelegate migration;
        private Version version;

        public ClientVersion(string version, string cryptoKey) : this(version, cryptoKey, null)
        {
        }

        public ClientVersion(string version, string cryptoKey, MigrationDelegate migration)
        {
            this.migration = migration;
            this.version = parseVersion(version);
            byte[] bytes = Encoding.UTF8.GetBytes(cryptoKey);
            // The length counts UTF-8 bytes, not characters. Eight ASCII characters pass, while
            // seven ASCII characters plus "é" make 9 bytes and fail.
            if (bytes.Length != 8)
            {
                throw new ArgumentException("bad crypto key");
            }
            this.key = bytes;
        }

        public List<Action> MigratePendingActions(ClientVersion fromVersion, List<Action> pendingActions)
        {
            if (this.migration != null)
            {
                return this.migration(fromVersion, pendingActions);
            }
            return pendingActions;
        }

        /// <summary>
        /// System.Version needs two to four numeric parts, so "0.1.0" gives Major 0, Minor 1, Build
        /// 0 and Revision -1. Each parse failure is rethrown as ArgumentException.
        /// </summary>
        private static Version parseVersion(string version)
        {
            try
            {
                return new System.Version(version);
            }
            catch (ArgumentNullException)
            {
                throw new ArgumentException("could not parse version {0}", version);
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new ArgumentException("could not parse version {0}", version);
            }
            catch (FormatException)
            {
                throw new ArgumentException("could not parse version {0}", version);
            }
            catch (OverflowException)
            {
                throw new ArgumentException("could not parse version {0}", version);
            }
        }

        public override string ToString()
        {
            return string.Format("ClientVersion({0})", this.version);
        }

        public byte[] CryptoKey
        {
            get
            {
                return this.key;
            }
        }

        public bool IsNoOpMigration
        {
            get
            {
                return (this.migration == null);
            }
        }

        public System.Version Version
        {
            get
            {
                return this.version;
            }
        }
    }
}
