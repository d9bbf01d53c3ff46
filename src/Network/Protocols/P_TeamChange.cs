/*
 * Message shapes for changing decks. The request names deck_num, a change_deck list of Deck
 * entries and a tutorial_id. The response echoes deck_num and change_deck and adds the request and
 * response tutorial ids with currency, item, racket and mission changes. The callback keeps only
 * reward_item and complete_mission.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_TeamChange
    {
        #region Request
        public class Req : ReqBase
        {
			public int deck_num;
            public List<Deck> change_deck = new List<Deck>();
            /// <summary>
            /// Starts null, unlike the response's tutorial ids, which start empty.
            /// </summary>
            public string tutorial_id;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public int deck_num;
            public string req_tutorial_id = string.Empty;
            public string res_tutorial_id = string.Empty;
            public List<Deck> change_deck = new List<Deck>();
            public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            public List<Racket> reward_racket = new List<Racket>();
            public List<Mission> change_mission_info = new List<Mission>();
            public List<string> complete_mission = new List<string>();
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            public List<string> complete_mission = new List<string>();
        }
        #endregion
    }
}
