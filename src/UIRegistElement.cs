/*
 * Shows one racket entry as its icon, grade-coloured slot frames and a count.
 */
using Network.Packet;
using UnityEngine;
using UnityEngine.UI;

public class UIRegistElement : DynamicScrollViewItem
{
    [HideInInspector]
    public bool regist_check;

    [Header("element_info")]
    public Image element_icon;

    public Image out_bg;    //등급에 따른 슬롯 이미지
    public Image in_bg;     //등급에 따른 슬롯 이미지

    public Text qty;

    protected override void Awake()
    {
        base.Awake();
    }

    public void SetRacket(Racket my_racket, int regist_num)
    {
        Data_Racket_levelInfo data_racket_levelInfo = DataManager.Instance.GetDataTableOnce<Data_Racket_levelInfo>(x => x.current_level.Equals(my_racket.level));
        // The racket's table row is found by racket_id, and a matching row is required for the
        // icon and grade below.
        Data_RacketInfo data_racketInfo = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(x => x.racket_id.Equals(my_racket.racket_id));

        //이미지셋팅
        element_icon.sprite = Resources.Load<Sprite>(data_racketInfo.res_icon);
        // The racket's grade picks the sprites for both slot frames; the last two arguments are
        // passed as null.
        SettingResources.SettingRewardGrade(data_racketInfo.grade, out_bg, in_bg,null,null);

        //수량셋팅
        qty.text = regist_num.ToString();
    }
}
