/*
 * Test scene that spawns one character and lets four dropdowns switch its animation state, head
 * mesh, body mesh and face animation. Start creates the character, fills each dropdown and applies
 * a first choice through the same On*Change handlers the dropdowns call, so setup and user picks
 * share one path. After every head change the face list is rebuilt from the character's face_anim.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationTestManager : MonoBehaviour
{
    TableTemplate _table;
    CameraMamanger _cameraMgr;

    CharacterBase _testChar;

    Animation _animation;
    Camera _mainCam;

    public Dropdown drop_animation;
    public Dropdown drophead;
    public Dropdown dropBody;
    public Dropdown dropface;

    public string player = "yuna";

    public SkinnedMeshRenderer[] head;
    public SkinnedMeshRenderer[] body;

    public bool isLobby = false;

    void Start()
    {
        Singleton<GameManager>.instance.SingleTonInit();

        _table = FindObjectOfType<TableTemplate>();
        _cameraMgr = FindObjectOfType<CameraMamanger>();

        _table.HideTable();

        // Character id and racket come from this info, while head and body come from the inspector
        // arrays, so head and body must each hold at least one entry.
        CharacterInfo characterInfo = GameManager.GetRandomCharacterInfo(player);

        // isLobby picks LobbyCharacter, which takes the player name; otherwise a Character is
        // parented under the table's A_Left_Char slot.
        if (isLobby)
        {
            _testChar = LobbyCharacter.Create(null, player);
        }
        else
        {
            _testChar = Character.Create(null);
            _testChar.transform.SetParent(_table.A_Left_Char);
        }

        _testChar.SetCharacter(characterInfo.char_id, false);
        _testChar.SetHead(head[0]);
        _testChar.SetBody(body[0]);
        _testChar.SetRacket(characterInfo.racket_id);

        _mainCam = _cameraMgr.GetComponent<Camera>();

        _testChar.transform.LookAt(_mainCam.transform);

        drop_animation.options.Clear();
        int startidx = -1;
        // Option text is each enum name, which OnAniChange parses back into the value, so the
        // options follow the enum's declared order.
        foreach (CharacterBase.STATE state in System.Enum.GetValues(typeof(CharacterBase.STATE)))
        {
            drop_animation.options.Add(new Dropdown.OptionData(state.ToString()));
            if (state == CharacterBase.STATE.IDLE)
            {
                startidx = drop_animation.options.Count - 1;
            }
        }

        // If the enum has no IDLE value, startidx stays -1 and OnAniChange returns without doing
        // anything.
        OnAniChange(startidx);

        drophead.options.Clear();
        int index_head = -1;
        ArrayUtil.ForEach<SkinnedMeshRenderer>(head
        , (x) =>
        {
            drophead.options.Add(new Dropdown.OptionData(x.name));
        }
        );
        // Starts on the last head, for example index 2 with three heads, which replaces the
        // head[0] set above.
        index_head = drophead.options.Count - 1;
        OnHeadChange(index_head);

        dropBody.options.Clear();
        int index_Body = -1;
        ArrayUtil.ForEach<SkinnedMeshRenderer>(body
        , (x) =>
        {
            dropBody.options.Add(new Dropdown.OptionData(x.name));
        }
        );
        index_Body = dropBody.options.Count - 1;
        OnBodyChange(index_Body);

        SettingFace();
    }

    public void OnAniChange(int idx)
    {
        if (idx < 0)
        {
            return;
        }
        drop_animation.value = idx;

        if (_testChar != null)
        {
            CharacterBase.STATE state = (CharacterBase.STATE)System.Enum.Parse(typeof(CharacterBase.STATE), drop_animation.options[drop_animation.value].text);

            _testChar.SetState(state);
        }

    }

    public void OnHeadChange(int idx)
    {

        if (idx < 0)
            return;
        drophead.value = idx;

        if (_testChar != null)
        {
            _testChar.SetHead(head[idx]);
        }
        // face_anim is read again here, so the face dropdown lists the clips the character has
        // after the head swap.
        SettingFace();

    }

    public void OnBodyChange(int idx)
    {

        if (idx < 0)
            return;
        dropBody.value = idx;

        if (_testChar != null)
        {
            _testChar.SetBody(body[idx]);
        }
    }

    public void OnFaceChange(int idx)
    {
        if (idx < 0)
            return;
        dropface.value = idx;

        var animName = dropface.options[dropface.value].text;

        if (_testChar != null)
        {
            _testChar.faceAnimation(animName);
        }
    }

    /// <summary>
    /// Rebuilds the face dropdown from the clip names in face_anim and selects the last one; with
    /// no clips the index is -1 and no face animation plays. It reads _testChar without a null
    /// check, so it must run after Start has created the character.
    /// </summary>
    void SettingFace()
    {
        dropface.options.Clear();
        int index = -1;
        if(_testChar.face_anim != null)
        {
            foreach (AnimationState state in _testChar.face_anim) 
            {
                dropface.options.Add(new Dropdown.OptionData(state.clip.name));
            }
        }

        
        index = dropface.options.Count - 1;
        OnFaceChange(index);

    }
}
