/*
 * Message shapes for tuning a racket. The request gives an int tuning_type, the racket id and a
 * list of RacketMaterial entries. The response returns the tuned racket, ids in
 * delete_material_list, RacketMaterial entries in update_material_list, and mission changes; the
 * callback keeps only complete_mission.
 */
using Network.Packet;
using System.Collections.Generic;
namespace Network.Protocols
{
    /// <summary>
    /// 라켓 튜닝 프로토콜
    /// </summary>
    public class P_TuningRacket
    {
        #region Request
        public class Req : ReqBase
        {
            public int tuning_type;
            public string tuning_racket_id;
            /// <summary>
            /// Starts empty, while tuning_racket_id starts null.
            /// </summary>
            public List<RacketMaterial> tuning_materials = new List<RacketMaterial>();
            
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public Racket tuning_racket = new Racket();
            public List<string> delete_material_list = new List<string>();
            public List<RacketMaterial> update_material_list = new List<RacketMaterial>();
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
