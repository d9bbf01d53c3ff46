using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// TipGuide 오브젝트의 위치 자동 보정.
/// - 타겟이 움직이는 오브젝트일때 타겟 오브젝트의 이름을 찾아서 지속적으로 위치를 조정.
/// </summary>
public class GuideButtonDetector : MonoBehaviour
{
    /// <summary> 현재 씬이 변경된 상태일때 원하는 UI 요소를 검출할 수 없다면 타겟 이름을 알려줄것. </summary>
    public string targetName;

    /// <summary>
    /// 타겟이 되는 UI 오브젝트의 Transform.
    /// </summary>
    [HideInInspector]
    public Transform targetObject;

    /// <summary>
    /// GuideManager로부터 캔버스를 가져오면, 타겟 오브젝트가 없을때 이 객체로부터 타겟을 검출함.
    /// </summary>
    private GameObject canvas;

    /// <summary>
    /// GuideButtonDetecter를 초기화 함.
    /// </summary>
    private void Awake()
    {
        // 타겟 오브젝트를 검색함.
        TracePos();

        // 대상 오브젝트가 있으면 위치를 일치시킴.
        if (targetObject != null)
        {
            // Snaps to the target right away so the marker does not appear at its prefab position
            // for the first frame.
            gameObject.transform.position = targetObject.position;
        }
    }


    /// <summary>
    /// Left empty; all setup happens in Awake.
    /// </summary>
    private void Start()
    {
        
    }


    /// <summary>
    /// 화살표를 갱신함.
    /// </summary>
    private void LateUpdate()
    {
        // 타겟이 없다면 다시 검색함.
        if (targetObject == null)
            TracePos();

        // 대상 오브젝트가 있으면 위치를 일치시킴.
        if (targetObject != null && !GameUtil.Equal(targetObject.position, gameObject.transform.position))
        {
            // Follows the target every frame after layout and animation have run, so the marker
            // keeps pace with moving elements; the position is written only when it actually
            // differs.
            gameObject.transform.position = targetObject.position;
        }
    }


    /// <summary>
    /// 설정된 타겟의 이름으로 타겟 오브젝트를 찾음.
    /// </summary>
    private void TracePos()
    {
        // 이름이 설정되지 않은경우 추적하지 않음.
        if (string.IsNullOrEmpty(targetName))
            return;

        // The number of ';'-separated parts picks the search: one name under the main canvas,
        // "UiId;child", or "UiId;container;child".
        string[] targetObjects = targetName.Split(';');

        if (targetObjects.Length == 1)  // Canvas 아래에 있는 오브젝트의 경우.
        {
            // 캔버스를 가져옴.
            canvas = GuideManager.mainCanvas.gameObject;

            if (canvas != null)
            {
                // 타겟 이름을 조회함.
                RectTransform[] childArr = canvas.GetComponentsInChildren<RectTransform>();
                if (childArr != null)
                {
                    // Matches on exact name; the first hit in hierarchy order wins, and with no
                    // hit targetObject stays null, so LateUpdate searches again next frame.
                    targetObject = ArrayUtil.Find(childArr, x => (x.name == targetName));
                }
            }
        }
        else if (targetObjects.Length == 2) // UI 캔버스 아래에 있는 UI 오브젝트의 경우.
        {
            // UI 아이디를 검색함.
            try
            {
                // Enum.Parse throws when the first part is not a UiId name; the catch below
                // swallows that and the search is simply repeated next frame.
                UiId uiID = (UiId)System.Enum.Parse(typeof(UiId), targetObjects[0]);

                // UI를 캐싱에서 가져옴.
                UiCtrl ui = UIManager.instance.GetUi(uiID);

                if (ui != null)
                {
                    // 하위 컴포넌트를 검색함.
                    RectTransform[] rectTransArr = ui.GetComponentsInChildren<RectTransform>(true);
                    if (rectTransArr != null)
                    {
                        targetObject = ArrayUtil.Find(rectTransArr, x => x.name == targetObjects[1]);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        else if (targetObjects.Length == 3) // UI 캔버스 아래에 있는 UI 오브젝트의 하위에 있는 UI 오브젝트의 경우.
        {
            // UI 아이디를 검색함.
            try
            {
                UiId uiID = (UiId)System.Enum.Parse(typeof(UiId), targetObjects[0]);

                // UI를 캐싱에서 가져옴.
                UiCtrl ui = UIManager.instance.GetUi(uiID);

                if (ui != null)
                {
                    // 하위 컴포넌트를 검색함.
                    RectTransform[] rectTransArr = ui.GetComponentsInChildren<RectTransform>();

                    Transform target = null;

                    // 타겟 컨테이너를 검색함.
                    if (rectTransArr != null)
                    { 
                        target = ArrayUtil.Find(rectTransArr, x => x.name == targetObjects[1]);
                    }

                    if (target != null)
                    {
                        // 또다른 하위 컴포넌트를 검색함.
                        RectTransform[] rectTransArr2 = target.GetComponentsInChildren<RectTransform>();
                        if (rectTransArr2 != null)
                        {
                            // 버튼 이름으로 대상을 조회함.
                            targetObject = ArrayUtil.Find(rectTransArr2, x => x.name == targetObjects[2]);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
