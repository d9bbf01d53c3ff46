using UnityEngine;

public class MultiLanguageLabelTest : MonoBehaviour {

	public MultiLanguageLabel label;

	// Use this for initialization
	void Start () {
		// The label must be assigned in the inspector, or Start throws.
		label.SetText("Time_hour");
	}

	// Update is called once per frame
	void Update () {

	}
}
