[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

using Network;
using UnityEngine;

/// <summary>Test helper: the objects the first scene holds, made once, and frames run on the stand-in's clock.</summary>
public static class Engine
{
    static readonly object gate = new object();

    public static void Boot()
    {
        lock (gate)
        {
            if (NetManager.instance == null)
                new GameObject("NetManager").AddComponent<NetManager>();
        }
    }

    public static void Frames(int n, float dt = 1f / 60f)
    {
        for (int i = 0; i < n; i++)
            PlayerLoop.RunFrame(dt);
    }
}
