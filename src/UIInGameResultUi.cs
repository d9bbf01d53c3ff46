/*
 * Post-match result screen. On init it passes the parameter object to resultPanel, choosing the
 * PVE layout or the PVP layout from the game type. Each navigation button fades the screen out
 * over one second and then closes the screen with a key naming that button. InGameResultUiParam
 * carries the match data the panel shows.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIInGameResultUi : UiCtrlT<InGameResultUiParam, InGameResultUiResult>
{
    public UI_Result resultPanel;

    /// <summary>
    /// These keys are passed to SendCloseClick to tell which button closed the screen.
    /// </summary>
    private string gotoMainBtn = "GotoMain";
    private string gotoShopBtn = "GotoShop";
    private string gotoLiveBtn = "GotoLive";
    private string gotoTeamInfo = "GotoTeamInfo";

    protected override void OnInit()
    {
        base.OnInit();

        InGameResultUiParam p = _uiParam;

        if (resultPanel != null)
        {
            // Any game type other than PVE is shown with the PVP layout.
            if (p.gameType == GAME_TYPE.PVE)
            {
                resultPanel.ShowPVE(p);
            }
            else
            {
                resultPanel.ShowPVP(p);
            }
        }
    }

    public void GotoMain()
    {
        // The close is sent only from the fade-out's completion callback, so the screen stays up
        // until the fade finishes.
        EffectScreenController.instance.StartFadeOut(1, () => { base.SendCloseClick(gotoMainBtn);}   );
    }

    public void GotoLive()
    {
        EffectScreenController.instance.StartFadeOut(1, () => { base.SendCloseClick(gotoLiveBtn); });
    }

    public void GotoShop()
    {
        EffectScreenController.instance.StartFadeOut(1, () => { base.SendCloseClick(gotoShopBtn); });
    }

    public void GotoTeamInfo()
    {
        EffectScreenController.instance.StartFadeOut(1, () => { base.SendCloseClick(gotoTeamInfo); });
    }

    public void BtnReplay()
    {
    }

    public void BtnShare()
    {
    }
}

public class InGameResultUiParam : UiParam
{
    public bool bWin;
    public int ScoreA;
    public int ScoreB;

    public string playerName;
    public string enemyName;
    public int playerLevel;
    public int enemyLevel;

    public string player_club_id;
    public string enemy_club_id;

    public string player_club_name;
    public string enemy_club_name;

    public TEAM myTeam;

    /// <summary>
    /// The lists start empty rather than null, so they can be filled or iterated without a null
    /// check.
    /// </summary>
    public List<Network.Protocols.GameUserResult> playerResultList = new List<Network.Protocols.GameUserResult>();

    public int firstexp;

    public GAME_TYPE gameType;

    public string live_Id;

    public int live_addGold;
    public int charCount; //스타캐릭터 갯수.

    public List<Network.Packet.ItemCategory> reward_item = new List<Network.Packet.ItemCategory>();
}

public class InGameResultUiResult : UiResult
{
}
