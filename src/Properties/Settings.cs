/*
 * Typed access to the program's configuration values: each property reads or writes its entry by
 * name through the ApplicationSettingsBase indexer, and one shared instance serves the whole
 * program.
 */
using System.Configuration;

namespace DorveRix.ZaldaTor.Properties {
    /// <summary>
    /// The program's settings, read from ZaldaTor.exe.config; the language is saved per user.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase {

        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from several threads go through
        /// one lock.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Only this setting is user-scoped, so only it can be changed and saved back per user; the
        /// others are application-scoped and have getters only, though the indexer can still
        /// override them in memory, as the remote storage test does for serverUrl_productive.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("DE")]
        public string language {
            get { return (string)this["language"]; }
            set { this["language"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("1000")]
        public int PauseBetweenStepsMilliseconds {
            // The settings base converts the stored string default to int, so the default arrives
            // as 1000 milliseconds, one second.
            get { return (int)this["PauseBetweenStepsMilliseconds"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:8024/")]
        public string serverUrl_local {
            get { return (string)this["serverUrl_local"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:8024/")]
        public string serverUrl_productive {
            get { return (string)this["serverUrl_productive"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:8024/")]
        public string serverUrl_test {
            get { return (string)this["serverUrl_test"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:8024/")]
        public string serverUrl_development {
            get { return (string)this["serverUrl_development"]; }
        }
    }
}
