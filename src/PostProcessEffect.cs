/*
 * Drives an FxPro post-processing component. SetActive switches lens curvature, depth of field and
 * bloom through one command per effect, and turns the whole component off once all three are off.
 * SetClimax moves lens curvature power and focal length multiplier between rest and climax values.
 * It does this either at once or blended in LateUpdate over GlobalVariable.climaxChangeDuration.
 * PostProccessControl and PostProccessPause start and pause two number tweens on the
 * depth-of-field values. The static instance holds the first component to wake and is cleared when
 * that one is destroyed.
 */
using UnityEngine;

// 블룸, Lens Distortion, 포커스 등 다양한 효과 지원
[RequireComponent(typeof(FxPro))]
public class PostProcessEffect : MonoBehaviour
{
    public static PostProcessEffect instance = null;

    /// <summary>
    /// Climax values (target) and rest values (init) for lens curvature power and focal length
    /// multiplier; SetClimax and LateUpdate move between these pairs.
    /// </summary>
    private float _targetDistortion = 1.1f;
    private float _targetDepthOfField = 0.5f;
    private float _initDistortion = 1.0f;
    private float _initDepthOfField = 0.01f;
    /// <summary>
    /// Seconds since the last animated SetClimax, counted in unscaled time.
    /// </summary>
    private float _elapsedTime;
    private bool _isChange;
    private bool _isClimax;
    public FxPro layer;
    public GameObject focusEffect;

    EANumberTween tween_focalLengthMultiplier;
    EANumberTween tween_DOFBlurSize;

    public float max_time = 0.2f;

    /// <summary>
    /// One command per PPEffectSettings index, filled in Awake.
    /// </summary>
    private PostProcessCommand[] settings = new PostProcessCommand[PPEffectSettings.max];

    public static class PPEffectSettings
    {
        public const int lensDistortion = 0;
        public const int depthOfField = 1;
        public const int bloom = 2;
        public const int max = 3;
    }
    
    public class PostProcessCommand
    {
        System.Action<bool> command;
        bool _active;

        public PostProcessCommand(System.Action<bool> func)
        {
            command = func;
        }

        /// <summary>
        /// The setter pushes the value to FxPro through the command and caches it; the getter only
        /// returns the cached flag, not the live FxPro state.
        /// </summary>
        public bool active
        {
            get { return _active; }
            set
            {
                if (command != null)
                {
                    command(value);
                }
                _active = value;
            }
        }
    }

    void Awake()
    {
        // Only the first instance is kept.
        if (instance == null)
            instance = this;
        layer = GetComponent<FxPro>();

        settings[PPEffectSettings.lensDistortion] = new PostProcessCommand((bool active) => { layer.LensCurvatureEnabled = active; });
        settings[PPEffectSettings.depthOfField] = new PostProcessCommand((bool active) => { layer.DOFEnabled = active; });
        settings[PPEffectSettings.bloom] = new PostProcessCommand((bool active) => { layer.BloomEnabled = active; });
    }

    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    // 옵션에 따라 포스트 프로세스 효과를 On/Off한다.
    public void SetActive(int effect, bool bActive)
    {
        // An index outside 0 to 2 throws IndexOutOfRangeException before the null check is
        // reached.
        if(settings[effect] != null)
        {
            settings[effect].active = bActive;
        }

        bool allDeActive = true;

        // Reads every entry's cached flag; all three entries are created in Awake, so this needs
        // Awake to have run.
        ArrayUtil.ForEach(settings, (s) =>
        {
            if (s.active)
                allDeActive = false;
        });

        // 포스트 프로세스가 모두 꺼진 채로 있으면 카메라 렌더링 비용이 늘기에 모두 꺼져있으면 해당 컴포넌트를 꺼버린다
        if (allDeActive)
            layer.enabled = false;
        else if (!layer.enabled)
            layer.enabled = true;
    }

