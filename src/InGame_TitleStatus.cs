/*
 * Shows serve, rally and chance messages as UI images. ShowTitle flashes an image briefly and
 * hides it, while the serve caster/receiver, rally and chance start messages stay up until
 * HideServeMsg or ClearMsg. ClearMsg, also run on disable, stops the running coroutines and hides
 * all seven images.
 */
using UnityEngine;
using System.Collections;

public class InGame_TitleStatus : MonoBehaviour
{
    public UnityEngine.UI.Image imgServeCaster;
    public UnityEngine.UI.Image imgServeReciver;
    public UnityEngine.UI.Image imgServeStart;
    public UnityEngine.UI.Image imgPowerRally;
    public UnityEngine.UI.Image imgChanceStart;
    public UnityEngine.UI.Image imgChacnePerfect;
    public UnityEngine.UI.Image imgChanceShot;

    public void OnDisable()
    {
        ClearMsg();
    }

    public void ShowServeCaster()
    {
        StartCoroutine(ShowLoop(imgServeCaster));
    }

    public void ShowServeReciver()
    {
        StartCoroutine(ShowLoop(imgServeReciver));
    }

    public void HideServeMsg() 
    {
        imgServeCaster.gameObject.SetActive(false);
        imgServeReciver.gameObject.SetActive(false);
    }

    public void ShowServeStart()
    {
        StartCoroutine(ShowTitle(imgServeStart));
    }

    public void ShowRally()
    {
        imgPowerRally.gameObject.SetActive(true);
    }

    public void ShowChanceStart()
    {
        imgChanceStart.gameObject.SetActive(true);
    }

    public void ShowChancePerfect()
    {
        StartCoroutine(ShowTitle(imgChacnePerfect));
    }

    public void ShowChanceShot()
    {
        StartCoroutine(ShowTitle(imgChanceShot));
    }

    public void ClearMsg()
    {
        // Stopped first so no pending coroutine toggles an image once the clear is done.
        StopAllCoroutines();
        imgServeCaster.gameObject.SetActive(false);
        imgServeReciver.gameObject.SetActive(false);
        imgServeStart.gameObject.SetActive(false);
        imgPowerRally.gameObject.SetActive(false);
        imgChanceStart.gameObject.SetActive(false);
        imgChacnePerfect.gameObject.SetActive(false);
        imgChanceShot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits 25 real-time steps of 0.01 s, but each takes at least one frame, so at 60 fps the
    /// image stays about 25 × 16.7 ms ≈ 0.42 s.
    /// </summary>
    IEnumerator ShowTitle(UnityEngine.UI.Image pImage)
    {
        pImage.gameObject.SetActive(true);

        for (int i = 0; i < 25; i++)
        {
            yield return new WaitForSecondsRealtime(0.01f);
        }

        pImage.gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Only shows the image; the loop just waits, scaled by Time.timeScale, and never hides it.
    /// </summary>
    IEnumerator ShowLoop(UnityEngine.UI.Image pImage)
    {
        pImage.gameObject.SetActive(true);
        for (int i = 0; i < 25; i++)
        {            
            yield return new WaitForSeconds(0.01f);
        }
    }
}
