/*
 * Drives a health gauge image that eases toward a character's current health each frame. It loops
 * a warning animation while health is at or below GlobalVariable.healthLimitValue and stops it
 * above that. SetEnable binds the character and rewinds the animation; SetDisable hides the object
 * and stops updates.
 */
using UnityEngine;
using UnityEngine.UI;
using Network.Packet;

public class UIHealth_new : MonoBehaviour
{
	Character targetPlayerCharacter;

	Animation hpAnimation;

	public Image Healthgauge;

	bool isEnable = false;

	/// <summary>
	/// Displayed health, which trails the real value; binding a new character does not reset it, so
	/// the gauge eases from whatever value it last showed.
	/// </summary>
	public float wantHealth = 0;
	float lerpSpeed = 10;
	void Awake()
	{
		hpAnimation = GetComponent<Animation>();
	}

	void LateUpdate()
	{
		if (isEnable)
		{
			if (targetPlayerCharacter.health != wantHealth)
			{
				// Each frame closes deltaTime times 10 of the remaining gap: at 60 fps that is
				// about a sixth of the difference per frame.
				wantHealth = Mathf.Lerp(wantHealth,targetPlayerCharacter.health, Time.deltaTime * lerpSpeed );
				Healthgauge.fillAmount = Mathf.Clamp(wantHealth / targetPlayerCharacter.controller.calculateStat.health, 0, 1f);
			}
			if (targetPlayerCharacter.health <= GlobalVariable.healthLimitValue)
			{
				// The animation is rewound and started only when it is not already playing, so it
				// is not restarted every frame.
				if (hpAnimation && !hpAnimation.isPlaying)
				{
					AnimUtil.SetPositionToBegin(hpAnimation, true);
					AnimUtil.PlayAnimForward(hpAnimation, 1f, true);
				}
			}
			else
			{
				if (hpAnimation && hpAnimation.isPlaying)
				{
					hpAnimation.Stop();
				}				
			}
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

		if (targetPlayerCharacter != null)
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			if (hpAnimation)
			{
				AnimUtil.SetPositionToBegin(hpAnimation, true);
			}
			
			isEnable = true;
		}
    }
}
