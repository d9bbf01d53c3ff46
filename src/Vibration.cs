using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the vibration patterns of the Data_Vib table on the device (Handheld.Vibrate). A row is
/// one pattern: loop pulses, each held for time seconds and followed by wait seconds of rest. A
/// new pattern replaces the one playing; Cancel stops it. Pattern times are real time, so a paused
/// game (time scale 0) does not hold a pattern.
/// </summary>
public static class Vibration
{
    /// <summary>
    /// In-game events with their Data_Vib row ids.
    /// </summary>
    public enum VibrationType
    {
        SERVE_COMMAND = 1,
        Good = 2,
        Great = 3,
        Perfect = 4,
    }

    private static Runner _runner;
    private static Coroutine _playing;

    public static void VibratePlay(VibrationType type)
    {
        VibratePlay((int)type);
    }

    /// <summary>
    /// Plays the pattern of the Data_Vib row with this id; an unknown id plays nothing.
    /// </summary>
    public static void VibratePlay(int id)
    {
        Data_VibInfo info = DataManager.Instance.GetData<Data_VibInfo>(id);
        if (info == null)
            return;

        Cancel();
        _playing = GetRunner().StartCoroutine(Play(info));
    }

    public static void Cancel()
    {
        if (_runner != null && _playing != null)
        {
            _runner.StopCoroutine(_playing);
        }
        _playing = null;
    }

    /// <summary>
    /// loop is the pulse count; an empty or non-numeric value gives one pulse.
    /// </summary>
    private static IEnumerator Play(Data_VibInfo info)
    {
        int count;
        if (!int.TryParse(info.loop, out count) || count < 1)
        {
            count = 1;
        }

        for (int i = 0; i < count; ++i)
        {
            Handheld.Vibrate();
            if (info.time + info.wait > 0f)
            {
                yield return new WaitForSecondsRealtime(info.time + info.wait);
            }
        }
        _playing = null;
    }

    private static Runner GetRunner()
    {
        if (_runner == null)
        {
            GameObject go = new GameObject("_Vibration");
            Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<Runner>();
        }
        return _runner;
    }

    /// <summary>
    /// Hosts the pattern coroutines.
    /// </summary>
    private class Runner : MonoBehaviour
    {
    }
}
