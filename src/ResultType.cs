using Network.Protocols;

/// <summary>
/// Result codes the match server compares with a response's result (ServerGameManager).
/// </summary>
public static class ResultType
{
    public const ENET_ERRORCODE OK = ENET_ERRORCODE.EC_OK;
}
