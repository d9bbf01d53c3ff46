using System;
using System.Collections;
using System.Text;
using UnityEngine;
using Network;
using Network.Protocols;

/// <summary>
/// The match server's requests to the API server, sent like NetManager's: the request as JSON in a
/// POST to the API server URL plus the protocol name, polled in a coroutine, retried up to 5 times.
/// The callback gets the progress (1 when done) and the parsed response; when every try fails the
/// response's result is EC_NOT_CONNECT.
/// </summary>
public class HTTP_InGame : Singleton<HTTP_InGame>
{
    private const int MAX_TRY = 5;

    public void serverPlayInfo(P_PlayInfo.Req pReq, Action<float, P_PlayInfo.Res> pCallback)
    {
        StartCoroutine(Post("PlayInfo", pReq, pCallback));
    }

    public void serverStartPvp(P_StartPvp.Req pReq, Action<float, P_StartPvp.Res> pCallback)
    {
        StartCoroutine(Post("StartPvp", pReq, pCallback));
    }

    public void serverPvpResult(P_PvpResult.Req pReq, Action<float, P_PvpResult.Res> pCallback)
    {
        StartCoroutine(Post("PvpResult", pReq, pCallback));
    }

    private IEnumerator Post<TRes>(string pProtocolName, ReqBase pReq, Action<float, TRes> pCallback) where TRes : ResBase, new()
    {
        byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq));

        for (int req_cnt = 0; req_cnt < MAX_TRY; req_cnt++)
        {
            using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
            {
                var delay = new WaitForEndOfFrame();
                while (!www.isDone)
                {
                    yield return delay;
                }

                if (string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("[HTTP_InGame] " + pProtocolName + " : " + www.text);
                    pCallback(1f, JsonUtility.FromJson<TRes>(www.text));
                    yield break;
                }

                Debug.LogWarning("[HTTP_InGame] " + pProtocolName + " error : " + www.error);
            }
            yield return null;
        }

        TRes res = new TRes();
        res.result = ENET_ERRORCODE.EC_NOT_CONNECT;
        pCallback(1f, res);
    }
}
