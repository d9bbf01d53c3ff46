/// <summary>
/// Addresses handed out by the gate: the API server that every protocol name is appended to, and
/// the match-making configuration name for GameLift.
/// </summary>
public static class NetHelper
{
    public static string remoteAPIServerURL { get; private set; }
    public static string matchMakingName { get; private set; }

    public static void SetRemoteAPIServerURL(string url)
    {
        remoteAPIServerURL = url;
    }

    public static void SetMatchMakingName(string name)
    {
        matchMakingName = name;
    }
}
