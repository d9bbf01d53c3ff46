/*
 * Keeps a static reference to the first GuideSystem that wakes. On request, it instantiates the
 * guide manager prefab from Resources once, places it under the canvas tagged MainCanvas, and
 * hands that canvas to GuideManager.
 */
using UnityEngine;

public class GuideSystem : MonoBehaviour
{
	public static GuideSystem instance = null;

	private GameObject guideManager;

	void Awake()
	{
		// Later instances leave the reference untouched.
		if (instance == null)
			instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void SingleTonInit() // 초기화
	{
		if (guideManager == null)
		{
			var mainCanvas = GameObject.FindGameObjectWithTag("MainCanvas");
			var guideManagerPrefab = Resources.Load("Guide/GuideManager");
			// guideManager stays null, so a later call retries.
			if (guideManagerPrefab == null)
				return;

			guideManager = Instantiate(guideManagerPrefab) as GameObject;
			guideManager.name = "_GuideManager";

			// Without the canvas, the object stays unparented and GuideManager.mainCanvas is not
			// set.
			if (mainCanvas != null)
			{
				guideManager.transform.SetParent(mainCanvas.gameObject.transform);
				guideManager.transform.localScale = Vector3.one;
				guideManager.transform.localPosition = Vector3.zero;
				var rectTransform = guideManager.GetComponent<RectTransform>();
				if (rectTransform != null)
				{
					rectTransform.sizeDelta = Vector2.zero;
				}

				if (guideManager.activeSelf == false)
				{
					guideManager.SetActive(true);
				}

				GuideManager.mainCanvas = mainCanvas.GetComponent<Canvas>();
			}
		}
	}
}
