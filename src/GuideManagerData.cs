using UnityEngine;


/// <summary>
/// 가이드 설정.
/// </summary>
[System.Serializable]
public class GuideCondition
{
    /// <summary> 이 페이즈가 선행할 페이즈 이름들(;로 구분됨) </summary>
    public string preCompletePhaseName;

    /// <summary> 이 페이즈가 무시되어야 하는 페이즈의 이름들(';' 형식으로 나열됨.). </summary>
    public string ignoredByCompletePhaseName;

    /// <summary> 자동으로 모드가 발동되면서 실행 할 지를 정함.(true = 자동으로 발동되어 작동) </summary>
    public bool autoMode;

    /// <summary> 해당 가이드를 진행할때 현재 UI 메뉴에서 진행하지 못하고 해당 UI 메뉴를 새로운 대상으로 지정하고자 할때 지정하는 대상 메뉴. </summary>
    public UiId requestUi = UiId.Invalid;
}


/// <summary>
/// 가이드 Action 객체.
/// </summary>
[System.Serializable]
public class GuideAction
{
    /// <summary> 언제 실행할 건지를 설정. (화면이 터치될때, 화면이 터치되고 해제될때, 항상) </summary>
    public GuideActionTime when;

    /// <summary> 액션에 연결된 콜백. </summary>
    public System.Action sendCallback
    {
        // Held as a property rather than a field, so it is not one of the fields Unity serializes
        // and must be set again after loading.
        get;
        set;
    }

    /// <summary> GuideActionPool에서 포인터로 자신을 알 수 있도록 만든 key </summary>
    public uint idx;

    /// <summary> 액션 형태를 정함. </summary>
    public GuideActionKind action;

    /// <summary> 액션 진행 인자 </summary>
    public string param;

    /// <summary> 액션 진행으로 제거할지를 정함. </summary>
    public bool done;

    /// <summary> 액션 정보로 초기화</summary>
    public GuideAction(GuideActionKind action, string param = null, System.Action sendCallback = null )
	{
        // A GuideAction built this way keeps idx at 0; only the pool hands out nonzero indices.
        SetGuideAction(action, param, sendCallback);
    }

    /// <summary> 풀 인덱스로 초기화</summary>
    public GuideAction(uint idx)
    {
        // Used by the pool; action, param and callback are filled in later by SetGuideAction.
        this.idx = idx;
    }

    /// <summary> 액션 정보를 문자열로 출력</summary>
    public override string ToString()
    {
        return "{action=" + action + " param=" + param + " done=" + done + " }";
    }

    /// <summary>
    /// Action 재정의.
    /// </summary>
    public void SetGuideAction(GuideActionKind action, string param = null, System.Action sendCallback = null)
    {
        this.action = action;
        this.param = param;
        // Overwrites every field, including a null callback, so a reused pooled action carries no
        // state from its previous use; done is not reset here.
        this.sendCallback = sendCallback;
    }
}


/// <summary>
/// 가이드의 기본 설정.
/// </summary>
[System.Serializable]
public class GuideSetting
{
    /// <summary> 가이드 이름 </summary>
    public string name;

    /// <summary> 각 가이드별 시작 조건들 </summary>
    public GuideCondition conditions;
}


/// <summary>
/// 가이드 정보.
/// </summary>
public class GuideInfo
{
    /// <summary> 미션 이름 </summary>
    public string name;

    /// <summary> 활성 여부 </summary>
    public bool enable;

    /// <summary> 초기화 여부 </summary>
    public bool created;

    /// <summary> 각 가이드별 시작 조건들 </summary>
    public GuideCondition conditions;

    /// <summary> GuidePhase name : 선행이 될 미션 이름 리스트 </summary>
    public string[] preCompletePhaseNames;

    /// <summary> GuidePhase name : 이 단계가 체크될시 무시되어야할 미션 이름 리스트 </summary>
    public string[] ignoredByCompletePhaseNames;

    /// <summary> 해당 가이드 페이즈의 조건 평가 함수(달성여부/시스템 락 상황에 따른 처리 여부) </summary>
    public ConditionCallback conditionCallback;

    /// <summary> 해당 가이드 페이즈의 내부 컨텐츠 생성 함수 </summary>
    public CreateCallback createCallback;

    /// <summary> 설정으로부터 데이터를 읽어서 초기화</summary>
    public GuideInfo(GuideSetting ts, ConditionCallback conditionCallback, CreateCallback createCallback)
    {
        // The setting's conditions and both split strings must be non-null, otherwise SetGuideInfo
        // throws.
        SetGuideInfo(ts, conditionCallback, createCallback);
    }

	/// <summary>
	/// 가이드 정보 재정의.
	/// </summary>
    public void SetGuideInfo(GuideSetting ts, ConditionCallback conditionCallback, CreateCallback createCallback)
    {
        this.name = ts.name;
        // Shares the same GuideCondition object as the setting rather than copying it.
        this.conditions = ts.conditions;

        this.conditionCallback = conditionCallback;
        this.createCallback = createCallback;

        // 시작에 필요한 미션들에 대한 배열화
        preCompletePhaseNames = conditions.preCompletePhaseName.Split(';');

        // 완료시 무시되어야 할 미션 배열화
        ignoredByCompletePhaseNames = conditions.ignoredByCompletePhaseName.Split(';');
    }
}
