/*
 * Drives the lobby matchmaking screen. A match click shows the matching UI, switches the game
 * manager to PVP, initializes the client and starts matchmaking. Update then counts elapsed time
 * until the client stops reporting that it is matching. Meanwhile a chain of coroutines fills
 * three body-shot slots in turn with random character sprites, and each RndCall starts the next
 * step while the matching UI stays active. Cancel stops matchmaking and restores the lobby
 * highlights. A separate sign-up handler sends a guest request and shows an upgrade popup when the
 * server requires one.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using Network.Packet;

using Network;
using Network.Protocols;
using Firebase.Auth;
using Firebase.Analytics;


public class GameMode_Main : MonoBehaviour
{
    public GameObject matchingUI;
    public Text _matchTime;
    private int _matchingMinute;
    private float _matchingSecond;

    private bool _matchOn = false;

    public Sprite[] afronBodyshot;
    public Sprite[] cenaBodyshot;
    public Sprite[] honeyBodyshot;
    public Sprite[] minjuneBodyshot;
    public Sprite[] pangBodyshot;
    public Sprite[] stephanieBodyshot;
    public Sprite[] yunaBodyshot;

    /// <summary>
    /// Last character set chosen for each of the three slots. Slots 1 and 2 fall back to the honey
    /// and cena sets until they are filled, so the comparison in RndCall always has arrays to
    /// compare.
    /// </summary>
    Sprite[] rndBodyshot = null;
    Sprite[] preBodyshot0 = null;
    Sprite[] preBodyshot1 = null;
    Sprite[] preBodyshot2 = null;

    public Image[] bodyShot;
    /// <summary>
    /// Slot index that cycles 0, 1, 2, 0 across coroutine steps.
    /// </summary>
    int _count = 0;

    /// <summary>
    /// When true, the next coroutine step waits 0.05 s. RndCall sets it to false when a character
    /// set repeats across slots.
    /// </summary>
    private bool _checkCtime = true;

    private void OnEnable()
    {
        
    }

    private void OnDisable()
    {
        StopCoroutine(RndBodyShot());
    }

    /// <summary>
    /// One animation step: an optional short delay, fill slot _count, then advance _count through
    /// 0, 1, 2 and wrap to 0.
    /// </summary>
    IEnumerator RndBodyShot()
    {
        if (_checkCtime)
        {
            yield return new WaitForSeconds(0.05f);
        }

        RndCall(_count);
        if (2 > _count)
        {
            _count++;
        }
        else
        {
            _count = 0;
        }
    }

    void RndCall(int count)
    {
        // Integer Random.Range excludes its upper bound, so rnd is 1 to 7, one value per character
        // set. rnd_bodyshot likewise covers every index of the chosen array.
        int rnd = Random.Range(1, 8);
        int rnd_bodyshot;

        switch (rnd)
        {
            case 1:
                rndBodyshot = afronBodyshot;
                break;
            case 2:
                rndBodyshot = cenaBodyshot;
                break;
            case 3:
                rndBodyshot = honeyBodyshot;
                break;
            case 4:
                rndBodyshot = minjuneBodyshot;
                break;
            case 5:
                rndBodyshot = pangBodyshot;
                break;
            case 6:
                rndBodyshot = stephanieBodyshot;
                break;
            case 7:
                rndBodyshot = yunaBodyshot;
                break;
        }

        rnd_bodyshot = Random.Range(0, rndBodyshot.Length);

        if (count == 0)
        {
            preBodyshot0 = rndBodyshot;
        }
        else if (count == 1)
        {
            preBodyshot1 = rndBodyshot;
        }
        else if (count == 2)
        {
            preBodyshot2 = rndBodyshot;
        }

        if (preBodyshot1 == null)
        {
            preBodyshot1 = honeyBodyshot;
        }
        if (preBodyshot2 == null)
        {
            preBodyshot2 = cenaBodyshot;
        }

        // True only when all three slots hold different character sets. The sprite is applied
        // either way; only the delay of the next step changes.
        if (preBodyshot0 != preBodyshot1 && preBodyshot0 != preBodyshot2
            && preBodyshot1 != preBodyshot0 && preBodyshot1 != preBodyshot2
            && preBodyshot2 != preBodyshot0 && preBodyshot2 != preBodyshot1)
        {
            bodyShot[count].GetComponent<Image>().sprite = rndBodyshot[rnd_bodyshot];
            _checkCtime = true;
        }
        else
        {
            bodyShot[count].GetComponent<Image>().sprite = rndBodyshot[rnd_bodyshot];
            _checkCtime = false;
        }

        // The chain continues only while the matching UI is active in the hierarchy.
        if (matchingUI.activeInHierarchy)
        {
            StartCoroutine(RndBodyShot());
        }
        else
        {
            StopCoroutine(RndBodyShot());
        }
    }

    public void Update()
    {
        if (_matchOn)
        {
            // Once the client stops reporting that it is matching, the screen and timer are reset.
            if (false == GLClient.instance.isMatching)
            {
                InitMatching();
                return;
            }

            // Minutes and seconds are kept separately, and seconds roll into a minute at 60.
            // Seconds are floored and both values are zero-padded, so 1 minute and 5.7 s shows as
            // 01:05.
            if (_matchingSecond >= 60)
            {
                _matchingSecond = 0;
                _matchingMinute += 1;
            }

            _matchingSecond += Time.deltaTime;

            _matchTime.text = "경과시간 " + _matchingMinute.ToString("D2")
                + ":" + Mathf.FloorToInt(_matchingSecond).ToString("D2");
        }
    }

    public void OnClickMatch()
    {
        // The slot animation starts first. If matchmaking then fails, InitMatching hides the UI
        // and the chain ends at its next activeInHierarchy check.
        StartCoroutine(RndBodyShot());
        
        matchingUI.SetActive(true);

        UILobby lobby = UILobby.instance;
        // Lobby highlights stay hidden during matching; CancelMatchBtn shows them again.
        foreach(GameObject value in lobby.highlight)
        {
            value.SetActive(false);
        }

        Singleton<GameManager>.instance.SetGameModePVP();

        GLClient.instance.GLClientInit();

        // A failed start resets the UI and timer and leaves _matchOn false, so Update does
        // nothing.
        if (false == GLClient.instance.StartMatchMaking())
        {
            InitMatching();
            return;
        }
        
        _matchOn = true;
    }

    /// <summary>
    /// Shared reset, used both by a failed start and by Update when matching ends.
    /// </summary>
    private void InitMatching()
    {
        matchingUI.SetActive(false);

        _matchingSecond = 0;
        _matchingMinute = 0;
        _matchOn = false;
    }

    public void OnClickSignUp()
    {
        P_SignUp.Req req = new P_SignUp.Req()
        {
            accountid = "guest",
        };

        // Only the upgrade-required result is handled here. The popup's button opens an app store
        // page.
        NetInterfaceApi.instance.signUp(req, pRes =>
        {
            if (pRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
            {
                Popup.OneButton o = new Popup.OneButton()
                {
                    Title = "UI_VersionUpdate ",
                    Message = "Sys_popup_versionUpdate",
                    Monetary = null,
                    FirstBtn_Txt = "UI_Confirm",
                };
                o.Popup(delegate (bool ok)
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                });
                PopupManager.Instance.Push(o, true);
            }
        });
    }

    public void OnMatchSuccess()
    {
        if (null != matchingUI)
        {
            // Signals completion to the matching UI's Animator through its Matching_Comp bool.
            Animator ani = matchingUI.GetComponent<Animator>();
            ani.SetBool("Matching_Comp", true);
        }
    }

    public void CancelMatchBtn()
    {
        try
        {
            // A WebException from stopping is printed and swallowed, so the lobby highlights are
            // still restored. The matching UI itself is hidden by Update once the client stops
            // matching.
            GLClient.instance.StopMatchmaking();
        }
        catch(System.Net.WebException e)
        {
            print(e);
        }

        UILobby lobby = UILobby.instance;
        foreach (GameObject value in lobby.highlight)
        {
            value.SetActive(true);
        }
    }

}
