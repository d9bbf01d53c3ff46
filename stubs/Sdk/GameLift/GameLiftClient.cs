// Stand-in for the AWS GameLift client (Amazon.GameLift, Amazon.GameLift.Model): matchmaking tickets.
// There is no GameLift fleet here: a ticket is accepted and keeps searching, since no match can be
// found; StopMatchmaking cancels it. No request leaves the process and no credentials are used.
using System.Collections.Generic;
using Amazon.GameLift.Model;

namespace Amazon.GameLift.Model
{
    public static class MatchmakingStatus
    {
        public const string QUEUED = "QUEUED";
        public const string SEARCHING = "SEARCHING";
        public const string COMPLETED = "COMPLETED";
        public const string FAILED = "FAILED";
        public const string CANCELLED = "CANCELLED";
        public const string TIMED_OUT = "TIMED_OUT";
    }

    public class Player
    {
        public string PlayerId { get; set; }
    }

    public class MatchedPlayerSession
    {
        public string PlayerId { get; set; }
        public string PlayerSessionId { get; set; }
    }

    public class GameSessionConnectionInfo
    {
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public List<MatchedPlayerSession> MatchedPlayerSessions { get; set; } = new List<MatchedPlayerSession>();
    }

    public class MatchmakingTicket
    {
        public string TicketId { get; set; }
        public string ConfigurationName { get; set; }
        public string Status { get; set; }
        public List<Player> Players { get; set; } = new List<Player>();
        public GameSessionConnectionInfo GameSessionConnectionInfo { get; set; }
    }

    public class StartMatchmakingRequest
    {
        public string ConfigurationName { get; set; }
        public List<Player> Players { get; set; } = new List<Player>();
    }

    public class StartMatchmakingResponse
    {
        public MatchmakingTicket MatchmakingTicket { get; set; }
    }

    public class DescribeMatchmakingRequest
    {
        public List<string> TicketIds { get; set; } = new List<string>();
    }

    public class DescribeMatchmakingResponse
    {
        public List<MatchmakingTicket> TicketList { get; set; } = new List<MatchmakingTicket>();
    }

    public class StopMatchmakingRequest
    {
        public string TicketId { get; set; }
    }

    public class StopMatchmakingResponse
    {
    }
}

namespace Amazon.GameLift
{
    public class AmazonGameLiftClient
    {
        readonly Dictionary<string, MatchmakingTicket> m_Tickets = new Dictionary<string, MatchmakingTicket>();
        int m_NextTicket = 1;

        public StartMatchmakingResponse StartMatchmaking(StartMatchmakingRequest request)
        {
            // Ids count up per client as ticket-1, ticket-2, where the real service makes up a
            // unique id; the response holds the stored ticket itself, so later status changes show
            // in the caller's object, unlike the SDK's fresh response objects.
            var ticket = new MatchmakingTicket
            {
                TicketId = "ticket-" + m_NextTicket++,
                ConfigurationName = request.ConfigurationName,
                Status = MatchmakingStatus.QUEUED,
                Players = new List<Player>(request.Players),
            };
            m_Tickets[ticket.TicketId] = ticket;
            UnityEngine.Debug.Log("[GameLift] StartMatchmaking " + ticket.TicketId + " config " + request.ConfigurationName + " (no fleet here: no match will be found)");
            return new StartMatchmakingResponse { MatchmakingTicket = ticket };
        }

        public DescribeMatchmakingResponse DescribeMatchmaking(DescribeMatchmakingRequest request)
        {
            var response = new DescribeMatchmakingResponse();
            foreach (var id in request.TicketIds)
            {
                MatchmakingTicket ticket;
                if (!m_Tickets.TryGetValue(id, out ticket))
                    continue;
                // Nothing here sets COMPLETED, FAILED or TIMED_OUT, which the real service
                // reports, so a ticket stays SEARCHING until it is stopped.
                if (ticket.Status == MatchmakingStatus.QUEUED)
                    ticket.Status = MatchmakingStatus.SEARCHING;
                response.TicketList.Add(ticket);
            }
            return response;
        }

        public StopMatchmakingResponse StopMatchmaking(StopMatchmakingRequest request)
        {
            MatchmakingTicket ticket;
            if (request.TicketId != null && m_Tickets.TryGetValue(request.TicketId, out ticket))
                ticket.Status = MatchmakingStatus.CANCELLED;
            UnityEngine.Debug.Log("[GameLift] StopMatchmaking " + request.TicketId);
            return new StopMatchmakingResponse();
        }
    }
}
