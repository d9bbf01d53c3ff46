/*
 * Keeps the in-game simulate flag in step with this object's Toggle, starting from the flag's
 * current value. Separately, ToggleOn recolours the AUTO label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_AutoPlay : MonoBehaviour
{
	Toggle toggleAutoPlay;

	public Text autoTxt;

    void Awake()
	{
	}

	void Start()
	{
		toggleAutoPlay = GetComponent<Toggle>();
		toggleAutoPlay.isOn = InGameManager.instance.isSimulateMode;
		toggleAutoPlay.onValueChanged.AddListener((pIsOn) =>
		{
			InGameManager.instance.isSimulateMode = pIsOn;
		});
	}

	/// <summary>
	/// Changes only the label's rich-text colour; the simulate flag is left untouched.
	/// </summary>
	public void ToggleOn( bool isOn)
	{
        print("AutoCheck=" + isOn);
		if( isOn)
		{
			autoTxt.text = "<color=#FFDC18FF>AUTO</color>";
		}
		else
		{
			autoTxt.text = "<color=#B2B2B2FF>AUTO</color>";
		}
	}
}
