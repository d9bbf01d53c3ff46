/*
 * Runs screen fades one at a time through a static queue that is polled every LateUpdate. The head
 * event's action starts once, and the event leaves the queue only when its callback marks it
 * finished. SingleTonInit must run before the first fade, because it builds the hidden overlay
 * camera and canvas that the fades switch on and off and hands the canvas to EAEffectScreeenFader.
 * Fade-out turns the overlay on, and a finished fade-in turns it off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectScreenController : MonoBehaviour {

    public class ScreenEvent
    {
        public System.Action<ScreenEvent> action;
        public int nState { get; private set; } // 0:작업대기, 1:작업중, 2:작업끝

        public void SetState(int nState)  { this.nState = nState; }
    }

    public static EffectScreenController instance = null;
    public Camera effectCamera = null;

    /// <summary>
    /// Static, so queued events outlive any one instance, and later events wait behind an
    /// unfinished head.
    /// </summary>
    public static Queue<ScreenEvent> _ScreenEventQueue = new Queue<ScreenEvent>();
 

    void Awake()
    {
        // Only the first instance is kept as the singleton.
        if (instance == null)
        {
            instance = this;
        }
    }

    void LateUpdate()
    {

        UpdateScreenEvent();

    }

    /// OPERATION

    void UpdateScreenEvent()
    {
        // 가장 먼저 온 이벤트 처리 
        if (_ScreenEventQueue.Count > 0)
        {
            ScreenEvent evt = _ScreenEventQueue.Peek();
            if (evt != null && evt.nState == 0) // 작업대기
            {
                evt.SetState(1); // 작업중
                if (evt.action != null)
                {
                    evt.action(evt);
                }
            }
            // This is checked in the same frame the action ran, so an action that finishes
            // synchronously, such as a fade-in skipped because the overlay is already off, is
            // dequeued at once and the next event starts a frame later.
            if (evt.nState == 2) // 작업종료
            {
                _ScreenEventQueue.Dequeue();
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public void SingleTonInit()
    {
        // 화면 효과 카메라             
        if (effectCamera == null)
        {
            
            effectCamera = GameUtil.AddChild<Camera>(this.gameObject, false);
            effectCamera.name = "effectCamera";
            effectCamera.clearFlags = CameraClearFlags.Depth;
            // The camera renders only the UI layer, and Depth clearing keeps the scene beneath it
            // visible; depth 100 draws it after cameras with lower depth.
            effectCamera.cullingMask = 1 << LayerMask.NameToLayer("UI");
            effectCamera.useOcclusionCulling = false;
            effectCamera.depth = 100f;
            effectCamera.allowHDR = false;
            effectCamera.allowMSAA = false;            

            // 화면 효과용 캔버스
            Canvas effectCanvas = GameUtil.AddChild<Canvas>(effectCamera.gameObject, false);
            effectCanvas.name = "effectCanvas";
            effectCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            effectCanvas.gameObject.layer = LayerMask.NameToLayer("UI");
            UnityEngine.UI.CanvasScaler cs = effectCanvas.gameObject.AddComponent<UnityEngine.UI.CanvasScaler>();
            effectCanvas.gameObject.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            effectCanvas.worldCamera = effectCamera;
            cs.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
            cs.referenceResolution = new Vector2(1280, 720);
            EAEffectScreeenFader.effectCanvas = effectCanvas;
            // The overlay starts hidden, and StartFadeOut enables it when its event runs.
            effectCamera.gameObject.SetActive(false);
        }        
    }
	public void StartFadeIn(float timeout, System.Action cb = null) {

		// Checked at call time. A fade-out still waiting in the queue has not yet enabled the
		// camera, so the fade-in is skipped only when the queue is empty. When skipped, cb runs at once without queueing.
		if (!effectCamera.gameObject.activeSelf && _ScreenEventQueue.Count == 0) {
			if(cb!=null) cb();
			return;
		}

        ScreenEvent evt = new ScreenEvent();
        evt.action = (screenEvent) =>
        {
            // A fade-in queued behind another fade-in finds the overlay already off.
            if (!effectCamera.gameObject.activeSelf)
            {
                if (cb != null) cb();
                screenEvent.SetState(2); // 작업 종료
                return;
            }
            EAEffectScreeenFader ps = EAEffectScreeenFader.GetInstance(0);
            ps.StartFadeIn(timeout, delegate ()
            {
                // The overlay is switched off before cb runs, so the callback already sees it
                // inactive.
                effectCamera.gameObject.SetActive(false);
                if (cb != null)	cb();
                screenEvent.SetState(2); // 작업 종료
            });
        };
        _ScreenEventQueue.Enqueue(evt);
    }

    public void StartFadeOut(float timeout, System.Action cb = null) {
        ScreenEvent evt = new ScreenEvent();
        evt.action = (screenEvent) =>
        {
            // The camera is enabled here, when the event runs, not at enqueue time, which is why
            // StartFadeIn also checks the queue length.
            if (!effectCamera.gameObject.activeSelf)
            {
                effectCamera.gameObject.SetActive(true);
            }
            EAEffectScreeenFader ps = EAEffectScreeenFader.GetInstance(0);
            ps.StartFadeOut(timeout, delegate () {
                if (cb != null) cb();
                screenEvent.SetState(2); // 작업 종료
            });
        };
        _ScreenEventQueue.Enqueue(evt);
    }

}
