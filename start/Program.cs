// The start: does the engine player's part. It lays out the first scene, "01.Launcher", the way the scene file
// would (IntroManager with its Auth_Behaviour, and the UnetManager with its PPLobbyHook), then runs frames at
// 60 a second until the game quits. With -port N on the command line, UnetManager's own Awake starts the
// dedicated match server: the client objects are not created, only the NetManager its requests go through.
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        SceneManager.LoadScene("01.Launcher");

        var unet = new GameObject("UnetManager");
        unet.SetActive(false);
        unet.AddComponent<PPLobbyHook>();
        unet.AddComponent<UnetManager>();
        unet.SetActive(true);

        if (!NetworkServer.active)
        {
            var launcher = new GameObject("IntroManager");
            launcher.SetActive(false);
            var auth = launcher.AddComponent<Auth_Behaviour>();
            var intro = launcher.AddComponent<IntroManager>();
            intro.auth_Behaviour = auth;
            launcher.SetActive(true);
        }
        else
        {
            // The match server's requests (HTTP_InGame) carry NetManager's token and go to its API address
            // (-api on the command line); on the client GameManager adds it.
            var net = new GameObject("NetManager");
            Object.DontDestroyOnLoad(net);
            net.AddComponent<Network.NetManager>();
        }

        const float frame = 1f / 60f;
        var clock = Stopwatch.StartNew();
        double last = 0;
        while (Application.isPlaying)
        {
            double now = clock.Elapsed.TotalSeconds;
            PlayerLoop.RunFrame((float)(now - last));
            last = now;
            int wait = (int)((frame - (clock.Elapsed.TotalSeconds - now)) * 1000);
            if (wait > 0)
                Thread.Sleep(wait);
        }
    }
}
