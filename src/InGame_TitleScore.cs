/*
 * Shows the two scores on the score panel and plays a success or fail animation through the Sfx
 * component, and HideScore closes the panel and resets both player portraits on UI_InGameManager
 * to the default icon with no glow or material.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGame_TitleScore : MonoBehaviour
{
    public UnityEngine.UI.Image imgScorePanel;
    public UnityEngine.UI.Text txtAScore, txtBScore;
    public UnityEngine.UI.Text txtIsWon;
    public Sfx scoreSfx;

    public void Awake()
    {
        if (scoreSfx != null) {
            // Registered once in Awake; when the animation reaches its Impact event the Score
            // guide is activated.
            scoreSfx.eventCallback = (sfx, eventType, slotName) => {
                if (eventType == SfxEventType.Impact) {
                    GuideManager.ActiveGuide("Score");
                }
            };
        }
    }

    public void ShowScore(int pAScore, int pBScore, bool pIsSuccess)
    {
        txtAScore.text = pAScore.ToString();
        txtBScore.text = pBScore.ToString();

		string animName = pIsSuccess ? "Anim_Score_Success" : "Anim_Score_Fail";

        imgScorePanel.gameObject.SetActive(true);
        // Without an Sfx the panel still shows but no animation plays.
        if (scoreSfx != null) scoreSfx.StartSfx(false, animName, false);
    }

    public void HideScore()
    {
        UI_InGameManager instance = UI_InGameManager.instance;
        
        instance.leftPlayerImg.sprite = instance.defaultSwitchIcon;
        instance.rightPlayerImg.sprite = instance.defaultSwitchIcon;
        instance.selectLeftGlow.gameObject.SetActive(false);
        instance.selectRightGlow.gameObject.SetActive(false);

        // A null material makes each Image fall back to Unity's default UI material.
        instance.leftPlayer.GetComponent<Image>().material = null;
        instance.imgLeftPlayer.material = null;
        instance.LeftMaskingIcon.material = null;

        instance.rightPlayer.GetComponent<Image>().material = null;
        instance.imgRightPlayer.material = null;
        instance.RightMaskingIcon.material = null;

        imgScorePanel.gameObject.SetActive(false);
    }

}
