using System.Collections.Generic;
using UnityEngine;
using Aws.GameLift;
using Aws.GameLift.Server;
using Aws.GameLift.Server.Model;

/// <summary>
/// GameLift side of the dedicated match server: registers this process with GameLift on the UNET
/// port and checks each connecting player's session.
/// </summary>
public class GLServer
{
    private static GLServer instance;

    public static GLServer Instance
    {
        get
        {
            if (instance == null)
                instance = new GLServer();
            return instance;
        }
    }

    /// <summary>
    /// Initialises the SDK and reports the process ready on the given port. False if either step
    /// fails; the caller then ends the process.
    /// </summary>
    public bool GLServerStart(int port)
    {
        GenericOutcome initOutcome = GameLiftServerAPI.InitSDK();
        if (!initOutcome.Success)
        {
            Debug.LogError("GameLift InitSDK failed");
            return false;
        }

        ProcessParameters processParameters = new ProcessParameters(
            OnStartGameSession,
            OnProcessTerminate,
            OnHealthCheck,
            port,
            new LogParameters(new List<string>()));

        GenericOutcome readyOutcome = GameLiftServerAPI.ProcessReady(processParameters);
        if (!readyOutcome.Success)
        {
            Debug.LogError("GameLift ProcessReady failed");
            return false;
        }

        Debug.Log("GameLift ProcessReady port : " + port);
        return true;
    }

    /// <summary>
    /// A player may join only with a player session that GameLift accepts.
    /// </summary>
    public bool AcceptPlayerSession(string playerSessionId)
    {
        GenericOutcome outcome = GameLiftServerAPI.AcceptPlayerSession(playerSessionId);
        if (!outcome.Success)
        {
            Debug.LogWarning("AcceptPlayerSession failed : " + playerSessionId);
        }
        return outcome.Success;
    }

    private void OnStartGameSession(GameSession gameSession)
    {
        GameLiftServerAPI.ActivateGameSession();
    }

    private void OnProcessTerminate()
    {
        GameLiftServerAPI.ProcessEnding();
        Application.Quit();
    }

    private bool OnHealthCheck()
    {
        return true;
    }
}
