/*
 * Runs the options screen section: it syncs the frame-counter and post-process toggles with the
 * settings stored on GameManager, and navigates to other sections. Enabling it pauses
 * post-processing and sets which top-bar buttons show, depending on whether the guide is complete.
 * Click handlers write each toggle's state to both the post-process effect and GameManager.
 * Navigation handlers close this section without a result before opening another one, sometimes
 * after a half-second fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISectionOptionManagement : UISectionBase
{
    public Toggle FtpToggle;
    public Toggle[] VibrationVersionToggle;
    public Toggle[] PostProcessToggle;
    /// <summary>
    /// Cached from PostProcessEffect.instance in OnInit and OnEnableUI; while it is null, the
    /// post-process handlers change nothing, not even the stored GameManager setting.
    /// </summary>
    protected PostProcessEffect _effect;

    public Animation menu_sfx;
    /// <summary>
    /// Used as a two-state pair, so at least two clips are needed: index 0 and index 1 are the two
    /// menu states that OnClickMenuBtn switches between.
    /// </summary>
    public AnimationClip[] menu_anims;

    /// <summary>
    /// If the menu is in the clip 0 state when the section hides, it plays clip 1 so the menu
    /// returns to its other state.
    /// </summary>
    protected override void OnDisableUI()
    {
        if(menu_sfx.clip == menu_anims[0])
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }
    }

    protected override void OnEnableUI()
    {
        if (PostProcessEffect.instance != null)
        {
            PostProcessEffect.instance.PostProccessPause();
            PostProcessEffect.instance.PostProccessControl(false);
        }

        //UI_top에 세팅적용.
        if(GuideManager.Instance != null)
        {
            bool isComplete = GuideManager.Instance.isGuideComplete();
            // An unfinished guide hides both the help and currency buttons; a finished guide shows
            // the currency buttons and leaves the help button as it is.
            if(!isComplete)
            {
                UI_top.instance.SettingHelp(false);
                UI_top.instance.SettingMonetaryButton(false);
            }

            else
            {
                UI_top.instance.SettingMonetaryButton(true);
            }
        }

        // These run even when GuideManager is absent, and they read UI_top.instance without a null
        // check.
        UI_top.instance.SettingProfileBtn(false);
        UI_top.instance.SettingTopLine(false);

        base.OnEnableUI();
        // Retried here after the base call, in case the effect instance did not exist when OnInit
        // ran.
        if (null == _effect)
        {
            _effect = PostProcessEffect.instance;
        }
    }

	protected override void OnInit()
	{
		base.OnInit();

        if (null == _effect)
        {
            _effect = PostProcessEffect.instance;
        }


        if (FtpToggle != null)
        {
            FtpToggle.isOn = GameManager.instance.GetFPSCounter().show;
        }

        // Toggles and effects are synced only when exactly three toggles are assigned. Index 0 is
        // bloom, 1 is lens distortion and 2 is depth of field, the same indices the click handlers
        // read.
        if(PostProcessToggle.Length == 3)
        {
            PostProcessToggle[0].isOn = GameManager.instance.bloom;
            PostProcessToggle[1].isOn = GameManager.instance.lensDistortion;
            PostProcessToggle[2].isOn = GameManager.instance.depthOfField;

            if (_effect != null)
            {
                // Effect slots are ordered differently from the toggles. Keep the click handlers
                // below in the same mapping.
                _effect.SetActive(PostProcessEffect.PPEffectSettings.bloom, GameManager.instance.bloom);
                _effect.SetActive(PostProcessEffect.PPEffectSettings.lensDistortion, GameManager.instance.lensDistortion);
                _effect.SetActive(PostProcessEffect.PPEffectSettings.depthOfField, GameManager.instance.depthOfField);
            }
        }
	}

    public void SettingPopupFtpToggleClick()
    {
        if (FtpToggle.isOn == true)
            GameManager.instance.GetFPSCounter().show = true; 
        else
            GameManager.instance.GetFPSCounter().show = false;
    }

	public void VibrationToggleClick(int idx)
	{
		if(VibrationVersionToggle[idx].isOn == true)
		{
		}
	}
	/// <summary>
	/// Example: turning toggle 0 off disables bloom and sets GameManager.instance.bloom to false,
	/// so OnInit restores it as off.
	/// </summary>
	public void BloomToggleClick()
	{
        if (_effect != null)
        {
            _effect.SetActive(PostProcessEffect.PPEffectSettings.bloom, PostProcessToggle[0].isOn);
            GameManager.instance.bloom = PostProcessToggle[0].isOn;
        }
	}
	public void DistortionToggleClick()
	{
        if (_effect != null)
        {
            _effect.SetActive(PostProcessEffect.PPEffectSettings.lensDistortion, PostProcessToggle[1].isOn);
            GameManager.instance.lensDistortion = PostProcessToggle[1].isOn;
        }
	}
	public void DepthOfFieldToggleClick()
	{
        if (_effect != null)
        {
            _effect.SetActive(PostProcessEffect.PPEffectSettings.depthOfField, PostProcessToggle[2].isOn);
            GameManager.instance.depthOfField = PostProcessToggle[2].isOn;
        }
	}

	public void OnClickCharSection()
	{
            // Fades out over 0.5 seconds, then swaps to team management. That section's result
            // opens character management only when it returns a non-empty char_id.
            EffectScreenController.instance.StartFadeOut(0.5f, () =>
            {
                NoResultClose();
                UIManager.instance.ActiveUi(UiId.UISectionTeamManagement)
                    .SetResultCb<UISectionTeamUiResult>((r) =>
                    {
                        if(!string.IsNullOrEmpty(r.char_id))
                        {
                            UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement, new UISectionCharUiParam(r.char_id, r.ci, r.char_info));
                        }
                    });
            } );
	}
	public void OnClickShopSection()
	{
        // Switches immediately, with no fade, unlike the character and lobby buttons.
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionShopManagement);
	}
    public void OnClickSocialSection()
    {
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionSocialManagement);
    }
    public void OnClickTimelineSection()
    {

    }
    public void OnClickPetSection()
    {

    }

    public void OnClickMenuBtn()
    {
        // If the current clip is 1, it switches to clip 0 and plays it. Any other clip, including
        // clip 0, leads to clip 1 being played.
        if (menu_sfx.clip == menu_anims[1])
        {
            menu_sfx.clip = menu_anims[0];
            menu_sfx.GetComponent<Animation>().Play();
        }
        else
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }
    }

    public void OnClickLobbyBtn()
    {
        // Same fade-then-close sequence as the character button, leading back to the main section.
        EffectScreenController.instance.StartFadeOut(0.5f, () =>
            {
                NoResultClose();
                UIManager.instance.ActiveUi(UiId.UISectionMainManagement);
            });
    }
}
