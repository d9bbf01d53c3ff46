namespace Network.Protocols
{
    /// <summary>
    /// Result code of an API call, sent as a number in the JSON result field. Success is 0 under
    /// every spelling the callers use (they test result != X, and also result != 0); the errors
    /// follow from 1.
    /// </summary>
    public enum ENET_ERRORCODE
    {
        EC_OK = 0,
        EC_SUCCESS = 0,
        EC_NONE = 0,
        OK = 0,
        SUCCESS = 0,
        NONE = 0,
        ENUM_ERR_CODE = 0,
        EC_NEED_UPGRADE,
        EC_NOT_CONNECT,
        EC_NOT_DATA,
        EC_NOT_ENOUGH_MONETARY,
        EC_NOT_ENOUGH_QTY,
        EC_MAX_LEVEL,
        EC_MAX_BUY_COUNT,
        EC_NICK_BAN,
        EC_NICK_LENGH,
        EC_EXIST_CLUB,
        EC_EXIST_EQUIP_ACC,
        EC_EXIST_EQUIP_RACKET,
        EC_EXIST_GUEST,
        EC_LESS_TUNING_RACKET_GRADE,
        EC_LIVEEVENT_IMPOSSIBLE,
        EC_NOT_EXIST_ACC,
        EC_NOT_EXIST_CHARACTER,
        EC_NOT_EXIST_COSTUME,
        EC_NOT_EXIST_RACKET,
        EC_NOT_EXIST_SKILL,
        EC_NOT_EXIST_USER,
        EC_NOT_FRIEND_REQ,
        EC_NOT_JOIN_CLUB,
        EC_NOT_JOIN_REQ_CLUB,
        EC_NOT_MATCH_CHAR_COSTUME,
        EC_NOT_UNLOCK_SKILL_LEVEL,
        EC_TUNING_MATERIAL_EXCESS,
        EC_WRONG_RACKET_QTY,
    }
}
