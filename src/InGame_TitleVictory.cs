/*
 * Shows the winner mark with the given name in the text, or only the defeat mark; nothing here
 * hides either again.
 */
using UnityEngine;

public class InGame_TitleVictory : MonoBehaviour
{
    public UnityEngine.UI.Image imgWinnerMark;
    public UnityEngine.UI.Text txtWinnnerName;
    public UnityEngine.UI.Image imgDefeatMark;

    public void ShowWinner(string pWinnerName)
    {
        txtWinnnerName.text = pWinnerName;

        imgWinnerMark.gameObject.SetActive(true);
        txtWinnnerName.gameObject.SetActive(true);
    }

    public void ShowDefeat(string pWinnerName)
    {
        imgDefeatMark.gameObject.SetActive(true);
    }
}
