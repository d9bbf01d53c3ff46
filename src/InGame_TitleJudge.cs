/*
 * Drives the on-screen judgement feedback: ShowJudge hides every judge effect and both up/down
 * markers, then enables the one effect for the given judgement and, for a buff or nerf, the
 * matching marker. AcitveSound works the same way on the separate sound objects. Start hides both
 * sets so nothing shows before the first judgement, and null checks let any serialized reference
 * be left unassigned.
 */
using UnityEngine;
using System.Collections;

public class InGame_TitleJudge : MonoBehaviour
{
    [Header("judge effect")]
    public GameObject badGroup;
    public GameObject goodGroup;
    public GameObject greatGroup;
    public GameObject perfectGroup;

    [Header("judge effect_sound")]
    public GameObject failGroup_sound;
    public GameObject badGroup_sound;
    public GameObject goodGroup_sound;
    public GameObject greatGroup_sound;
    public GameObject perfectGroup_sound;

    [Header("judge up/down")]
    public GameObject judgeUp;
    public GameObject judgeDown;

    /// <summary>
    /// Counts ShowJudge calls with PERFECT, GREAT, GOOD or BAD; any other judgement shows no effect
    /// and adds nothing, and nothing in this class resets it.
    /// </summary>
    public int strokeCount = 0;

    void Start()
    {
        ResetJudgeNotice();
        DeActiveJudgeSound();
    }

    public void ResetJudgeNotice()
    {
        if (badGroup)
            badGroup.SetActive(false);
        if (goodGroup)
            goodGroup.SetActive(false);
        if (greatGroup)
            greatGroup.SetActive(false);
        if (perfectGroup)
            perfectGroup.SetActive(false);
        if (judgeUp)
            judgeUp.SetActive(false);
        if (judgeDown)
            judgeDown.SetActive(false);
    }

    private void DeActiveJudgeSound()
    {
        if (failGroup_sound)
            failGroup_sound.SetActive(false);
        if (badGroup_sound)
            badGroup_sound.SetActive(false);
        if (goodGroup_sound)
            goodGroup_sound.SetActive(false);
        if (greatGroup_sound)
            greatGroup_sound.SetActive(false);
        if (perfectGroup_sound)
            perfectGroup_sound.SetActive(false);
    }

    public void ShowJudge(JUDGEMENT pJudge, JUDGE_FACT buffOrNurf)
    {
        // Clearing first leaves at most one effect and one marker visible after each call, even
        // when judgements arrive faster than they would hide.
        ResetJudgeNotice();

        if (pJudge == JUDGEMENT.PERFECT)
        {
            strokeCount++;
            if (perfectGroup)
                perfectGroup.SetActive(true);
        }
        else if (pJudge == JUDGEMENT.GREAT)
        {
            strokeCount++;
            if (greatGroup)
                greatGroup.SetActive(true);
        }
        else if (pJudge == JUDGEMENT.GOOD)
        {
            strokeCount++;
            if (goodGroup)
                goodGroup.SetActive(true);
        }
        else if (pJudge == JUDGEMENT.BAD)
        {
            strokeCount++;
            if (badGroup)
                badGroup.SetActive(true);
        }

        // Any JUDGE_FACT other than BUFF or NERF leaves both markers hidden.
        if (buffOrNurf == JUDGE_FACT.BUFF)
        {
            if (judgeUp)
                judgeUp.SetActive(true);
        }
        else if (buffOrNurf == JUDGE_FACT.NERF)
        {
            if (judgeDown)
                judgeDown.SetActive(true);
        }
    }

    public void AcitveSound(JUDGEMENT pJudge)
    {
        // Deactivating first means a repeat of the same judgement switches its object off and on,
        // so its enable logic runs again.
        DeActiveJudgeSound();

        if (pJudge == JUDGEMENT.PERFECT)
        {
            if (perfectGroup_sound)
                perfectGroup_sound.SetActive(true);
        }
        else if (pJudge == JUDGEMENT.GREAT)
        {
            if (greatGroup_sound)
                greatGroup_sound.SetActive(true);
        }
        else if (pJudge == JUDGEMENT.GOOD)
        {
            if (goodGroup_sound)
                goodGroup_sound.SetActive(true);
        }
        else if (pJudge == JUDGEMENT.BAD)
        {
            if (badGroup_sound)
                badGroup_sound.SetActive(true);
        }
        else
        {
            // Any judgement other than the four above falls through to the fail sound.
            if (failGroup_sound)
                failGroup_sound.SetActive(true);
        }
    }

    /// <summary>
    /// Pops an object in from half scale, 100 units below its parent's origin, moving 25% of the
    /// remaining gap each step for 25 steps, then hides it; after 25 steps the offset is 100 ×
    /// 0.75^25 ≈ 0.075 units.
    /// </summary>
    IEnumerator ShowJudge(GameObject pJudgeObject)
    {
        pJudgeObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        pJudgeObject.transform.localPosition = new Vector3(0.0f, -100.0f, 0.0f);
        pJudgeObject.gameObject.SetActive(true);

        for (int i = 0; i < 25; i++)
        {
            pJudgeObject.transform.localPosition = Vector3.Lerp(pJudgeObject.transform.localPosition, Vector3.zero, 0.25f);
            pJudgeObject.transform.localScale = Vector3.Lerp(pJudgeObject.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), 0.25f);
            // Real-time waits keep it running when Time.timeScale is 0, and each wait lasts at
            // least a frame, so the total length follows the frame rate.
            yield return new WaitForSecondsRealtime(0.01f);
        }

        pJudgeObject.gameObject.SetActive(false);

        yield break;
    }
}
