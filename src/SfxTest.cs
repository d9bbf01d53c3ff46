/*
 * Offers an on-screen button that plays a preset effect, plus a method that shows one
 * passive-skill effect at a time. ActivePassiveEffect activates the target object and sets the
 * icon particle's texture from the given resource path. On the Impact event it hides the object
 * again and invokes the caller's action.
 */
using UnityEngine;

public class SfxTest : MonoBehaviour {

    public Sfx uiSfxTest;
    public Transform _passiveEffectTransform;

    // Use this for initialization
    void Start () {
    }
	
    void LateUpdate()
    {
    }

	public void OnGUI()
    {
        // Width(250): 250 픽셀 넓이
        GUILayoutOption width = GUILayout.Width(160);
        GUILayoutOption height = GUILayout.Height(50);

        if (GUILayout.Button("start", width, height))
        {
            uiSfxTest.StartSfx();
        }
    }


    public void ActivePassiveEffect(string cmd, System.Action action)
    {
        if (null == _passiveEffectTransform)
            return;

        // While the effect is showing, further calls return at once, so their actions never run.
        if(_passiveEffectTransform.gameObject.activeSelf)
        {
            return;
        }

        _passiveEffectTransform.gameObject.SetActive(true);

        var sfx = _passiveEffectTransform.GetComponent<Sfx>();
        if (null != sfx)
        {
            sfx.SetParam("icon", go =>
            {
                var particle = go.GetComponent<ParticleSystem>();
                if (null != particle)
                {
                    var renderer = particle.GetComponent<Renderer>();
                    if (null != renderer)
                    {
                        renderer.material.mainTexture = ResourceManager.Load<Texture>(cmd);
                    }
                }
            });

            sfx.eventCallback = (sfx_ins, eventType, slotName) =>
            {
                if(eventType == SfxEventType.Impact)
                {
                    _passiveEffectTransform.gameObject.SetActive(false);

                    action?.Invoke();
                }
            };

            sfx.StartSfx();
        }
    }
}
