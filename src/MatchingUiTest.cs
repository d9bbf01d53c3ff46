/*
 * Initializes the game manager, the UI manager and the player info in that order. After a
 * one-second fade-out, it opens the matching-management UI with a fresh copy of the player's info
 * and registers an empty result callback.
 */
using UnityEngine;
using Network.Packet;

public class MatchingUiTest : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // 전역 객체 초기화.
        Singleton<GameManager>.instance.SingleTonInit();
        UIManager.instance.SingleTonInit();

        // myInfo 초기화.
        Singleton<GameInstance>.instance.MyInfoInit();

        EffectScreenController.instance.StartFadeOut(1f, () =>
        {
            var my_info = new CommonPlayerInfo();
            my_info.BaseCopy(Singleton<GameInstance>.instance.myInfo);

            UIManager.instance.ActiveUi(UiId.UISectionSMatchingManagement, new UISectioSMatchingUiParam(my_info))
                        .SetResultCb<UiResult>(result => {
                        });
        });
    }
}
