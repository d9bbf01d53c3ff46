/*
 * Shows a character's health as a slider that is refreshed every frame while enabled. SetEnable
 * binds a character and shows the object, and SetDisable hides it and drops the reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHealth : MonoBehaviour
{
	Character targetPlayerCharacter;

	Transform head_transform;

	bool isEnable = false;

	public Slider sliderHealth;
	public Text txtLevel;
	public RectTransform CanvasRect;             // Rect transform of Canvas

	void Start()
	{
	}

	void LateUpdate()
	{
		if (isEnable)
		{
			// Current health over the controller's computed maximum, clamped so the slider stays
			// within 0 to 1.
			sliderHealth.value = Mathf.Clamp(targetPlayerCharacter.health / targetPlayerCharacter.controller.calculateStat.health, 0 , 1);
            
		}
	}
    
    public void SetDisable()
    {
        gameObject.SetActive(false);
        
        targetPlayerCharacter = null;
											
        isEnable = false;
    }
    
    public void SetEnable(Character pPlayerCharacter)
    {
        targetPlayerCharacter = pPlayerCharacter;
        
        // Only a non-null character turns updating on and shows the object.
        if (targetPlayerCharacter != null)
        {
            
            isEnable = true;
            
            gameObject.SetActive(true);
        }
    }
}
