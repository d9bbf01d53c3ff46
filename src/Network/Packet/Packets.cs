/*
 * Declares serializable data shapes for first-class player info and for season start and end
 * results. They carry fields only, with no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Network.Packet
{
    [System.Serializable]
    public class FirstClassInfo
    {
        public long user_seq;
        public string nick;
        public float stat;
        /// <summary>
        /// Built at construction so a new FirstClassInfo never starts with a null leader.
        /// </summary>
        public CharacterInfo_Summary leader = new CharacterInfo_Summary();
    }
    
    [System.Serializable]
    public class SeasonStartInfo
    {
        public string cur_season_id; // 시즌 시작
        public int init_fan;    // 초기화팬수
    }
    
    [System.Serializable]
    public class SeasonEndInfo
    {
        public string bf_season_id; // 시즌 종료
        public List<UserRankInfo> ranking_list; // 보상 리스트
        public ItemCategory reward_info; // 보상 아이템
    }
}
