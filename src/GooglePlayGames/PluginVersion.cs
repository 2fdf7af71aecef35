/*
 * Holds only compile-time version constants for the games plugin: tagged keys as strings, the
 * plugin's own version as an integer and as a dotted string, a minimum services version code and a
 * dependency version constraint.
 */
namespace GooglePlayGames {
    public class PluginVersion {
        // Tagged version key for C++
        public const string VersionKeyCPP = "00911";

        // Tagged version key for Unity5
        public const string VersionKeyU5 = "00915";

        // Tagged version key for 2.7 patch 11
        public const string VersionKey27Patch = "00927a";

        // Tagged version key for the plugin resolver
        public const string VersionKeyJarResolver = "00928";

        // Native CRM
        public const string VersionKeyNativeCRM = "00930";

        // JNI Stats
        public const string VersionKeyJNIStats = "00934";

        // JavaResolver DLL (vs python script).
        public const string VersionKeyJarResolverDLL = "00935";

        /// <summary>
        /// Being const, these values are copied into every assembly that reads them when it
        /// compiles, so changing one needs those callers rebuilt.
        /// </summary>
        public const int VersionInt = 2358;
        public const string VersionString = "0.9.36";
        public const string VersionKey = "00936";

        public const int MinGmsCoreVersionCode = 8487000;

        public const string PlayServicesVersionConstraint = "9+";
    }
}
