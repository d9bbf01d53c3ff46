/*
 * Matchmaking runs in steps that share isMatching and ticketId. GLClientInit must create the
 * client first, or StartMatchMaking refuses. StartMatchMaking files the ticket and starts the poll
 * coroutine. PollMatchmaking clears isMatching when the ticket completes, fails or is no longer
 * listed. StopMatchmaking clears the same flag, stops the coroutine and cancels the ticket. Only a
 * completed ticket reaches ConnectToGameSession.
 */
using System.Collections;
using UnityEngine;
using Amazon.GameLift;
using Amazon.GameLift.Model;
using Network;

/// <summary>
/// GameLift matchmaking for PvP. StartMatchMaking puts in a ticket for this player under the match
/// name from the gate; the ticket is polled until it ends. On a match the player session id is kept
/// for GLPlayerInfo and the UNET client connects to the game session.
/// </summary>
public class GLClient : Singleton<GLClient>
{
    /// <summary>
    /// Real seconds between status checks; WaitForSecondsRealtime keeps polling even while the time
    /// scale is 0.
    /// </summary>
    private const float POLL_INTERVAL = 2f;

    public bool isMatching = false;

    /// <summary>
    /// Emptied when a search starts and filled only by a completed match that lists this player, so
    /// empty means no session yet.
    /// </summary>
    public string playersessionid = string.Empty;

    private AmazonGameLiftClient client;
    private string ticketId;
    private Coroutine pollCoroutine;

    public void GLClientInit()
    {
        if (client == null)
        {
            client = new AmazonGameLiftClient();
        }
    }

    /// <summary>
    /// False when no client is set up or a search is already running.
    /// </summary>
    public bool StartMatchMaking()
    {
        if (client == null || isMatching)
            return false;

        StartMatchmakingRequest req = new StartMatchmakingRequest();
        req.ConfigurationName = NetHelper.matchMakingName;
        // The player id is user_seq as text; ConnectToGameSession finds the session by the same
        // string, so the two must match.
        req.Players.Add(new Player { PlayerId = GameInstance.instance.myInfo.user_seq.ToString() });

        StartMatchmakingResponse res = client.StartMatchmaking(req);
        // With no ticket, no search is running and isMatching stays false.
        if (res.MatchmakingTicket == null)
            return false;

        ticketId = res.MatchmakingTicket.TicketId;
        playersessionid = string.Empty;
        isMatching = true;
        pollCoroutine = StartCoroutine(PollMatchmaking());
        return true;
    }

    public void StopMatchmaking()
    {
        if (!isMatching)
            return;

        isMatching = false;
        if (pollCoroutine != null)
        {
            StopCoroutine(pollCoroutine);
            pollCoroutine = null;
        }
        client.StopMatchmaking(new StopMatchmakingRequest { TicketId = ticketId });
    }

    private IEnumerator PollMatchmaking()
    {
        // The loop ends once a branch below or StopMatchmaking clears isMatching; any other status
        // leaves it set and polls again.
        while (isMatching)
        {
            yield return new WaitForSecondsRealtime(POLL_INTERVAL);

            DescribeMatchmakingRequest req = new DescribeMatchmakingRequest();
            req.TicketIds.Add(ticketId);
            DescribeMatchmakingResponse res = client.DescribeMatchmaking(req);
            MatchmakingTicket ticket = res.TicketList.Count > 0 ? res.TicketList[0] : null;

            // An empty ticket list ends the search without connecting.
            if (ticket == null)
            {
                isMatching = false;
            }
            else if (ticket.Status == MatchmakingStatus.COMPLETED)
            {
                isMatching = false;
                ConnectToGameSession(ticket.GameSessionConnectionInfo);
            }
            else if (ticket.Status == MatchmakingStatus.FAILED
                || ticket.Status == MatchmakingStatus.CANCELLED
                || ticket.Status == MatchmakingStatus.TIMED_OUT)
            {
                Debug.Log("Matchmaking ended : " + ticket.Status);
                isMatching = false;
            }
        }
        pollCoroutine = null;
    }

    private void ConnectToGameSession(GameSessionConnectionInfo info)
    {
        string myPlayerId = GameInstance.instance.myInfo.user_seq.ToString();
        // If no session has this player id, playersessionid stays empty but the client still
        // connects.
        MatchedPlayerSession session = info.MatchedPlayerSessions.Find(x => x.PlayerId == myPlayerId);
        if (session != null)
        {
            playersessionid = session.PlayerSessionId;
        }

        UnetManager.instance.networkAddress = info.IpAddress;
        UnetManager.instance.networkPort = info.Port;
        UnetManager.instance.StartClient();
    }
}
