using System;

namespace GooglePlayGames
{
    /// <summary>
    /// Plugin version information.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// Version key for the CPP plugin.
        /// </summary>
        public const string VersionKeyCPP = "00911";

        /// <summary>
        /// Version key for the Unity 5 Android plugin.
        /// </summary>
        public const string VersionKeyU5 = "00915";

        /// <summary>
        /// Version key for the version 27 patch.
        /// </summary>
        public const string VersionKey27Patch = "00927a";

        /// <summary>
        /// Version key for the Unity jar resolver.
        /// </summary>
        public const string VersionKeyJarResolver = "00928";

        /// <summary>
        /// Version key for the native CRM integration.
        /// </summary>
        public const string VersionKeyNativeCRM = "00930";

        /// <summary>
        /// Version key for the JNI stats codebase.
        /// </summary>
        public const string VersionKeyJNIStats = "00934";

        /// <summary>
        /// Version key for the Jar resolver in DLL for Unity.
        /// </summary>
        public const string VersionKeyJarResolverDLL = "00935";

        /// <summary>
        /// Version integer.
        /// </summary>
        public const int VersionInt = 2357;

        /// <summary>
        /// Version string.
        /// </summary>
        public const string VersionString = "0.9.35";

        /// <summary>
        /// Primary version key.
        /// </summary>
        public const string VersionKey = "00935";

        /// <summary>
        /// Minimum acceptable version code of Google Play Services.
        /// </summary>
        public const int MinGmsCoreVersionCode = 8487000;

        /// <summary>
        /// Play Services version constraint.
        /// </summary>
        public const string PlayServicesVersionConstraint = "9+";
    }
}
