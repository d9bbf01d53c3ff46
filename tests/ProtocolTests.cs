using Network;
using Network.Protocols;
using UnityEngine;
using Xunit;

public class ProtocolTests
{
    [Fact]
    public void ARequestIsWrittenAsNetManagerSendsItAndAnAnswerIsReadBack()
    {
        Engine.Boot();
        var req = new P_SignIn.Req { accountid = "guest", version = 10003 };
        string json = JsonUtility.ToJson(req);
        Assert.Contains("\"accountid\":\"guest\"", json);
        Assert.Contains("\"token\":", json);

        var res = JsonUtility.FromJson<P_SignIn.Res>("{\"result\":" + (int)ENET_ERRORCODE.EC_NOT_EXIST_USER + ",\"token\":\"t\"}");
        Assert.Equal(ENET_ERRORCODE.EC_NOT_EXIST_USER, res.result);
        Assert.NotNull(res.player_info);
        Assert.Equal(-1, res.server_info.version);
    }
}
