/*
 * Draws a full-screen coloured quad whose alpha is animated toward a target, with one fader object
 * per GUI layer, and runs queued callbacks once the target is reached. GetInstance finds or builds
 * the fader for a layer under a "ScreenFaders" child of the shared effectCanvas and registers it
 * in a static list. Start builds the material, the mesh and an Image. The StartFade methods set
 * the target and speed and put the state machine back to Init, and Update then steps Init, Run,
 * End, None. UpdateMesh writes the colour into the vertex colours and hides the renderer at zero
 * alpha.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


[ExecuteInEditMode]
public class EAEffectScreeenFader : MonoBehaviour
{
	/// <summary>
	/// None means idle; every StartFade call sets Init so that Update decides again between running
	/// and going straight to End.
	/// </summary>
	public enum State
	{
		None,
		Init,
		Run,
		End
	}
	
    /// <summary>
    /// Starts at Init, so right after enabling, when the alphas are equal, Update passes through
    /// End once and flushes any callbacks.
    /// </summary>
    private State _state = State.Init;
 
    /// <summary>
    /// Target alpha; m_currAlpha is the alpha now drawn and m_prevAlpha is where the current lerp
    /// began.
    /// </summary>
    [Range(0,1)]
    public float m_wantAlpha;
    [Space(5)]
    public float m_currAlpha;
    public float m_prevAlpha;
	
    public Color m_colorRGB = Color.clear;
	
    /// <summary>
    /// Runs from 0 to 1 over a fade at m_fadeSpeed per second; for example, a timeout of 0.5 gives
    /// speed 2, so the fade ends after 0.5 unscaled seconds.
    /// </summary>
    private float m_lerpTimer;
    private float m_fadeSpeed;
	
    private Material m_material;
	
    private Mesh m_mesh;
    private MeshFilter m_filter;
    private MeshRenderer m_renderer;
	
    /// <summary>
    /// Set when the mesh could not take the current colour; OnWillRenderObject retries UpdateMesh
    /// while it is set.
    /// </summary>
    private bool m_needRefresh;

    /// <summary>
    /// GetInstance overwrites this with the requested layer; 0 selects RenderQueueForSceneFading,
    /// and any other value renders one queue slot below the layer.
    /// </summary>
    private uint _guiLayer = 3001;
    private const int RenderQueueForSceneFading = 31999;
	
    /// <summary>
    /// Quad buffers shared by Start and UpdateMesh; after Start only the colours change.
    /// </summary>
    private Vector3[] verts = new Vector3[4];
    private int[] indices = new int[6];
    private Color[] colors = new Color[4];

    /// <summary>
    /// Must be assigned before GetInstance can build real faders; while it and the cached root are
    /// null, GetInstance returns the shared placeholder.
    /// </summary>
    public static Canvas effectCanvas = null;
    private static List<EAEffectScreeenFader> s_instances = new List<EAEffectScreeenFader>();
    private static EAEffectScreeenFader _nullObject;
    private static Transform _rootTransform;

	/// <summary>
	/// Callbacks collect across StartFade calls and are run in order, then cleared, in the End
	/// state.
	/// </summary>
	private List<Action> m_callbacks = new List<Action>();
	

    /// <summary>
    /// Lazily makes a parentless GameObject with a fader, so callers get a usable component even
    /// without a canvas; it is never added to s_instances.
    /// </summary>
    private static EAEffectScreeenFader nullObject
    {
        get
        {
            if (_nullObject == null)
            {
                var go = new GameObject("Null.EAEffectScreenFader", typeof(EAEffectScreeenFader));
                _nullObject = go.GetComponent<EAEffectScreeenFader>();
            }
            return _nullObject;
        }
    }
    /// <summary>
    /// Example: layer 3001 gives render queue 3000, and layer 0 gives RenderQueueForSceneFading.
    /// Does nothing until Start creates the material, which is why Start calls it again.
    /// </summary>
    public void _UpdateMaterialRenderQueueNo()
    {
        if (m_material != null)
        {
            if (_guiLayer == 0)
            {
                m_material.renderQueue = RenderQueueForSceneFading;
            }
            else
            {
                m_material.renderQueue = (int)_guiLayer - 1;
            }
        }
    }

    /// <summary>
    /// Runs from OnEnable, so a re-enabled fader starts fully transparent with a clear colour.
    /// </summary>
    private void Reset()
    {
        m_colorRGB = Color.clear;
        m_currAlpha = m_prevAlpha = m_wantAlpha = 0;
        m_lerpTimer = 0;
        m_fadeSpeed = 0;
    }

    //컬러로 설정할 경우 알파값 또한 동일하게 변경.
    public void SetColorNow(Color color)
    {
        // Snaps without animating, and only when the RGB or the target alpha differs; it leaves
        // _state alone and queues no callback.
        if (m_colorRGB.r != color.r || m_colorRGB.g != color.g || m_colorRGB.b != color.b || m_wantAlpha != color.a)
        {
            m_colorRGB = color;
            m_wantAlpha = m_currAlpha = color.a;
            UpdateMesh();
        }
    }

    /// <summary>
    /// Jumps to transparent first, then fades black up to opaque; StartFadeIn mirrors this from
    /// opaque down to transparent.
    /// </summary>
    public void StartFadeOut(float timeout, Action cb = null)
    {
        m_currAlpha = m_prevAlpha = 0;
        StartFade(Color.black, 1f, timeout, cb);
        _state = State.Init;
    }
    public void StartFadeIn(float timeout, Action cb = null)
    {
        m_currAlpha = m_prevAlpha = 1;
        StartFade(Color.black, 0.0f, timeout, cb);
        _state = State.Init;
    }

    //컬러를 설정해주고 페이드 진행.
    public void StartFade(Color colorRGB, float wantAlpha, float timeout, Action cb = null)
    {
        // Only RGB is compared here; the alpha comes from wantAlpha.
        if (m_colorRGB.r != colorRGB.r || m_colorRGB.g != colorRGB.g || m_colorRGB.b != colorRGB.b)
        {
            m_colorRGB = colorRGB;
            m_needRefresh = true;
        }
        StartFade(wantAlpha, timeout, cb);
    }

    //컬러는 이전에 설정되어 있는 컬러를 사용. 
    public void StartFade(float wantAlpha, float timeout, Action cb = null)
    {
        m_wantAlpha = wantAlpha;

        // A zero timeout snaps straight to the target; the next Update finds the alphas equal in
        // Init, and the Update after that runs the callbacks in End.
        if (timeout == 0)
        {
            m_prevAlpha = m_currAlpha = m_wantAlpha;
            m_needRefresh = true;
        }
        else
        {
            m_prevAlpha = m_currAlpha;
            // The floor keeps tiny timeouts from dividing by zero; a negative timeout also becomes
            // 0.0001, which makes the fade almost instant.
            m_fadeSpeed = 1f / Mathf.Max(timeout, 0.0001f);
            m_lerpTimer = 0;
        }
        if (cb != null)
            m_callbacks.Add(cb);
        _state = State.Init;
        UpdateMesh();
    }

    public bool IsFinished()
    {
        // An exact float comparison against the target; callbacks may still be pending, because
        // End runs on a later Update.
        return m_currAlpha == m_wantAlpha;
    }


    /// <summary>
    /// Linear search of the registered faders; returns the first one whose layer matches, or null.
    /// </summary>
    private static EAEffectScreeenFader _FindFaderForLayer(uint layer)
    {
        for (int i = 0; i < s_instances.Count; ++i)
        {
            var ret = s_instances[i];
            if (ret._guiLayer == layer)
            {
                return ret;
            }
        }
        return null;
    }

    //Layer 별로 Fader를 생성 and ReturnInstance.
    public static EAEffectScreeenFader GetInstance(uint layer = 0)
    {
    
        // Lookup order: the registered fader for the layer; otherwise the placeholder when no root
        // and no canvas exist; otherwise an existing or new child named after the layer, such as
        // "ScreenFader(0)" for layer 0.
        EAEffectScreeenFader comp = _FindFaderForLayer(layer);
        if (comp == null)
        {
            if (_rootTransform == null) {
                if (effectCanvas == null) {
                    return nullObject;
                }
                _rootTransform = effectCanvas.transform.Find("ScreenFaders");
                if (_rootTransform == null) {
                    _rootTransform = GameUtil.AddChild(effectCanvas.gameObject).transform;
                    _rootTransform.name = "ScreenFaders";
                }
            }

            string fadersName = "ScreenFader(" + layer.ToString() + ")";
            // Reuses a child of that name if one is already in the hierarchy, so repeated calls
            // don't create a second object.
            var parentRoot = _rootTransform.Find(fadersName);
            if (parentRoot == null)
            {
                GameObject fadersGO = null;
				fadersGO = new GameObject();
				fadersGO.layer = LayerMask.NameToLayer("UI");
				fadersGO.name = fadersName;
				fadersGO.transform.parent = _rootTransform;   
                comp = fadersGO.AddComponent<EAEffectScreeenFader>();
            }
            else
            {
                comp = parentRoot.GetComponent<EAEffectScreeenFader>();
            }
            // Set after AddComponent, so OnEnable has already run; Start runs later, builds the
            // material and applies the queue again.
            comp._guiLayer = layer;
            comp._UpdateMaterialRenderQueueNo();

            // register instance
            if (s_instances.IndexOf(comp) == -1)
            {
                s_instances.Add(comp);
            }
        }

        return comp;
    }
	
    // Fade in all faders in all layers
    public static void ClearAllFaders(float timeout)
    {
        // Each fader restarts from opaque black, because StartFadeIn forces alpha 1 before fading
        // to 0.
        for (int i = 0; i < s_instances.Count; ++i)
        {
            s_instances[i].StartFadeIn(timeout);
        }
    }
	
    void Awake()
    {
    }
	
    void OnEnable()
    {
        Reset();
    }
	
    void OnDestroy()
    {
        // Unregisters, so _FindFaderForLayer never returns this destroyed fader.
        s_instances.Remove(this);
    }
	
    void Start()
    {
        // Centres the quad under its parent; the 2x2 mesh times this scale gives its size.
        transform.localPosition = Vector3.zero;
        //화면 중앙에 검은색으로 채워주기 위해 스케일은 uv 좌표 기반 크기 설정.
        transform.localScale = new Vector3(1282, 1282, 1);

		string shaderPath = "effectScreen/ScreenFader";
        Shader shader = Shader.Find(shaderPath);
        if (!shader)
        {

        }
		
        m_material = new Material(shader);
        _UpdateMaterialRenderQueueNo();
		
		
		// Reuses a MeshFilter and MeshRenderer if the object already has them, and otherwise adds
		// them.
		m_filter = gameObject.GetComponent<MeshFilter>();
        if (!m_filter)
        {
            m_filter = gameObject.AddComponent<MeshFilter>();
        }
		
        m_renderer = gameObject.GetComponent<MeshRenderer>();
        if (!m_renderer)
        {
            m_renderer = gameObject.AddComponent<MeshRenderer>();
        }
					
        m_renderer.material = m_material;
		
        m_mesh = new Mesh();

        // The quad spans -1 to 1 on x and y and is built as two triangles, 0-1-2 and 2-3-0.
        float w = 2;
        float h = 2;
		
        verts[0] = new Vector3(w * 0.5f, h * 0.5f, 0);
        verts[1] = new Vector3(w * 0.5f, h * -0.5f, 0);
        verts[2] = new Vector3(w * -0.5f, h * -0.5f, 0);
        verts[3] = new Vector3(w * -0.5f, h * 0.5f, 0);
		
        // Starts black at the current alpha; UpdateMesh later applies m_colorRGB.
        Color c = new Color(0, 0, 0, m_currAlpha);
        colors[0] = c;
        colors[1] = c;
        colors[2] = c;
        colors[3] = c;
		
        indices[0] = 0;
        indices[1] = 1;
        indices[2] = 2;
        indices[3] = 2;
        indices[4] = 3;
        indices[5] = 0;
		
        m_mesh.vertices = verts;
        m_mesh.triangles = indices;
        m_mesh.colors = colors;
        m_mesh.RecalculateBounds();
		
        m_filter.mesh = m_mesh;
		
        // The renderer is off while alpha is 0, so a clear fader draws nothing.
        m_renderer.enabled = (m_currAlpha == 0) ? false : true;			

        // An added Image is fully transparent but is a raycast target, so UI raycasts can hit the
        // fader object.
        var image = GetComponent<Image>();
        if (image == null)
        {
            image = gameObject.AddComponent<Image>();
            image.raycastTarget = true;
            image.color = new Color(0,0,0,0);
        }
    }
	
    void Update()
    {
	
		switch (_state)
		{
		
			case State.Init:
				if (m_currAlpha != m_wantAlpha) {
					_state = State.Run;
				} else {
					_state = State.End;
				}
				break;
				
			case State.Run:
				// fade faders
				if (m_currAlpha != m_wantAlpha)
				{
				
					// In edit mode, which ExecuteInEditMode allows, the fade completes in a single
					// step.
					if (Application.isPlaying)
					{
						// Unscaled time keeps fades running while Time.timeScale is 0. Example: at
						// speed 2, a 0.25 s frame moves the timer by 0.5, and alpha lands halfway
						// between prev and want.
						m_lerpTimer += Time.unscaledDeltaTime * m_fadeSpeed;
						m_lerpTimer = Mathf.Clamp(m_lerpTimer, 0f, 1f);
					}
					else
					{
						m_lerpTimer = 1;
					}
					
					m_currAlpha = Mathf.Lerp(m_prevAlpha, m_wantAlpha, m_lerpTimer);
					UpdateMesh();
				}
				
				if( m_currAlpha == m_wantAlpha ){
					_state = State.End;
				}

				break;
				
			case State.End:
				// Runs the callbacks in order, then clears them and idles in None until the next
				// StartFade.
				for(int i=0; i<m_callbacks.Count; i++){
					m_callbacks[i]();
				}
				m_callbacks.Clear();
				_state = State.None;

				break;
		}
    }
	
	void OnWillRenderObject()
	{
		// If we're rendering, the camera is configured and we can just go ahead and change the mesh if it needs refresh.
		if (m_needRefresh)
		{
			// Retries a pending mesh update when a camera is about to render this object.
			UpdateMesh();
		}
	}
	
	bool UpdateMesh()
	{
		// If we make our faders invisible immediately while we're rendering for the first time, this does not propagate to the material properties and most importantly, the render queue position.
        // For this reason we skip indictaing rendering on the renderer until the mesh is fully transparent.
		
		if (m_mesh == null)
		{
			// There are situations when this update gets called before the mesh is constructed at which point we escape and flag this rendering pass for a refresh - to be carried out at OnWillRenderObject.
			m_needRefresh = true;
			// Returns true only when the mesh exists and alpha is nonzero; in every other case
			// m_needRefresh stays set so the update is tried again.
			return false;
		}
		
        bool show = (m_currAlpha == 0) ? false : true;
		m_renderer.enabled = show;
		
		if (show)
		{
			Color color = new Color(m_colorRGB.r, m_colorRGB.g, m_colorRGB.b, m_currAlpha);
			colors[0] = color;
			colors[1] = color;
			colors[2] = color;
			colors[3] = color;
			// The mesh is cleared and refilled so the new vertex colours take effect; the vertices
			// and indices are unchanged.
			m_mesh.Clear();
			m_mesh.vertices = verts;
			m_mesh.triangles = indices;
			m_mesh.colors = colors;
			m_needRefresh = false;
			return true;
		}
		
		m_needRefresh = true;
		return false;
	}
}
