/// <summary>
/// Receives the result a screen closes with.
/// </summary>
public delegate void UiCallbackType<T>(T result) where T : UiResult;
