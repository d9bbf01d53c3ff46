/*
 * Declares an empty UserInfo and the serializable EquipSkillInfo, a pair of slot_name and
 * skill_name used by P_EquipSkill.
 */
using Network.Packet;
namespace Network.Protocols
{
    public class UserInfo
    {

    }
  

    [System.Serializable]
    public class EquipSkillInfo
    {
        public string slot_name = string.Empty;
        public string skill_name = string.Empty;
    }
}
