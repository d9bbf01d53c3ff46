// Stand-in for Unity's "Google Play OBB Downloader" plugin (global GooglePlayDownloader): there is no
// Android device and no expansion (OBB) file here, so it reports that and fetches nothing.
public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid() => false;

    /// <summary>No external storage: null.</summary>
    public static string GetExpansionFilePath() => null;

    public static string GetMainOBBPath(string expansionFilePath) => null;

    public static string GetPatchOBBPath(string expansionFilePath) => null;

    /// <summary>There is nothing to fetch.</summary>
    public static void FetchOBB() { }
}
