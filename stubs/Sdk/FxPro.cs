// Stand-in for the "FxPro" post-processing asset (global FxPro camera component): it holds the effect
// switches and parameters the game sets. There is no renderer here, so no image is processed.
using System;
using UnityEngine;

public class FxPro : MonoBehaviour
{
    public bool LensCurvatureEnabled;
    public float LensCurvaturePower;
    public bool DOFEnabled;
    public bool BloomEnabled;
    public DOFHelperParams DOFParams = new DOFHelperParams();

    /// <summary>Applies changed settings to the renderer; there is none here.</summary>
    public void OnValidate() { }
}

[Serializable]
public class DOFHelperParams
{
    public float FocalLengthMultiplier;
    public float DOFBlurSize;
}
