using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Network;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: the singletons IntroManager.Awake sets up, the game-server stand-in in this process on a free
/// port, a signed-in account, and frames run on the stand-in's clock.
/// </summary>
public static class Engine
{
    static GameServer server;

    /// <summary>What IntroManager.Awake does: GameInstance and GameManager (NetInterfaceApi and NetManager under it,
    /// kept across scene loads).</summary>
    public static void Boot()
    {
        Settle();
        GameInstance.instance.SingleTonInit();
        GameManager.instance.SingleTonInit();
    }

    /// <summary>
    /// As at a fresh start: what an earlier test left going (a fade and the scene load after it, a request) ends
    /// first, so that it does not land in this test.
    /// </summary>
    public static void Settle()
    {
        // A fade or request whose callback threw (its scene content
        // missing) never ends: it is dropped, as it would otherwise hold every later fade or request of its protocol.
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        NetManager net = NetManager.instance;
        var inFlight = net == null ? null : InFlight();
        for (int i = 0; i < 120 && (EffectScreenController._ScreenEventQueue.Count > 0 || (inFlight != null && inFlight.Count > 0)); i++)
        {
            PlayerLoop.RunFrame(1f / 60f);
            Thread.Sleep(1);
        }
        EffectScreenController._ScreenEventQueue.Clear();
        if (net != null)
        {
            foreach (Coroutine left in inFlight.Values)
                if (left != null) net.StopCoroutine(left);   // its finish would otherwise stop the next request of its name
            inFlight.Clear();
            ((List<string>)typeof(NetManager).GetField("completeProtocol", flags).GetValue(net)).Clear();
        }
    }

    /// <summary>NetManager's requests in flight, by protocol.</summary>
    static System.Collections.IDictionary InFlight()
    {
        var field = typeof(NetManager).GetField("reqCoroutineDic", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        return (System.Collections.IDictionary)field.GetValue(NetManager.instance);
    }

    /// <summary>Runs frames with no game time until no request is in flight: each one sent so far has had its answer.</summary>
    public static void Answered()
    {
        var inFlight = InFlight();
        Until(() => inFlight.Count == 0, 0f);
    }

    /// <summary>The game-server stand-in, started once, with NetManager's address pointed at it.</summary>
    public static GameServer Server()
    {
        Boot();
        if (server == null)
        {
            server = new GameServer(FreePort());
            server.Start();
        }
        NetHelper.SetRemoteAPIServerURL(server.address);
        return server;
    }

    /// <summary>Signs in (signing up first when the account is new) through GameInstance.Login.</summary>
    public static void SignIn(string accountid = "tester")
    {
        Server();
        bool done = false;
        GameInstance.instance.Login(accountid, () => done = true);
        Until(() => done);
        Frames(1);  // NetManager.Update lets go of the finished request, so the next one is not dropped as a repeat
    }

    /// <summary>Runs frames until the condition holds; fails after 10 s of real time.</summary>
    public static void Until(Func<bool> condition, float dt = 1f / 60f)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        while (!condition())
        {
            if (DateTime.UtcNow > end)
                throw new TimeoutException("the condition did not come true");
            PlayerLoop.RunFrame(dt);
            System.Threading.Thread.Sleep(1);
        }
    }

    /// <summary>Sends through a NetInterfaceApi call and runs frames until its callback has the answer.</summary>
    public static T Answer<T>(Action<Action<T>> send) where T : class
    {
        T res = null;
        send(r => res = r);
        Until(() => res != null);
        return res;
    }

    public static void Frames(int n, float dt = 1f / 60f)
    {
        for (int i = 0; i < n; i++)
            PlayerLoop.RunFrame(dt);
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}

/// <summary>
/// Stands between the client and a game-server stand-in and keeps each request it passes on: in front of the
/// given (running) server, or of a fresh one at the fresh one's own address (the gate hands that address back).
/// </summary>
public sealed class Recorder : IDisposable
{
    public readonly GameServer server;
    readonly HttpListener listener = new HttpListener();
    readonly List<KeyValuePair<string, string>> seen = new List<KeyValuePair<string, string>>();

    public Recorder(GameServer running = null)
    {
        Engine.Boot();
        server = running ?? new GameServer(Engine.FreePort());
        string address = running == null ? server.address : "http://127.0.0.1:" + Engine.FreePort() + "/";
        listener.Prefixes.Add(address);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        NetHelper.SetRemoteAPIServerURL(address);
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; }
            try
            {
                string protocol = ctx.Request.Url.AbsolutePath.Trim('/');
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string answer = server.Handle(protocol, body);
                lock (seen) seen.Add(new KeyValuePair<string, string>(protocol, body));
                byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "");
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }   // a client gone before its answer; this thread must not end the test run
        }
    }

    public string[] Sent() { lock (seen) return seen.ConvertAll(p => p.Key).ToArray(); }

    public int Count(string protocol) { lock (seen) return seen.FindAll(p => p.Key == protocol).Count; }

    public string Body(string protocol) { lock (seen) return seen.FindLast(p => p.Key == protocol).Value; }

    public void Dispose()
    {
        listener.Stop();
        NetHelper.SetRemoteAPIServerURL(server.address);
    }
}