    void LateUpdate()
    {
        if (_isChange)
        {
            // Unscaled time keeps the blend at the same pace when Time.timeScale is changed or is
            // zero.
            _elapsedTime += Time.unscaledDeltaTime;

            if (_isClimax)
            {
                // 클라이맥스 발동
                if (layer != null)
                {
                    // Example: with a duration of 0.5 s and 0.25 s elapsed, t is 0.5, giving lens
                    // curvature 1.05 and a focal length multiplier of 0.255.
                    layer.LensCurvaturePower = Mathf.Lerp(_initDistortion, _targetDistortion, Mathf.Clamp01(_elapsedTime / GlobalVariable.climaxChangeDuration));
                    layer.DOFParams.FocalLengthMultiplier = Mathf.Lerp(_initDepthOfField, _targetDepthOfField, Mathf.Clamp01(_elapsedTime / GlobalVariable.climaxChangeDuration));
                }
            }
            else
            {
                // 클라이맥스 해제
                if (layer != null)
                {
                    layer.LensCurvaturePower = Mathf.Lerp(_targetDistortion, _initDistortion, Mathf.Clamp01(_elapsedTime / GlobalVariable.climaxChangeDuration));
                    layer.DOFParams.FocalLengthMultiplier = Mathf.Lerp(_targetDepthOfField, _initDepthOfField, Mathf.Clamp01(_elapsedTime / GlobalVariable.climaxChangeDuration));
                }
            }

            // The frame that passes the duration has already clamped t to 1, so the final values
            // land exactly on the endpoint.
            if (_elapsedTime > GlobalVariable.climaxChangeDuration)
                _isChange = false;

            if (layer != null)
                layer.OnValidate();
        }
    }

    // 클라이맥스 효과 On/Off
    public void SetClimax(bool isOn, bool isImmediate = false)
    {
        // Asking for the current state does nothing, so a running blend is not restarted.
        if (_isClimax != isOn)
        {
            _isClimax = isOn;

            if (focusEffect != null)
                focusEffect.SetActive(_isClimax);

            if (isImmediate)
            {
                // 바로 설정
                if (_isClimax)
                {
                    // 클라이맥스 발동
                    if (layer != null)
                    {
                        layer.LensCurvaturePower = _targetDistortion;
                        layer.DOFParams.FocalLengthMultiplier = _targetDepthOfField;
                    }
                }
                else
                {
                    // 클라이맥스 해제
                    if (layer != null)
                    {
                        layer.LensCurvaturePower = _initDistortion;
                        layer.DOFParams.FocalLengthMultiplier = _initDepthOfField;
                    }
                }

                if (layer != null)
                    layer.OnValidate();
            }
            else
            {
                // 블러 타임
                _elapsedTime = 0f;
                // A switch during a running blend restarts from the opposite endpoint rather than
                // from the value reached, because LateUpdate lerps between fixed values.
                _isChange = true;
            }
        }
    }

    public void PostProccessControl(bool isActive)
    {
        float init = 0.01f;
        float target = 0.99f;

        float init2 = 0.5f;
        float target2 = 2f;
        
        // Both tweens start on every call; when isActive is false, they run without an update
        // handler, and the values are set straight to their starting points instead.
        tween_focalLengthMultiplier = EANumberTween.Start(init, target, init / 100f, max_time);
        tween_DOFBlurSize = EANumberTween.Start(init2, target2, target2 / 100f, max_time);


        if (isActive)
        {
            tween_focalLengthMultiplier.onUpdate = (EANumberTween.Event e) => { layer.DOFParams.FocalLengthMultiplier = e.number;  };
            tween_DOFBlurSize.onUpdate = (EANumberTween.Event e) => { layer.DOFParams.DOFBlurSize = e.number; };
        }
        else
        {
            layer.DOFParams.FocalLengthMultiplier = init;
            layer.DOFParams.DOFBlurSize = init2;
        }
    }
    
    public void PostProccessPause()
    {
        // Each tween stays null until PostProccessControl has run once.
        if(tween_focalLengthMultiplier != null)
            tween_focalLengthMultiplier.Pause();

        if(tween_DOFBlurSize != null)
            tween_DOFBlurSize.Pause();
    }
}
