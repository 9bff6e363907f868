using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

namespace Dortatec {
    /// <summary>
    /// Migrates stored userdata from older client versions to the current client version.
    /// </summary>
    public class UserdataMigrator {
        /// <summary>
        /// Each entry maps a stored version to a step that changes the data and returns the version
        /// it reached.
        /// </summary>
        private Dictionary<Version, Func<JObject, Version>> migrations = new Dictionary<Version, Func<JObject, Version>>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public UserdataMigrator() {
            PopulateMigrations();
        }

        /// <summary>
        /// Registers the known migrations.
        /// </summary>
        protected virtual void PopulateMigrations() {
            // Every version the chain passes through needs an entry, and each step must raise the
            // version, or Migrate loops forever.
            EmptyMigration(new Version(0, 0, 1), new Version(1, 0, 0));
            EmptyMigration(new Version(1, 0, 0), new Version(1, 0, 1));
        }

        /// <summary>
        /// Registers a migration that only raises the version without changing the userdata.
        /// </summary>
        /// <param name="oldVersion"></param>
        /// <param name="newVersion"></param>
        private void EmptyMigration(Version oldVersion, Version newVersion) {
            // The data is left as it is and only the version number changes.
            migrations.Add(oldVersion, userdata => newVersion);
        }

        /// <summary>
        /// Migrates the userdata step by step until it reaches the client version.
        /// </summary>
        /// <param name="userdata">The userdata to migrate.</param>
        /// <param name="version">The version of the userdata.</param>
        public void Migrate(JObject userdata, Version version) {
            Version current = version;
            // Steps run one at a time until the data reaches the client version. Data at or above
            // it is left unchanged.
            while (current < Version.ClientVersion) {
                if (migrations.ContainsKey(current)) {
                    current = migrations[current](userdata);
                } else {
                    // A version with no registered step stops the migration instead of skipping
                    // it.
                    throw new UserdataMigrationException(string.Format("Missing userdata migration for client version '{0}'!", current));
                }
            }
        }
    }
}
