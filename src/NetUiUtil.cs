using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ネットワーク関連の UI を制御するユーティリティ.
/// </summary>
public static class NetUiUtil
{
    /// <summary>
    /// 待ち受け表示を更新.
    /// </summary>
    /// <param name="networkIndex"> ネットワーク指定 </param>
    /// <param name="show"></param>
    public static void ShowWaitingUI(int networkIndex, bool show = true)
    {
        // The flag is stored before any lookup, so it keeps the requested state even when no
        // object is found; an index outside 0 to 1 throws here because the arrays hold two
        // entries.
        _isWaiting[networkIndex] = show;

        // 表示対象のオブジェクト取得.
        if (_waitinUiGo[networkIndex] == null)
        {
            // If the lookup fails the entry stays null and the block below is skipped, so the call
            // only updates the flag.
            RegistWaitingUi(networkIndex);
        }

        // オブジェクトのアクティブ状態を変更.
        if (_waitinUiGo[networkIndex] != null)
        {
            // 状態に変化がなければ処理を行わない.
            if (_waitinUiGo[networkIndex].activeSelf != show)
            {
                // Each line owns its own object, so only this line's flag decides its state.
                _waitinUiGo[networkIndex].SetActive(show);
            }

            // ２回線目の通信の待ち受け表示を消した場合は, 保持しているゲームオブジェクトの参照を破棄する.
            if(networkIndex == 1 && _isWaiting[networkIndex] == false)
            {
                _waitinUiGo[networkIndex] = null;
            }
        }
    }

    /// <summary>
    /// 待ち受け UI オブジェクトを取得して登録.
    /// </summary>
    /// <param name="networkIndex"></param>
    private static void RegistWaitingUi(int networkIndex)
    {
        GameObject mainCanvasObj = GameObject.FindGameObjectWithTag("MainCanvas");
        if (mainCanvasObj != null)
        {
            Canvas mainCanvas = mainCanvasObj.GetComponent<Canvas>();
            if (mainCanvas != null)
            {
                switch (networkIndex)
                {
                    case 0:
                        // 一回線目はキャンバス内のオブジェクトを直接取得.
                        Transform waiting = mainCanvas.transform.Find("Network_Connect");
                        if (waiting != null)
                        {
                            _waitinUiGo[networkIndex] = waiting.gameObject;
                        }
                        break;
                    case 1:

                        if (UIManager.instance != null)
                        {
                            // マッチング待ち受け用 UI 取得.
                            UISectionSMatchingManagement uiMatching = UIManager.instance.GetUi(UiId.UISectionSMatchingManagement) as UISectionSMatchingManagement;
                            if (uiMatching != null)
                            {
                                if (uiMatching.matchingWaitingObject != null)
                                {
                                    _waitinUiGo[networkIndex] = uiMatching.matchingWaitingObject;
                                }
                            }
                        }
                        break;
                }
            }
        }
    }

    // ネットワーク通信待ちオブジェクト（一回線目はキャンバス直下に配置されているオブジェクト, 二回線目はマッチング画面の待ち受けオブジェクト）.
    private static GameObject[] _waitinUiGo = new GameObject[2];
    // ネットワーク制御動作中フラグ.
    private static bool[] _isConnecting = new bool[2];
    // ネットワーク待ち受け中フラグ.
    private static bool[] _isWaiting = new bool[2];    
}
