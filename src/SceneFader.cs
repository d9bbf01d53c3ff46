/*
 * Forwards scene-wide fades to the layer-0 fader, which draws in the scene-fading queue; without
 * an effect canvas, the calls reach the placeholder fader.
 */
using UnityEngine;
using System;

public class SceneFader {

    public static void StartFadeIn(float timeout, Action cb = null)
    {
		EAEffectScreeenFader.GetInstance().StartFadeIn(timeout, cb);
    }

    public static bool IsFinished() {
        return EAEffectScreeenFader.GetInstance().IsFinished();
    }

    public static void StartFadeOut(float timeout, Action cb = null)
    {
		EAEffectScreeenFader.GetInstance().StartFadeOut(timeout, cb);
    }
}
