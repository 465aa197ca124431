/*
 * Constants giving the Google Play Games plugin version and the lowest Google Play services core
 * version code it accepts.
 */
namespace GooglePlayGames
{
using System.Runtime.CompilerServices;
using System.Resources;
public class PluginVersion {
    public const int VersionInt = 2306;
    public const string VersionString = "0.9.02";

    public const long MinGmsCoreVersionCode = 4452000L;
}
}
