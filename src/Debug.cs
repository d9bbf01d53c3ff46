/*
 * Shadows UnityEngine.Debug with a global static class of the same name, so unqualified Debug
 * calls go through these wrappers. Each wrapper is marked Conditional("ENABLE_LOG"), so when that
 * symbol is not defined where it is called, the compiler removes the call and never evaluates its
 * arguments. isDebugBuild and ToStringOrEmpty carry no such attribute and always run.
 */
using UnityEngine;
using System;
using System.Diagnostics;

public static class Debug
{
    public static bool isDebugBuild { get { return UnityEngine.Debug.isDebugBuild; } }

    /// <summary>
    /// Extension on any object: a null reference gives an empty string instead of throwing.
    /// </summary>
    public static string ToStringOrEmpty(this object value)
    {
        return value == null ? string.Empty : value.ToString();
    }
    [Conditional("ENABLE_LOG")]
    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }
    [Conditional("ENABLE_LOG")]
    public static void Log(object message, UnityEngine.Object context)
    {
        UnityEngine.Debug.Log(message);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogError(object message, UnityEngine.Object context)
    {
        UnityEngine.Debug.LogError(message);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogWarning(object message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogWarning(object message, UnityEngine.Object context)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    [Conditional("ENABLE_LOG")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0.0f, bool depthTest = true)
    {
        UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
    }
    [Conditional("ENABLE_LOG")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0.0f, bool depthTest = true)
    {
        UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
    }

    [Conditional("ENABLE_LOG")]
    public static void Assert(bool condition)
    {
    }
    /// <summary>
    /// Throws a plain System.Exception when condition is false, but only in builds that define
    /// ENABLE_LOG; elsewhere neither the check nor its argument runs.
    /// </summary>
    [Conditional("ENABLE_LOG")]
    public static void Exception(bool condition)
    {
        if (!condition) throw new System.Exception();
    }
    [Conditional("ENABLE_LOG")]
    public static void Assert(bool condition, string message)
    {
    }

    /// <summary>
    /// Pauses the editor through UnityEngine.Debug.Break.
    /// </summary>
    [Conditional("ENABLE_LOG")]
    public static void Break()
    {
        UnityEngine.Debug.Break();
    }
}
