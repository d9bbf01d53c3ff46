/// <summary>
/// Builds the guide of t once its conditions hold.
/// </summary>
public delegate void CreateCallback(GuideInfo t);
