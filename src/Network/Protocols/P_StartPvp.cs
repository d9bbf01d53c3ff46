/*
 * Defines the PvP start and result calls. Start sends the game mode, stage and both teams'
 * sequence strings, and gets back a pvp_seq. The result request sends a pvp_seq with the scores,
 * winner, play log and per-user info, and receives per-user results, which its callback repeats.
 */
using Network.Packet;
using System.Collections.Generic;

namespace Network.Protocols
{
    /// <summary>
    /// pvp 경기 시작 (pvp/{version}/{lang}/start/pvp)
    /// </summary>
    public class P_StartPvp
    {
        /// <summary>Result codes the match server compares with Res.result.</summary>
        public static class Result
        {
            public const ENET_ERRORCODE Success = ENET_ERRORCODE.EC_OK;
        }

        public class Req : ReqBase
        {
            public string game_mode;
            public int stage;

            /// <summary>
            /// Each team's sequences travel as one string, and both default to empty rather than
            /// null.
            /// </summary>
            public string team_A_seq = string.Empty;
            public string team_B_seq = string.Empty;

        }

        public class Res : ResBase
        {
            public long pvp_seq;
        }

        public class ResCallback : ResCallbackBase
        {

        }
    }

    /// <summary>
    /// pvp 경기 결과 (pvp/{version}/{lang}/result/pvp)
    /// </summary>
    public class P_PvpResult
    {
        public class Req : ReqBase
        {
            /// <summary>
            /// Has no initializer, so it stays 0 unless the caller sets it, for example from
            /// P_StartPvp.Res.pvp_seq.
            /// </summary>
            public long pvp_seq;
            public int score_A;
            public int score_B;
            public int win_team;
            public string play_log;
            public List<UserPvpInfo> userPvpInfoList = new List<UserPvpInfo>();
        }

        public class Res : ResBase
        {
            public List<UserPvpResultInfo> userPvpResultInfoList = new List<UserPvpResultInfo>();
        }

        public class ResCallback : ResCallbackBase
        {
            public List<UserPvpResultInfo> userPvpResultInfoList = new List<UserPvpResultInfo>();
        }
    }
}
