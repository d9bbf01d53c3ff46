/*
 * Message shapes for claiming an achievement point reward slot by complete_slot_id. The response
 * lists currency, item and racket rewards, a complete_list of ids, and mission changes, and the
 * callback keeps only complete_mission. P_MissionDailyPTReward has the same shape.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
	public class P_MissionAchievePTReward
	{
		#region Request
		public class Req : ReqBase
		{
			public string complete_slot_id = string.Empty;
		}
		#endregion

		#region Response
		public class Res : ResBase
		{
			public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
			public List<ItemCategory> reward_item = new List<ItemCategory>();
			public List<Racket> reward_racket = new List<Racket>();
			public List<string> complete_list = new List<string>();
			public List<Mission> change_mission_info = new List<Mission>();
			public List<string> complete_mission = new List<string>();
		}
		#endregion

		#region Response Callback
		public class ResCallback : ResCallbackBase
		{
			public List<string> complete_mission = new List<string>();
		}
		#endregion
	}
}
