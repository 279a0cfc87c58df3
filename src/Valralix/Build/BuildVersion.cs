/*
 * Stores the game's version parts, week build number, CI build number and build date in a
 * ScriptableObject asset. GetBuildVersion loads the asset named "BuildVersion" from Resources on
 * first use and keeps it in a static field. SetCiBuildNumber and SetVersions write into that
 * shared instance, and SetVersions then calls Save. SetInfo copies values from a
 * BuildVersionWrapper into whichever asset it is called on.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace Valralix.Build
{
    [CreateAssetMenu(fileName = "BuildVersion", menuName = "Northwind Studio/Create build version asset")]
    public class BuildVersion : ScriptableObject
    {
        /// <summary>
        /// Default argument of SetVersions; with three dot-separated parts it sets major, minor and
        /// patch.
        /// </summary>
        public const string DefaultVersionString = "1.1.1";

        [SerializeField]
        [ReadOnly]
        [Tooltip("DefaultVersion, x.1.1")] private int majorVersion = 1;

        [SerializeField]
        [ReadOnly]
        [Tooltip("DefaultVersion, 1.y.1")] private int minorVersion = 1;

        [SerializeField]
        [ReadOnly]
        [Tooltip("DefaultVersion, 1.1.z")] private int patchVersion = 1;

        [SerializeField]
        [ReadOnly]
        [Tooltip("Number of week of year.")] private int buildNumber;

        [SerializeField]
        [ReadOnly]
        [Tooltip("Number of CI build")] private int ciBuildNumber;

        [SerializeField]
        [ReadOnly] private string dateOfBuild;

        [SerializeField] private DateTime dateTime;

        /// <summary>
        /// Static cache shared by every caller of GetBuildVersion; it stays null until a
        /// Resources.Load succeeds.
        /// </summary>
        private static BuildVersion buildVersion;

        public int MajorVersion => majorVersion;

        public int MinorVersion => minorVersion; 

        public int PatchVersion => patchVersion;

        public int BuildNumber => buildNumber; 

        public int CiBuildNumber => ciBuildNumber;

        public string FormatedString =>
            $"{MajorVersion}.{MinorVersion}.{PatchVersion}(13)";

        /// <summary>
        /// Copies all wrapper fields except the CI build number, which only SetCiBuildNumber
        /// writes. dateOfBuild uses ToShortDateString, so its text follows the current culture's
        /// date format.
        /// </summary>
        public void SetInfo(BuildVersionWrapper info)
        {
            majorVersion = info.major;
            minorVersion = info.minor;
            patchVersion = info.patch;
            buildNumber = info.weekNumber;
            dateOfBuild = info.buildStartedAt.ToShortDateString();
            dateTime = info.buildStartedAt;
        }

        /// <summary>
        /// When the asset cannot be loaded, nothing is written and the only trace is the error line
        /// printed by GetBuildVersion.
        /// </summary>
        public static void SetCiBuildNumber(int number)
        {
            if (GetBuildVersion() != null)
            {
                GetBuildVersion().ciBuildNumber = number;
            }
        }

        /// <summary>
        /// While the asset is missing, each call retries Resources.Load and prints the error line
        /// again.
        /// </summary>
        public static BuildVersion GetBuildVersion()
        {
            if (buildVersion == null)
            {
                buildVersion = Resources.Load<BuildVersion>("BuildVersion");
            }

            if (buildVersion == null)
            {
                Console.WriteLine("[Error] Build version data not found");
            }

            return buildVersion;
        }

        /// <summary>
        /// Example: "2.5" sets major 2 and minor 5 and leaves patch as it was; "2.5.7" also sets
        /// patch 7; parts after the third are ignored.
        /// </summary>
        public static void SetVersions(string versionString = DefaultVersionString)
        {
            BuildVersion targetVersion = null;
            if (GetBuildVersion() != null)
            {
                targetVersion = GetBuildVersion();
            }

            if (targetVersion == null)
            {
                Console.WriteLine("[Error] BuildVersion not found.");
                return;
            }

            // Fewer than two parts makes versions[1] throw IndexOutOfRangeException, and a
            // non-numeric part makes Convert.ToInt32 throw FormatException, both before any field
            // is written.
            var versions = versionString.Split('.');
            var major = Convert.ToInt32(versions[0]);
            var minor = Convert.ToInt32(versions[1]);

            targetVersion.majorVersion = major; 
            targetVersion.minorVersion = minor;

            if (versions.Length > 2)
            {
                var patch = Convert.ToInt32(versions[2]);

                targetVersion.patchVersion = patch;
            }

            targetVersion.Save();
        }

        [ContextMenu("Save")]
        public void Save()
        {
        }
    }

    /// <summary>
    /// Plain data carrier read by SetInfo; weekNumber becomes buildNumber and buildStartedAt fills
    /// both date fields.
    /// </summary>
    public class BuildVersionWrapper
    {
        public int weekNumber;
        public int major;
        public int minor;
        public int patch;
        public DateTime buildStartedAt;
    }
}
