/*
 * Starts a league match against a built opponent. Start initializes GameManager and the player's
 * info. The LeagueStage button builds a CommonPlayerInfo with a nickname, three enemy characters
 * and AI offense and defense levels, then hands it to GameManager.GoLeague.
 */
using UnityEngine;

public class LeagueTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Singleton<GameManager>.instance.SingleTonInit();
        Singleton<GameInstance>.instance.MyInfoInit();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnGUI()
    {
        GUILayoutOption guiWidth  = GUILayout.Width        (180);
        GUILayoutOption guiHeight = GUILayout.Height       ( 50 );

        if( GUILayout.Button("LeagueStage", guiWidth,guiHeight))
        {
            Network.Packet.CommonPlayerInfo playerInfo = new Network.Packet.CommonPlayerInfo();
            playerInfo.nick = "league001";

            // AI 캐릭터 가져오기
            Data_EnemyInfo data_enemy_01 = DataManager.Instance.GetData<Data_EnemyInfo >("liveEvent_06");
            // Each enemy record is turned into a character detail and appended, so
            // equip_characters holds them in the order liveEvent_06, liveEvent_07, liveEvent_08.
            var char_detail_01 = Network.Packet.CharacterInfo_Detail.Create( data_enemy_01 );
            playerInfo.equip_characters.Add(char_detail_01);

            Data_EnemyInfo data_enemy_02 = DataManager.Instance.GetData<Data_EnemyInfo >("liveEvent_07");
            var char_detail_02 = Network.Packet.CharacterInfo_Detail.Create( data_enemy_02 );
            playerInfo.equip_characters.Add(char_detail_02);

            Data_EnemyInfo data_enemy_03 = DataManager.Instance.GetData<Data_EnemyInfo >("liveEvent_08");
            var char_detail_03 = Network.Packet.CharacterInfo_Detail.Create( data_enemy_03 );
            playerInfo.equip_characters.Add(char_detail_03);

            // Offense and defense each use the "ai_00" record of their own table.
            playerInfo.offenseInfo = DataManager.Instance.GetData<Data_Offense_levelInfo >("ai_00");
            playerInfo.defenseInfo = DataManager.Instance.GetData<Data_Defense_levelInfo >("ai_00");

            Singleton<GameManager>.instance.GoLeague(playerInfo, false);
        }  
    }
}
