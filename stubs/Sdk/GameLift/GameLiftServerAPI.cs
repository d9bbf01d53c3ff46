// Stand-in for the GameLift server SDK (Aws.GameLift, Aws.GameLift.Server, Aws.GameLift.Server.Model).
// There is no GameLift fleet here: every call succeeds locally and logs what it did. With no fleet, no
// game session is ever assigned, so the onStartGameSession callback handed to ProcessReady is not called.
using System;
using System.Collections.Generic;
using Aws.GameLift.Server.Model;

namespace Aws.GameLift
{
    public class GenericOutcome
    {
        public GenericOutcome(bool success) { Success = success; }

        public bool Success { get; }
    }
}

namespace Aws.GameLift.Server.Model
{
    public class GameSession
    {
        public string GameSessionId { get; set; }
    }

    public class LogParameters
    {
        public LogParameters(List<string> logPaths) { LogPaths = logPaths; }

        public List<string> LogPaths { get; }
    }

    public class ProcessParameters
    {
        public ProcessParameters(Action<GameSession> onStartGameSession, Action onProcessTerminate,
            Func<bool> onHealthCheck, int port, LogParameters logParameters)
        {
            OnStartGameSession = onStartGameSession;
            OnProcessTerminate = onProcessTerminate;
            OnHealthCheck = onHealthCheck;
            Port = port;
            LogParameters = logParameters;
        }

        public Action<GameSession> OnStartGameSession { get; }
        public Action OnProcessTerminate { get; }
        public Func<bool> OnHealthCheck { get; }
        public int Port { get; }
        public LogParameters LogParameters { get; }
    }
}

namespace Aws.GameLift.Server
{
    public static class GameLiftServerAPI
    {
        static GenericOutcome Succeed(string what)
        {
            UnityEngine.Debug.Log("[GameLift] " + what + " (no fleet here: done locally)");
            return new GenericOutcome(true);
        }

        public static GenericOutcome InitSDK() { return Succeed("InitSDK"); }

        /// <summary>
        /// Nothing here ever calls OnHealthCheck or OnProcessTerminate, unlike the real SDK, which
        /// calls OnHealthCheck about once a minute.
        /// </summary>
        public static GenericOutcome ProcessReady(ProcessParameters processParameters)
        {
            return Succeed("ProcessReady on port " + processParameters.Port);
        }

        public static GenericOutcome ActivateGameSession() { return Succeed("ActivateGameSession"); }

        public static GenericOutcome AcceptPlayerSession(string playerSessionId)
        {
            return Succeed("AcceptPlayerSession " + playerSessionId);
        }

        public static GenericOutcome RemovePlayerSession(string playerSessionId)
        {
            return Succeed("RemovePlayerSession " + playerSessionId);
        }

        public static GenericOutcome TerminateGameSession() { return Succeed("TerminateGameSession"); }

        public static GenericOutcome ProcessEnding() { return Succeed("ProcessEnding"); }
    }
}
