/// <summary>
/// Whether the guide of t may start now.
/// </summary>
public delegate bool ConditionCallback(GuideInfo t);
