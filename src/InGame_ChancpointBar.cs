/*
 * Each frame after other updates, watches the slider and swaps the gauge between a normal look and
 * a full "chance" look when the slider's value reaches exactly 1, and blinks the gauge by toggling
 * its alpha on a timer while full. isActiveChance records which look is applied, so each swap runs
 * once on the transition rather than every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGame_ChancpointBar : MonoBehaviour
{
	public bool	        isActiveChance			= false;

	public Slider	    chancePointProgress;
    public Image imgChancePointProgress;

    public Image imgChancePointIcon;
    private float _spriteShowTime = 0;
    public float _spriteTurnTime = 0.1f;
    public Sprite imgBasicGauge;
    public Sprite imgAltChanceGauge;

    public Sprite[] spriteChanceIcons;
    public float changeAlphaValue = 0.5f;

    void LateUpdate()
	{
		// This is an exact float comparison, so a value just below 1 never enters the full state.
		if ( chancePointProgress.value == 1 &&
            !isActiveChance )
		{
            isActiveChance = true;


            imgChancePointProgress.color = Color.white;
            // spriteChanceIcons needs at least two entries: index 1 is shown while full, index 0
            // otherwise.
            imgChancePointIcon.sprite = spriteChanceIcons[1];
            imgChancePointProgress.sprite = imgAltChanceGauge;
            imgChancePointProgress.type = Image.Type.Sliced;
        }
		else if(chancePointProgress.value < 1 && 
                 isActiveChance )
		{
            isActiveChance = false;

            // Resets the colour because blinking may have left the alpha at changeAlphaValue.
            imgChancePointProgress.color = Color.white;
            if (imgChancePointProgress.type == Image.Type.Sliced)
            {
                imgChancePointProgress.type = Image.Type.Filled;
            }

            if (imgChancePointIcon.sprite != spriteChanceIcons[0])
            {
                imgChancePointIcon.sprite = spriteChanceIcons[0];
            }
            imgChancePointProgress.sprite = imgBasicGauge;
        }

        if ( isActiveChance )
        {
            _spriteShowTime += Time.deltaTime;

            // Example: with _spriteTurnTime 0.1 at about 60 frames per second, the toggle fires
            // roughly every seventh frame, since the check is strictly greater.
            if (_spriteShowTime > _spriteTurnTime)
            {
                _spriteShowTime = 0;
                // Any colour other than white is restored to white, so the gauge alternates
                // between the two states; if changeAlphaValue were 1, the dimmed colour would
                // equal white and nothing would blink.
                if (Color.white == imgChancePointProgress.color)
                {
                    imgChancePointProgress.color = new Color(imgChancePointProgress.color.r, imgChancePointProgress.color.g, imgChancePointProgress.color.b, changeAlphaValue);
                }
                else if (Color.white != imgChancePointProgress.color)
                {
                    imgChancePointProgress.color = Color.white;
                }
            }
        }
	}
}
