/*
 * Shows a looping preview of one skill attack on the table. Show(true) reveals the table and
 * panel, and DoAction builds a fresh character from GameManager.GetRandomCharacterInfo(player). It
 * places the character on the battleTeam side, moves it and the ball hierarchy onto the PREVIEW
 * layer, and fires the first attack. Each TIME2LATE ball event calls PlayAttack again, so the
 * attack repeats while the preview is open. Show(false), OnCancelClick and OnDestroy remove the
 * character.
 */
using UnityEngine;
using UnityEngine.UI;
using Network.Packet;

public class SkillPreviewUi : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake registers itself and later ones leave it unchanged. OnDestroy
    /// clears it only when this component is the registered one.
    /// </summary>
    public static SkillPreviewUi instance = null;
    private TableTemplate _table;
    private BallManager _ballMgr;
    private Character _testChar;
    private bool _isPlaying;
    public RectTransform Panel_SkillPreview;
    public string player = "yuna";
    private float _ballSpeed = 1f;
    public TEAM battleTeam = TEAM.A;

    public Skill cur_skill = new Skill();
    public EquipSkillCtg equipSkillCtg = EquipSkillCtg.NB_SKILL_SLOT_01;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnDestroy()
    {
        // Destroys the preview character before the singleton reference is cleared.
        InitChar();
        if (instance == this)
            instance = null;
    }

    private void DoAction()
    {
        _table = TableTemplate.instance;
        _ballMgr = BallManager.instance;

        CharacterInfo currentCharacter = GameManager.GetRandomCharacterInfo(player);

        // Clears any previous preview character, so repeated Show(true) calls never leave two on
        // the table.
        InitChar();
        _testChar = Character.Create(null);
        if (_testChar != null)
        {
            // 스킬 미리보기 화면은 전투 중이 아니기 때문에, 별도로 동기화 해줌.
            _testChar.level = currentCharacter.grade;
            _testChar.SetCostume(currentCharacter.char_id, currentCharacter.costume_head, currentCharacter.costume_body);
            _testChar.SetRacket(currentCharacter.racket_id);

            // Parents under the left character slot of the chosen team, then resets the local
            // transform so the character sits exactly on that slot.
            _testChar.transform.SetParent(battleTeam == TEAM.A ? _table.A_Left_Char : _table.B_Left_Char);
            _testChar.transform.localScale = Vector3.one;
            _testChar.transform.localPosition = Vector3.zero;
            _testChar.transform.localRotation = Quaternion.identity;

            _ballMgr.SetSkillBall(currentCharacter.char_id);
            // Plain assignment replaces any earlier timing handler on the shared BallManager with
            // this preview's.
            _ballMgr.onTimingChange = OnBallTimingChange;
            _testChar.SetState(CharacterBase.STATE.IDLE);

            // The true argument includes inactive children, so every object under the character
            // and the ball moves to the PREVIEW layer.
            int layer = LayerMask.NameToLayer("PREVIEW");

            ArrayUtil.ForEach(_testChar.gameObject.GetComponentsInChildren<Transform>(true), (x) =>
            {
                x.gameObject.layer = layer;
            });

            ArrayUtil.ForEach(_ballMgr.gameObject.GetComponentsInChildren<Transform>(true), (x) =>
            {
                x.gameObject.layer = layer;
            });

            PlayAttack();
        }
    }

    private void InitChar()
    {
        if (_testChar != null)
        {
            Destroy(_testChar.gameObject);
            _testChar = null;
        }
    }
    private void OnBallTimingChange(BALL_STATE ballState)
    {
        switch (ballState)
        {
            case BALL_STATE.TIME2START:
                _isPlaying = true;
                break;
            case BALL_STATE.TIME2MOVE:
                break;
            case BALL_STATE.TIME2DECISION1:
                break;
            case BALL_STATE.TIME2DECISION2:
                break;
            case BALL_STATE.TIME2LATE:
                // Starts the next attack once the ball reaches its late timing, which keeps the
                // preview looping.
                PlayAttack();
                _isPlaying = false;
                break;
        }
    }

    public void PlayAttack()
    {
        if (_testChar != null)
        {
            string keyName = PlayerAnimation(equipSkillCtg);
            int key_num = cur_skill.ani_num;
            string animName = _testChar.Attack(keyName, key_num);
            // The ball type is the character id when the returned animation name contains that id,
            // and "normal" otherwise. The ball always travels from team A's centre to team B's
            // centre at _ballSpeed with a PERFECT judgement.
            _ballMgr.AttackBallReady(TEAM.A, (animName.IndexOf(_testChar.char_Id) >= 0 ? _testChar.char_Id : "normal"), animName,
                _table.GetAtkPosition(TEAM.A, P_POSITION.CENTER),
                _table.GetAtkPosition(TEAM.B, P_POSITION.CENTER),
                _ballSpeed, JUDGEMENT.PERFECT);
        }
    }

    public string PlayerAnimation(EquipSkillCtg equipSkillCtg)
    {
        string keyName = string.Empty;
        // Random.Range with int bounds excludes 3, so the suffix is one of the three entries. For
        // example, NF_SKILL_SLOT_02 with index 1 gives "forehand_perfect". Serve slots and DmSkill
        // ignore the suffix.
        string[] dirs = { "_chance", "_perfect", "_chancesmash" };
        string chance = dirs[UnityEngine.Random.Range(0, 3)];
        if (equipSkillCtg == EquipSkillCtg.SF_SKILL_SLOT)
        {
            keyName = "forehand_serve";
        }
        else if (equipSkillCtg == EquipSkillCtg.SB_SKILL_SLOT)
        {
            keyName = "backhand_serve";
        }
        else if (equipSkillCtg == EquipSkillCtg.NF_SKILL_SLOT_01 || equipSkillCtg == EquipSkillCtg.NF_SKILL_SLOT_02)
        {
            keyName = "forehand" + chance;
        }
        else if (equipSkillCtg == EquipSkillCtg.NB_SKILL_SLOT_01 || equipSkillCtg == EquipSkillCtg.NB_SKILL_SLOT_02)
        {
            keyName = "backhand" + chance;
        }
        else if (equipSkillCtg == EquipSkillCtg.DmSkill)
        {
            keyName = "forehand_chanceperfect";
        }
        // Any other category returns an empty key name.
        return keyName;
    }

    public void OnCancelClick()
    {
        Show(false);
    }

    /// <summary>
    /// Does nothing if no instance has registered. Showing rebuilds the character, and hiding only
    /// destroys it.
    /// </summary>
    static public void Show(bool bshow = true)
    {
        if (instance != null)
        {
            if (bshow)
            {
                if (TableTemplate.instance != null)
                {
                    TableTemplate.instance.ShowTable();
                }

                instance.DoAction();

                var rectTransform = instance.Panel_SkillPreview;
                if (rectTransform != null)
                {
                    rectTransform.gameObject.SetActive(true);
                }
            }
            else
            {
                if (TableTemplate.instance != null)
                {
                    TableTemplate.instance.HideTable();
                }

                instance.InitChar();

                var rectTransform = instance.Panel_SkillPreview;
                if (rectTransform != null)
                {
                    rectTransform.gameObject.SetActive(false);
                }
            }
        }
    }
}
