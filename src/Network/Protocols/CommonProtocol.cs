/*
 * Plain data types shared by several protocols: ServerInfo, which ResBase embeds in every
 * response, and the attendance types, where AttendDate groups two lists of UserAttendGift entries.
 * CharacterInfo declares no members.
 */
using Network.Packet;
using System.Collections.Generic;
namespace Network.Protocols
{
    public class CharacterInfo
    {

    }
    [System.Serializable]
    public class ServerInfo
    {
        /// <summary>
        /// Starts at -1 rather than int's default 0, so an unassigned instance can be told apart
        /// from one holding 0.
        /// </summary>
        public int version = -1;
        public string category;
        public string server_ip;
        public string manifest_url;
        public string cloud_url;
        public string os;
        public string inspect_fr_dt;
        public string inspect_to_dt;
        public string upgrade;
        public string match_name;
    }

    public class UserAttendGift
    {
        public string attend_type;
        public int step;
        public string category;
        public string parts;
        public string id;
        public long qty;
        public bool reward_check;

    }
	public class AttendDate
	{
		public string attend_type;
		public int attend_step = 0;
		public int chain_attend_step;
		public int remain_sec;
		/// <summary>
		/// Both reward lists start empty, so neither is null when left unassigned.
		/// </summary>
		public List<UserAttendGift> reward_data = new List<UserAttendGift>();
		public List<UserAttendGift> chain_reward_data = new List<UserAttendGift>();

	}
}
